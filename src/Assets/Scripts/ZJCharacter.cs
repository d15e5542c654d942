/*
 * Drives the player character. Each frame Update replaces only the Rigidbody2D's horizontal speed
 * and leaves vertical motion to physics. Jump turns taps into upward velocity, or for agent index
 * 7 into three clone bodies. Reset runs at level setup: it rolls a size from the level, loads the
 * selected agent's sprite, colours and movement type, and tells the ZPolesManager to pause or
 * resume. Death comes from a "Die"-tagged collision, or from DieClone once the spawned clones are
 * gone; Die notifies GameScene and scatters pooled particles.
 */
using UnityEngine;

public class ZJCharacter : MonoBehaviour
{
	public SpriteRenderer	m_rendererCharacter;

	ZJCHAR_STATE		m_eState;

	public GameObject	m_prefabParticles;
	public GameObject	m_prefabParticlesRed;

	/// <summary>
	/// Counts jumps since the last Reset: 1 after the first jump, 2 or more after later ones.
	/// </summary>
	int			m_currentJump;
	/// <summary>
	/// Horizontal speed that Update applies every frame; Reset sets it per agent type and Jump
	/// copies it onto clones.
	/// </summary>
	float			m_currentSpeed;

	int			m_currentAgent;
	Color			m_currentColor;
	Color			m_currentColorTail;

	public GameObject	m_prefabCharClones;

	/// <summary>
	/// Clones still alive: set to 3 when the clones spawn and lowered by DieClone.
	/// </summary>
	int			m_currentClones = 3;

	/// <summary>
	/// Size rolled in Reset; clones are scaled 0.1 below this value.
	/// </summary>
	float 			m_currentScale = 1f;

	public ZPolesManager	m_scriptPolesMgr;

	public AudioClip	m_audioJump;
	public AudioClip	m_audioFire;

	// Use this for initialization
	void Start ()
	{
		m_eState = ZJCHAR_STATE.RUN;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_eState == ZJCHAR_STATE.DIE)
			return;

		// Only x is replaced, so gravity and jump impulses keep shaping velocity.y; in the home
		// scene the character holds its horizontal place.
		if(HomeShopScene.instance.m_isInHome)
			GetComponent<Rigidbody2D>().velocity = new Vector3(0,GetComponent<Rigidbody2D>().velocity.y,0);
		else
			GetComponent<Rigidbody2D>().velocity = new Vector3(m_currentSpeed,GetComponent<Rigidbody2D>().velocity.y,0);
	}

	public void Jump()
	{
		if(m_eState == ZJCHAR_STATE.DIE)
			return;

		GetComponent<Rigidbody2D>().angularVelocity = -300f;

		// For agent 7, once the split has happened (m_currentJump > 1), a jump only sets the spin
		// above.
		if(m_currentJump > 1 && m_currentAgent == 7)
		{

		}
		else
		{
			m_currentJump++;

			// The first jump sets y to 15 and later ones to 12.5; other agents have no jump cap,
			// so they can keep jumping in mid-air.
			if(m_currentJump >= 2)
			{
				if(m_currentAgent == 7)
				{
					// Each clone copies the parent's pose, spin and speed at 0.1 smaller scale; y
					// speeds of 8, 1 and -3 with a random x of 3–5 fan the three apart.
					for(int i = 0 ; i < 3 ; i ++)
					{
						GameObject theClone = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabCharClones.name,transform.position);

						theClone.transform.localPosition = transform.localPosition;
						theClone.transform.localEulerAngles = transform.localEulerAngles;
						theClone.transform.localScale = new Vector3(m_currentScale - 0.1f,m_currentScale - 0.1f,m_currentScale - 0.1f);
						theClone.GetComponent<Rigidbody2D>().angularVelocity = GetComponent<Rigidbody2D>().angularVelocity;

						if(i == 0)
						{
							theClone.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(3f,5f),8);
						}
						else
						if(i == 1)
						{
							theClone.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(3f,5f),1);
						}
						else
						{
							theClone.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(3f,5f),-3);
						}
						theClone.GetComponent<ZJCharacterClone>().m_currentSpeed = m_currentSpeed;
						// The parent link lets a dying clone report back through DieClone.
						theClone.GetComponent<ZJCharacterClone>().m_currentParent = this;

					}

					// The count restarts at 3 and the parent hides, so only the clones keep
					// flying.
					m_currentClones = 3;
					gameObject.SetActive(false);
				}
				else
				{
					GetComponent<Rigidbody2D>().velocity = new Vector3(m_currentSpeed,12.5f,0);
				}
			}
			else
			{
				GetComponent<Rigidbody2D>().velocity = new Vector3(m_currentSpeed,15,0);
			}

			ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioJump,UnityEngine.Random.Range(0.9f,1.2f));
		}


	}

	public void Reset()
	{
		gameObject.SetActive(true);
		gameObject.transform.localPosition = new Vector3(-8,0,0);
		m_eState = ZJCHAR_STATE.RUN;

		float scale = 0.4f;

		// Example: level 9 rolls 0.375–0.55, level 5 rolls 0.45–0.65 and level 0 rolls 0.55–0.7.
		if(GameScene.instance.GetLevel() >= 8)
			scale = UnityEngine.Random.Range(0.375f,0.55f);
		else
		if(GameScene.instance.GetLevel() >= 4)
			scale = UnityEngine.Random.Range(0.45f,0.65f);
		else
			scale = UnityEngine.Random.Range(0.55f,0.7f);


		m_currentScale = scale;

		gameObject.transform.localScale = new Vector3(scale,scale,scale);


		m_currentJump = 0;

		// With nothing unlocked this block is skipped and the previous agent settings stay; the
		// guard also keeps the modulo below from dividing by zero.
		if(HomeShopScene.instance.GetCurrentAgentUnlocked() > 0)
		{
			m_currentAgent = HomeShopScene.instance.m_currentAgentSelected;

			AgentBird theBird = GameScene.instance.m_listAgents[m_currentAgent];

			m_rendererCharacter.sprite = theBird.imagePortrait;

			m_currentColor = theBird.color;
			m_currentColorTail = theBird.colorTail;

			if(m_currentAgent == 6)
			{
				m_scriptPolesMgr.Reset();
				m_scriptPolesMgr.PauseMovement();	
			}
			else
			{
				m_scriptPolesMgr.ResumeMovement();
			}



			// The type wraps by the unlocked count; for example, agent 5 with 3 unlocked reads its
			// type from entry 2.
			int agentType = GameScene.instance.m_listAgents[m_currentAgent % HomeShopScene.instance.GetCurrentAgentUnlocked()].type;

			float mass = 1f;
			float drag = 0f;
			float angularDrag = 0.05f;
			float gravityScale = 1.2f;

			// Any type other than 0–2 keeps the default physics and the speed from the previous
			// Reset.
			switch(agentType)
			{
				case 0:

					mass = 1;
					drag = 0;
					angularDrag = 0.05f;
					gravityScale = 1.2f;

					m_currentSpeed = 4f;

					break;

				case 1:

					mass = 1;
					drag = 0;
					angularDrag = 0.05f;
					gravityScale = 1.2f;

					m_currentSpeed = 5;

					break;

				case 2:

					mass = 1;
					drag = 0;
					angularDrag = 0.05f;
					gravityScale = 1.2f;

					m_currentSpeed = 3.5f;
					// Type 2 fixes the displayed scale at 0.7, while m_currentScale keeps the
					// rolled value used for clones.
					gameObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
					break;

			}

			Rigidbody2D rig = gameObject.GetComponent<Rigidbody2D>();
			rig.mass = mass;
			rig.drag = drag;
			rig.angularDrag = angularDrag;
			rig.gravityScale = gravityScale;
		}
	}

	public void DieClone()
	{
		m_currentClones --;

		if(m_currentClones <= 0)
		{
			Die(false);
		}
	}

	public void Die(bool splash = true)
	{
		// This guard means GameScene.Die runs only once per life.
		if(m_eState == ZJCHAR_STATE.DIE)
			return;

		GameScene.instance.Die();

		// Deactivating stops Update, but transform.position still supplies the origin for the
		// particles.
		gameObject.SetActive(false);

		if(splash)
		{
			// The integer Random.Range excludes its maximum: 5–19 particles take the body colour
			// and 1–4 take the tail colour.
			for(int i = 0, count = UnityEngine.Random.Range(5,20) ; i < count ; i ++)
			{
				GameObject theObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabParticles.name,transform.position);
				theObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-1000f,1000f),UnityEngine.Random.Range(-1000f,1000f)));
				theObject.GetComponent<SpriteRenderer>().color = m_currentColor;
			}

			for(int i = 0, count = UnityEngine.Random.Range(1,5) ; i < count ; i ++)
			{
				GameObject theObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabParticlesRed.name,transform.position);
				theObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-1000f,1000f),UnityEngine.Random.Range(-1000f,1000f)));
				theObject.GetComponent<SpriteRenderer>().color = m_currentColorTail;
			}
		}

		// ResumeMovement does nothing unless the poles were paused, so this only matters after an
		// agent 6 run.
		m_scriptPolesMgr.ResumeMovement();
		m_eState = ZJCHAR_STATE.DIE;
	}

	void OnCollisionEnter2D (Collision2D coll) 
	{
		if(coll.gameObject.tag == "Die")
		{
			Die();
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if(coll.gameObject.tag == "Safe")
		{
			GameScene.instance.Score(1);
		}

	}
}
