/*
 * Stores itself as the static instance in Awake; every other method body is empty.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public static LevelManager instance;

    // Use this for initialization
	void Awake ()
    {
        instance = this;
    }

    void Start ()
    {
	}

    void Update ()
    {
	}

    public void Reset()
    {
    }

    public void Instantiate(int count)
    {
    }
}
