/*
 * Base for game modes. It holds the character reference and declares virtual hooks for per-frame
 * update, button press and release, death, score, level setup and unload. Each hook does nothing
 * here, so a subclass overrides only the ones it needs.
 */
using UnityEngine;

/// <summary>
/// m_scriptCharacter is the bird that subclasses steer, reset and flap.
/// </summary>
public class FDGamesceneInstance : MonoBehaviour
{
	//-----------------
	public FDCharacter m_scriptCharacter;

	// Use this for initialization
	void Start ()
	{
	}

	void TestUpdate ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	//-------------------------------------
	// Update
	//-------------------------------------
	public virtual void Gamescene_Update ()
	{
	}

	public virtual void Gamescene_ButtonDown()
    {
    }

    public virtual void Gamescene_ButtonUp()
    {
    }

    //-------------------------------------
    // On Die
    //-------------------------------------
    public virtual void Gamescene_Die ()
	{
	}
	
	//-------------------------------------
	// On Score
	//-------------------------------------
	public virtual void Gamescene_Score ()
	{
	}

	//-------------------------------------
	// Setup level
	//-------------------------------------
	public virtual void Gamescene_Setuplevel (bool hardreset = false)
	{
    }

	//-------------------------------------
	// Unload level
	//-------------------------------------
	public virtual void Gamescene_Unloadlevel ()
	{
	}
}
