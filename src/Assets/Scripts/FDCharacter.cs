/*
 * Controls the player bird as a 2D physics body animated with LeanTween. Start plays an idle
 * squash loop and calls Reset, which restores pose and trails. Flap sets velocity and a rotation
 * tween chosen by the shop bird's flap type and GameScene.instance.m_birdType. FixedUpdate pulls
 * the body down harder while it falls. Collisions with Enemy or Floor tags end in Die, which
 * forwards to GameScene.instance.Die. Triggers tagged Coin score a point, and triggers tagged Cat
 * fly to the coin bar and add a coin. Each new rotation first cancels every tween on gameObject,
 * so animations never stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class FDCharacter : MonoBehaviour
{

	//======Public components
	
	public GameObject m_objectCharacter;
	public GameObject m_objectFoot;
	public GameObject m_objectTrail;
	public AudioClip m_audioFlap;
	public ParticleSystem m_particleSystem;
	//======Private properties
	float m_currentChargeTime;
	/// <summary>
	/// Set by Die and cleared by Reset; while true, Coin triggers score nothing.
	/// </summary>
	bool m_isDead = false;
	CHAR_STATE m_eState;

	//Serialized Fields
	[SerializeField] private RectTransform m_CoinBarRect;
	[SerializeField] private Rigidbody2D m_RigidBody2D;
	[SerializeField] private TrailRenderer[] m_TrailRenderers;
	/// <summary>
	/// Holds one entry per element of m_TrailRenderers, in the same order, so Reset can look a
	/// trail's base time up by index.
	/// </summary>
	private List<float> m_TrailNormalTimes = new List<float>();
	/// <summary>
	/// The base times are captured only once. Otherwise each Reset in mode 1 would capture the
	/// halved time again, and 0.4 would become 0.2 and then 0.1.
	/// </summary>
	private bool m_isInit = false;

	// Use this for initialization
	void Start ()
	{
		// Squashes Y between 1 and 0.9 every 0.5 s until a Flap or Die cancels tweens on this
		// object.
		LeanTween.scale (gameObject, new Vector3 (1.0f, 0.9f, 1.0f), 0.5f).setLoopPingPong ();
		Reset ();
	
	}

	private bool isWarpTime;

	private bool isFloor;

	// Update is called once per frame
	void Update ()
	{
		// Drag drops by 50 per second. Because the test is >= 0, it goes one step below zero
		// before it is snapped to 0 and the warp ends; from 10 this takes about 0.2 s.
		if (isWarpTime) {
			if (m_RigidBody2D.drag >= 0) {
				m_RigidBody2D.drag -= 50f * Time.deltaTime;
			} else {
				m_RigidBody2D.drag = 0;
				isWarpTime = false;
			}
		}
	}

	private void FixedUpdate ()
	{
		
		// Adds a fixed downward force on every physics step while falling, so the bird falls
		// faster than it rises.
		if (m_RigidBody2D.velocity.y < 0)
			m_RigidBody2D.AddForce (new Vector2 (0, -300));

	}

	//-------------------------------------------------
	// Reset
	//-------------------------------------------------
	public void Reset ()
	{
		//Saves the original normal time of the trails.
		if (!m_isInit) {
			// Clearing first keeps the list the same length as the renderer array, which the loop
			// below indexes in parallel.
			m_TrailNormalTimes.Clear ();
			foreach (TrailRenderer trailRenderer in m_TrailRenderers) {
				m_TrailNormalTimes.Add (trailRenderer.time);
			}

			m_isInit = true;
		}

		m_isDead = false;
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		m_objectTrail.SetActive (true);

		// Relies on m_TrailRenderers keeping the size it had at the first Reset.
		for (int i = 0; i < m_TrailRenderers.Length; i++) {
			float time = m_TrailNormalTimes [i];

			//Mode 1 uses half the normal trail time
			if (GameScene.instance.GetMode () == 1) {
				// For example, a base time of 0.6 s becomes 0.3 s in mode 1.
				time /= 2;
			}

			// The time is set from the saved base on every Reset, so the halving never compounds.
			m_TrailRenderers [i].time = time;
			
			//Clears the trail so the player will show clean positions
			m_TrailRenderers [i].Clear ();
		}
	}

	//-------------------------------------------------
	// Flap
	//-------------------------------------------------
	public void Flap (float _baseJumpSpeed = 220)
	{
		m_particleSystem.gameObject.SetActive (true);
		// The integer Random.Range excludes its upper bound, so this emits 1 or 2 particles.
		m_particleSystem.gameObject.GetComponent<ParticleSystem> ().Emit (Random.Range (1, 3));

		// Stops the idle squash and any earlier rotation, so the flap tween starts from the
		// current angle without being fought.
		LeanTween.cancel (gameObject);
		
		// FLAPPY and FLIPPY chain DipDown when done, so the bird noses down after the flip; FLIP
		// and REVERSEFLIP leave it at the rotated angle.
		switch (GameScene.instance.GetCurrentShopBird ().flipAnimType) {
		
			case ShopBirdFlapAnimType.FLIP:
		
				LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z - 150, 0.35f).setEase (LeanTweenType.easeOutCubic);
		
				break;
		
			case ShopBirdFlapAnimType.FLAPPY:
        
				LeanTween.rotateZ (gameObject, 39, 0.15f).setEase (LeanTweenType.easeInOutCubic).setOnComplete (DipDown);

				break;

			case ShopBirdFlapAnimType.REVERSEFLIP:
        
				LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z + 120, 0.30f).setEase (LeanTweenType.easeOutCubic);

				break;
		
			case ShopBirdFlapAnimType.FLIPPY:
        
				LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z - 170, 0.35f).setEase (LeanTweenType.easeOutCubic).setOnComplete (DipDown);

				break;
		}

		// Types 0, 1, 2 and 4 cancel the shop rotation above and replace it with their own spin.
		// Types 3 and 10 keep the shop rotation and the current X speed. Any other type leaves the
		// velocity unchanged. With the default 220, type 1 gets (100, 250), type 4 gets (50, 150),
		// and type 2 gets 170 whatever the argument.
		switch (GameScene.instance.m_birdType) {
			
			case 0:

				m_RigidBody2D.velocity = new Vector2 (0, _baseJumpSpeed);
				
				LeanTween.cancel (gameObject);
				LeanTween.cancel (gameObject);
				LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z + 60, 0.2f).setEase (LeanTweenType.easeOutQuad);
		
				break;

			case 1:
				
				m_RigidBody2D.velocity = new Vector2 (100, (_baseJumpSpeed + 30));

				LeanTween.cancel (gameObject);
				LeanTween.cancel (gameObject);
				LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z + 120, 0.3f).setEase (LeanTweenType.easeOutCubic);

				break;
			
			case 2:

				m_RigidBody2D.velocity = new Vector2 (0, 170);
				
				LeanTween.cancel (gameObject);
				LeanTween.cancel (gameObject);
				LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z + 150, 0.3f).setEase (LeanTweenType.easeOutCubic);
		
				break;

			case 3:
				
				m_RigidBody2D.velocity = new Vector2(m_RigidBody2D.velocity.x, _baseJumpSpeed - 20);
		
				break;

			case 4:
				
				m_RigidBody2D.velocity = new Vector2 (50, (_baseJumpSpeed - 70));
				
				LeanTween.cancel (gameObject);
				LeanTween.cancel (gameObject);
				LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z + 150, 0.3f).setEase (LeanTweenType.easeOutCubic);

				break;

			case 10:

				m_RigidBody2D.velocity = new Vector2 (m_RigidBody2D.velocity.x, _baseJumpSpeed + 7);

				break;
		}

		// Pitch is varied between 0.9 and 1.1.
		ZSingleton<ZAudioMgr>.Instance.PlaySFX (m_audioFlap, Random.Range (0.9f, 1.1f));
	}

	public void Rotate ()
	{
		LeanTween.rotateZ (gameObject, gameObject.transform.localEulerAngles.z + 150, 0.1f).setEase (LeanTweenType.easeOutCubic);
	}

	/// <summary>
	/// Runs as a tween completion callback. It turns to the absolute angle -90, not an offset, so
	/// the end pose is the same whatever the flip angle was.
	/// </summary>
	private void DipDown ()
	{
		LeanTween.cancel (gameObject);
		LeanTween.rotateZ (gameObject, -90, 0.8f).setEase (LeanTweenType.easeInOutCubic);
	}
	
	private void FlipDown ()
	{
		LeanTween.cancel (gameObject);
		LeanTween.rotateLocal (gameObject, new Vector3 (0, 0, -90), 0.8f).setEase (LeanTweenType.easeInOutCubic);
	}
	
	//-------------------------------------------------
	// Land
	//-------------------------------------------------
	public void Land ()
	{
		// Zeroes all motion before scoring one point.
		m_RigidBody2D.angularVelocity = 0;
		m_RigidBody2D.velocity = Vector2.zero;
		GameScene.instance.Score (1);
	}
	
	//-------------------------------------------------
	// Die
	//-------------------------------------------------
	public void Die ()
	{
		// Ignores further hits once the results state is reached.
		if (GameScene.instance.m_eState == GAME_STATE.RESULTS) {
			return;
		}

		
		LeanTween.cancel (gameObject);
		
		int iRand = Random.Range (0, 120);

		// The torque range runs from -950 to 900, so the spin at death goes either way.
		m_RigidBody2D.AddTorque (Random.Range (-950f, 900f));
		
		// Emits 10 to 29 particles.
		m_particleSystem.gameObject.GetComponent<ParticleSystem> ().Emit (Random.Range (10, 30));
		
		m_isDead = true;
		
		GameScene.instance.Die ();
	}

	private void Move ()
	{
		m_RigidBody2D.bodyType = RigidbodyType2D.Dynamic;
	}

	private void BackInTime ()
	{
		m_RigidBody2D.bodyType = RigidbodyType2D.Dynamic;
	}

	//When the bird collides with an enemy or the floor
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Enemy") {
			Die ();
			
			// This runs after Die, so the state check sees any change GameScene.instance.Die made.
			if (coll.gameObject.name == "piperedbottom" && GameScene.instance.m_eState == GAME_STATE.RESULTS) {
				transform.localScale = new Vector3 (1, Random.Range (0.3f, 0.5f), 1);
			}

			// GetComponentInParent looks at the hit object first and then at its parents.
			coll.gameObject.GetComponentInParent<PoleObject>().CancelAnims();

			isFloor = false;
		}
		
		if (coll.gameObject.tag == "Floor") {

			// Birds flagged willFlat are squashed to 30–50% of their height on hitting the floor.
			if (GameScene.instance.GetCurrentShopBird ().willFlat) {
				transform.localScale = new Vector3 (1, Random.Range (0.3f, 0.5f), 1);
			}
			
			LeanTween.cancel (gameObject);
			Die ();
			
			isFloor = true;
		}
		
	}

	public GameObject m_objectCoin;
	public AudioClip m_audioBumpCoin;


	void Coin_Fadeout ()
	{
		LeanTween.alpha (m_objectCoin.gameObject, 0, 0.5f);
	}

	/// <summary>
	/// Runs when the fly-to-bar tween ends. It adds one coin, hides the object and turns its
	/// collider back on, which was turned off when the flight began, so the object can be hit again
	/// once reactivated.
	/// </summary>
	void Coin_AddCoinRoutine (GameObject coinObject)
	{
		GameScene.instance.AddCoins (1, false);
		coinObject.SetActive (false);
		coinObject.gameObject.GetComponent<BoxCollider2D> ().enabled = true;
	}
	
	//Add Point for score
	//On COllision with score zone
	void OnTriggerEnter2D (Collider2D coll)
	{
		
		//----------------------------
		//If hit point
		if (coll.gameObject.tag == "Coin") {
			
			// Poles already flagged isHit give no further score.
			if (coll.gameObject.GetComponent<PoleObject> ().isHit) {
				return;
			}
			
			if (m_isDead) {
				return;
			}
			
			GameScene.instance.Score (1);

			bool isLastPole = false;

			// Only mode 2 tells the pole whether it was the last one left.
			if (GameScene.instance.GetMode () == 2) {
				isLastPole = GameScene.instance.LevelMode_GetPipesLeft == 0;
			}
			
			coll.gameObject.GetComponent<PoleObject> ().Score (isLastPole);
		} else if (coll.gameObject.tag == "Cat") {
			Vector3[] worldCorners = new Vector3[4];

			// GetWorldCorners fills corners in the order bottom-left, top-left, top-right,
			// bottom-right, so index 2 is the bar's top-right corner.
			m_CoinBarRect.GetWorldCorners (worldCorners);

			Vector3 boundPos = Camera.main.ScreenToWorldPoint (worldCorners [2]);

			LeanTween
				.move (
					coll.gameObject,
					GameScene.instance.GetMode () == 1 ? new Vector3 (boundPos.x + 100, boundPos.y + 175, boundPos.z - 100) : boundPos, 
					0.40f
				).setOnComplete (() => Coin_AddCoinRoutine (coll.gameObject)).setEase (LeanTweenType.easeInQuad);

			// Turns the collider off so the trigger cannot fire again while the object is still
			// flying.
			coll.gameObject.GetComponent<BoxCollider2D> ().enabled = false;

			ZSingleton<ZAudioMgr>.Instance.PlaySFX (m_audioBumpCoin);
		}
	}
}
