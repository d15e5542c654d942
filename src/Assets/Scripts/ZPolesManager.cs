/*
 * Moves the pole rig up and down without end. MoveUp and MoveDown tween local Y to -1.2 and 9.4
 * and call each other on completion; each leg lasts m_currentTime, which ChangeTime refreshes
 * after a random number of legs. Reset sets the pole offsets, ground bobbing, tutorial prompts and
 * city scroll speeds from GameScene's level. PauseMovement and ResumeMovement, called from
 * ZJCharacter, rebuild the layout and then pause or resume the tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZPolesManager : MonoBehaviour
{
	public Text 		m_textSpeed;

	public GameObject 	m_objectTop;
	public GameObject 	m_objectBottom;

	public GameObject	m_objectTutorial;
	public GameObject	m_objectGround;

	public Image		m_rendererTutorial;

	public Sprite		m_spriteTutorial1;
	public Sprite		m_spriteTutorial2;

	/// <summary>
	/// Seconds per leg of the vertical movement.
	/// </summary>
	float 			m_currentTime;
	/// <summary>
	/// Legs left before ChangeTime rolls a new duration.
	/// </summary>
	int			m_beforechangeTime;

	public List<ZMover>	m_listCityFore;
	public List<ZMover>	m_listCityBack;


	public AudioClip	m_audioButton;

	// Use this for initialization
	void Start ()
	{

		// ChangeTime runs first so that the first leg has a duration.
		ChangeTime();

		MoveUp();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void MoveDown()
	{
		m_beforechangeTime--;

		if(m_beforechangeTime <= 0)
		{
			ChangeTime();
		}

		// The completion callback starts the opposite leg, keeping the loop going.
		LeanTween.moveLocalY(gameObject,9.4f, m_currentTime).setOnComplete(MoveUp);
	}

	void MoveUp()
	{
		m_beforechangeTime--;

		if(m_beforechangeTime <= 0)
		{
			ChangeTime();
		}
		
		LeanTween.moveLocalY(gameObject,-1.2f, m_currentTime).setOnComplete(MoveDown);
	}

	bool isPolePause = false;



	
	public void Reset()
	{
		int currentLevel = GameScene.instance.GetLevel();

		m_objectTutorial.SetActive(false);
		m_rendererTutorial.gameObject.SetActive(false);
		m_objectGround.transform.localPosition = new Vector3(1.3f,-5.2f,0);

		// Branches run from the highest level down. The top pole moves down and the bottom moves
		// up by 0.05 at levels 0–1 and other unmatched levels, then by 0.1, 0.2, 0.25, 0.3, 0.325
		// and 0.45 from level 12 up.
		if(currentLevel >= 12)
		{
			m_objectTop.transform.localPosition = new Vector3(0,0 - 0.45f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 + 0.45f,0);
			// Cancelling before the new loop stops repeated Resets from stacking tweens; the bob
			// period shortens from 1.5 s at level 4 to 0.8 s at level 10 and above.
			LeanTween.cancel(m_objectGround.gameObject);

			LeanTween.moveLocalY(m_objectGround.gameObject, -3, 0.8f).setLoopPingPong();
		}
		else
		if(currentLevel >= 10)
		{
			m_objectTop.transform.localPosition = new Vector3(0,0 - 0.325f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 + 0.325f,0);
			LeanTween.cancel(m_objectGround.gameObject);
			LeanTween.moveLocalY(m_objectGround.gameObject, -3, 0.8f).setLoopPingPong();
		}
		else
		if(currentLevel >= 8)
		{
			m_objectTop.transform.localPosition = new Vector3(0,0 - 0.3f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 + 0.3f,0);
			LeanTween.cancel(m_objectGround.gameObject);
			LeanTween.moveLocalY(m_objectGround.gameObject, -3, 0.9f).setLoopPingPong();
		}
		else
		if(currentLevel >= 6)
		{
			m_objectTop.transform.localPosition = new Vector3(0,0 - 0.25f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 + 0.25f,0);
			LeanTween.cancel(m_objectGround.gameObject);
			LeanTween.moveLocalY(m_objectGround.gameObject, -3, 1f).setLoopPingPong();
		}
		else
		if(currentLevel >= 4)
		{
			m_objectTop.transform.localPosition = new Vector3(0,0 - 0.2f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 + 0.2f,0);
			m_objectGround.transform.localPosition = new Vector3(1.3f,-5.2f,0);
			LeanTween.cancel(m_objectGround.gameObject);
			LeanTween.moveLocalY(m_objectGround.gameObject, -3, 1.5f).setLoopPingPong();

		}
		else
		if(currentLevel >= 2)
		{
			m_objectTop.transform.localPosition = new Vector3(0,0 - 0.1f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 + 0.1f,0);
			m_objectGround.transform.localPosition = new Vector3(1.3f,-5.2f,0);
		}
		else
		if(currentLevel == -1)
		{
			// At level -1 the offsets go the other way, 0.7 in each direction, and the first
			// tutorial sprite stays until the next Reset hides it.
			m_objectTop.transform.localPosition = new Vector3(0,0 + 0.7f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 - 0.7f,0);
			m_rendererTutorial.gameObject.SetActive(true);
			m_rendererTutorial.sprite = m_spriteTutorial1;
			LeanTween.scale(m_rendererTutorial.gameObject,m_rendererTutorial.gameObject.transform.localScale + new Vector3(0.1f,0.1f,0.1f),0.2f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setLoopCount(2);
			ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
			m_objectGround.transform.localPosition = new Vector3(1.3f,-5.2f,0);
		}
		else
		{
			m_objectTop.transform.localPosition = new Vector3(0,0 - 0.05f,0);
			m_objectBottom.transform.localPosition = new Vector3(0,0 + 0.05f,0);

			if(currentLevel == 0)
			{
				m_rendererTutorial.sprite = m_spriteTutorial2;
				// At level 0 the second tutorial prompt hides itself after 5.5 s.
				LeanTween.delayedCall(5.5f,HideTutorial);
				m_rendererTutorial.gameObject.SetActive(true);
				ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
				LeanTween.scale(m_rendererTutorial.gameObject,m_rendererTutorial.gameObject.transform.localScale + new Vector3(0.1f,0.1f,0.1f),0.2f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setLoopCount(2);
			}
			m_objectGround.transform.localPosition = new Vector3(1.3f,-5.2f,0);
		}

		// Old pole loops are cleared so that odd levels start fresh ones.
		LeanTween.cancel(m_objectTop);
		LeanTween.cancel(m_objectBottom);

		// In C#, -1 % 2 is -1, so only positive odd levels add the extra 0.08 spread and 0.5 s
		// oscillation.
		if(currentLevel % 2 == 1)
		{
			m_objectTop.transform.localPosition = m_objectTop.transform.localPosition + new Vector3(0,0.08f,0);
			m_objectBottom.transform.localPosition = m_objectBottom.transform.localPosition + new Vector3(0,-0.08f,0);
			LeanTween.moveLocalY(m_objectTop.gameObject, -0.8f, 0.5f).setLoopPingPong();
			LeanTween.moveLocalY(m_objectBottom.gameObject, 0.8f, 0.5f).setLoopPingPong();
		}

		// Speed scales with ceil((level+1)/3): level 0 gives back -0.5 and fore -1; level 5 gives
		// -1 and -2; level -1 gives 0, which stops the city.
		foreach(ZMover theMover in m_listCityBack)
		{
			theMover.currentSpeed = -0.5f * Mathf.CeilToInt((currentLevel + 1) / 3f);
		}

		foreach(ZMover theMover in m_listCityFore)
		{
			theMover.currentSpeed = -1f * Mathf.CeilToInt((currentLevel + 1) / 3f);
		}

	}


	void HideTutorial ()
	{
		m_rendererTutorial.gameObject.SetActive(false);
	}

	void ChangeTime()
	{
		int currentLevel = GameScene.instance.GetLevel();


		// The integer range excludes its maximum, so 4–7 legs.
		m_beforechangeTime = UnityEngine.Random.Range(4,8);

		// The duration range narrows as the level rises.
		if(currentLevel >= 15)
		{
			m_currentTime = UnityEngine.Random.Range(1.2f,3f);
		}
		else
		if(currentLevel >= 7)
		{
			m_currentTime = UnityEngine.Random.Range(1.4f,4f);
		}
		else
		{
			m_currentTime = UnityEngine.Random.Range(1.7f,5f);
		}


		// Shows a full up-and-down cycle; for example, 1.5 displays "3.00".
		m_textSpeed.text = (m_currentTime * 2).ToString("F2");
	}

	public void PauseMovement()
	{
		// Reset runs first, so the paused poles sit in the fresh layout.
		Reset();

		LeanTween.pause(gameObject);

		LeanTween.pause(m_objectTop.gameObject);
		LeanTween.pause(m_objectBottom.gameObject);

		LeanTween.pause(m_objectGround.gameObject);

		isPolePause = true;
	}

	public void ResumeMovement()
	{
		// ZJCharacter.Reset calls this for every agent except 6; the flag keeps those calls from
		// resetting running poles.
		if(!isPolePause)
			return;

		Reset();

		LeanTween.resume(gameObject);

		LeanTween.resume(m_objectTop.gameObject);
		LeanTween.resume(m_objectBottom.gameObject);

		isPolePause = false;

	
	}
}
