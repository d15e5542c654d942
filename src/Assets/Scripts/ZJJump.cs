/*
 * Connects the jump mode to the shared game scene. Awake pre-fills object pools, keyed by prefab
 * name, that ZJCharacter and its clones spawn from. Button presses become character jumps. A death
 * schedules DieRoutine 1.5 seconds later, which goes through Gamescene_Setuplevel to
 * ZJCharacter.Reset.
 */
using UnityEngine;

public class ZJJump : FDGamesceneInstance
{
	public GameObject	m_objectCharacter;
	public GameObject	m_prefabParticles;
	public GameObject	m_prefabParticlesRed;
	public GameObject	m_prefabCharClones;

	CHAR_STATE		m_eState;
	MODE_STATE_LEVEL	m_eModeState;

	int			m_currentLevel = 0;

	// Use this for initialization
	void Awake ()
	{
		// The pools hold 15 particles, 5 red particles and 3 clones; the 3 clones match the three
		// spawned on each split.
		ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabParticles.name,15,gameObject);
		ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabParticlesRed.name,5,gameObject);
		ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabCharClones.name,3,gameObject);

	}

	public override void Gamescene_Update ()
	{
		if(m_eModeState == MODE_STATE_LEVEL.DIE)
			return;

		switch(m_eModeState)
		{
			case MODE_STATE_LEVEL.NEUTRAL:

				break;

			case MODE_STATE_LEVEL.GAIN_POINTS:


				break;

			case MODE_STATE_LEVEL.COMBO:


				break;

			case MODE_STATE_LEVEL.DIE:

				break;

		}
	}

	public override void Gamescene_ButtonDown()
	{
		// Taps are ignored while the mode state is DIE.
		if(m_eModeState == MODE_STATE_LEVEL.DIE)
			return;

		m_objectCharacter.GetComponent<ZJCharacter>().Jump();
	}

	public override void Gamescene_ButtonUp()
	{
		
	}

	public override void Gamescene_Die ()
	{
		// Setuplevel, and with it the character's Reset, runs only after the 1.5 s delay.
		LeanTween.delayedCall(1.5f,DieRoutine);
	}

	void DieRoutine()
	{
		Gamescene_Setuplevel(false);
	}

	public override void Gamescene_Score ()
	{
		
	}

	void SpawnPole(bool isHard = false)
	{
		
	}

	public override void Gamescene_Setuplevel (bool hardreset)
	{
		m_objectCharacter.GetComponent<ZJCharacter>().Reset();

	}

	public override void Gamescene_Unloadlevel ()
	{
		
	}
}
