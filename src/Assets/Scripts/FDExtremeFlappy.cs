/*
 * Runs an endless side-scrolling mode on top of FDGamesceneInstance. Gamescene_Setuplevel resets
 * the character, camera, pools and lights, spawns 15 floor blocks and five poles, and enters IDLE.
 * The first button press switches to INGAME and makes the bird's body dynamic. From then on,
 * Gamescene_Update drives the bird's X speed and moves the camera along with it. Each score spawns
 * one more pole ahead and may raise the level, which narrows gaps. Gamescene_Die shows a message
 * and stops the parallax. In DIE state, update and input are ignored until the next setup. Pole
 * placement walks m_currentPoleY up or down within the height bounds as currentX advances.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FDExtremeFlappy : FDGamesceneInstance
{
	/// <summary>
	/// X position of the next pole. Each spawn advances it by 140, plus 30 when sub-poles are
	/// spawned.
	/// </summary>
	float currentX = 70;
	/// <summary>
	/// SpawnPole clamps m_currentPoleY to these bounds. Because the clamp assigns these exact
	/// values, the equality tests in SpawnPole can detect a pole sitting at a bound.
	/// </summary>
	float POLE_MIN_HEIGHT = 34.27f;
	float POLE_MAX_HEIGHT = 193.17f;
	

	public GameObject m_prefabPoles;
	public GameObject m_prefabPolesHard;
	public GameObject m_prefabStaggeredPoles;
	public GameObject m_prefabTwoHoleStaggeredPoles;
	public GameObject m_prefabPoleBase;
	public GameObject m_prefabCoin;
	public GameObject m_objectCoin;

	public GameObject m_objectMessage;
	public GameObject m_objectMessageShadow;

	public GameObject m_spotLight;

	public GameObject m_prefabBlock;
	public Image m_imageFullBar;
	public Color m_colorFullBarYellow;
	public Color m_colorFullBarGain;
	public Color m_colorFullBarFull;

	/// <summary>
	/// Cyclic list of tuning values. Values 0–3 choose how far the next pole's height moves, and
	/// any other value keeps a step of 60.
	/// </summary>
	public List<int> m_listSpawnTuning;
	public List<int> m_listSpawnTuningHard;
	public List<int> m_listSpawnTuningType;
	int m_currentSpawnTuningCount = 0;
	int m_currentSpawnTuningTypeCount = 0;
	float m_currentPoleY = 0;

	public List<Parallex> m_listParallax;

	public List<Color> m_listCameraColors;

	public Light m_directionalLight;
	CHAR_STATE m_eState;
	MODE_STATE_LEVEL m_eModeState;

	public GameObject m_objectSky;
	
	/// <summary>
	/// Starting in DIE keeps update and input inert until Gamescene_Setuplevel sets IDLE.
	/// </summary>
	void Awake ()
	{
		m_currentPoleY = Random.Range (POLE_MIN_HEIGHT, POLE_MAX_HEIGHT);
		m_eModeState = MODE_STATE_LEVEL.DIE;
		m_currentSpawnTuningTypeCount = 0;
    }

    public override void Gamescene_Update ()
	{
		// Both DIE and IDLE return early, so nothing scrolls before the first tap.
		if(m_eModeState == MODE_STATE_LEVEL.DIE)
			return;

		if(m_eModeState == MODE_STATE_LEVEL.IDLE)
			return;
		
		// Fixes X speed each frame: 63 for types 0 and 2, 95 for type 3, and 95 × 1.6 = 152 for
		// type 10. Types 1 and 4 keep the X speed set by Flap, which is 100 and 50. Any unlisted
		// type keeps its current velocity.
		switch (GameScene.instance.m_birdType) {
			case 0:
				m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (63, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity.y);
				break;
			case 2:
				m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (63, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity.y);
				break;
			case 3:
				m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (95, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity.y);
				break;
			case 10:
			{
				float speedMultiplier = 1.6f;
				m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (95 * speedMultiplier, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D> ().velocity.y);
			}
				
				break;
			case 1:
				
				break;
			case 4:
				
				break;
		}
		
		// The camera tracks the bird's X plus 10, at a fixed height of 50 and 300 units in front.
		ZCameraMgr.instance.transform.localPosition = new Vector3 (m_scriptCharacter.gameObject.transform.localPosition.x + 10, 50, m_scriptCharacter.gameObject.transform.localPosition.z - 300);
	}

	/// <summary>
	/// Starts at 1 on setup and rises every 10 points; each level above 1 narrows the pole gap in
	/// SpawnPole.
	/// </summary>
	int m_currentLevel;

	public override void Gamescene_ButtonDown()
	{
		if(m_eModeState == MODE_STATE_LEVEL.DIE)
			return;
		
		// The first press leaves IDLE. Flap then cancels every tween on the bird, which also ends
		// the floating tween started in setup.
		if (m_eModeState == MODE_STATE_LEVEL.IDLE) {
			m_eModeState = MODE_STATE_LEVEL.INGAME;
			m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
		}

		// Parallax is started on every press, not only the first.
		foreach (Parallex p in m_listParallax)
		{
			p.StartParallax();
		}

		LeanTween.cancel(ZCameraMgr.instance.gameObject);

		if(m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
			m_scriptCharacter.Flap(220);
    }

    public override void Gamescene_ButtonUp()
    {
    }

    public override void Gamescene_Die ()
	{
		// Guards against a second death call for the same run.
		if(m_eModeState == MODE_STATE_LEVEL.DIE)
			return;

		LeanTween.delayedCall (0.2f, Coin_Fadeout);

		Vector3 messagePos =
			m_scriptCharacter.gameObject.transform.position +
			new Vector3 (25, 0, 0);

		// Caps the message height. A bird at y 130 puts the message at 124.6.
		if (messagePos.y >= 124.6f) {
			messagePos = new Vector3 (messagePos.x, 124.6f, messagePos.z);
		}
		
		m_objectMessage.transform.position = messagePos;
		
		LeanTween.cancel (m_objectCoin);
		
		Color c = m_objectMessage.GetComponent<Renderer> ().material.color;
		
		// Keeps the material's colour but forces its alpha back to 1.
		m_objectMessage.GetComponent<Renderer> ().material.color = new Color (c.r, c.g, c.b, 1.0f);

		LeanTween
			.move (
				m_objectMessage.gameObject, 
				m_objectMessage.transform.position + new Vector3 (0, 7f, 0), 
				0.5f).setEase (LeanTweenType.easeOutQuad).setOnComplete (Coin_Fadeout);

		
		// iRand runs from 0 to 99, giving 19% "Ouch" (81–99), 20% each for "Woops", "Oh!" and
		// "Noo!", and 21% "Waaa" (0–20).
		int iRand = Random.Range (0, 100);
		
		if (iRand > 80) {
			m_objectMessage.GetComponent<TextMesh> ().text = "Ouch";
			m_objectMessageShadow.GetComponent<TextMesh> ().text = "Ouch";
		} else if (iRand > 60) {
			m_objectMessage.GetComponent<TextMesh> ().text = "Woops";
			m_objectMessageShadow.GetComponent<TextMesh> ().text = "Woops";
		} else if (iRand > 40) {
			m_objectMessage.GetComponent<TextMesh> ().text = "Oh!";
			m_objectMessageShadow.GetComponent<TextMesh> ().text = "Oh!";
		} else if (iRand > 20) {
			m_objectMessage.GetComponent<TextMesh> ().text = "Noo!";
			m_objectMessageShadow.GetComponent<TextMesh> ().text = "Noo!";
		} else {
			m_objectMessage.GetComponent<TextMesh> ().text = "Waaa";
			m_objectMessageShadow.GetComponent<TextMesh> ().text = "Waaa";
		}


		foreach (Parallex p in m_listParallax)
		{
			p.StopParallax();
		}

		m_eModeState = MODE_STATE_LEVEL.DIE;
	}

	void Coin_Fadeout ()
	{
		LeanTween.alpha (m_objectCoin.gameObject, 0, 0.5f);
	}

	public override void Gamescene_Score()
	{
		// Every point spawns one pole further ahead, so the track grows one pole per pole passed.
		SpawnPole(false);

		// Steps through the colour list every 5 points and holds the last colour; a score of 12
		// gives index 2.
		int colorIndex = Mathf.FloorToInt(GameScene.instance.GetScore() / 5f);
		if (colorIndex >= m_listCameraColors.Count - 1)
		{
			colorIndex = m_listCameraColors.Count - 1;
		}
		setBackgroundColor(m_listCameraColors[colorIndex]);

		// Fires at scores of 10, 20 and so on. A score of 20 shows "LEVEL 3". The success effect
		// plays on the pole just spawned.
		if (GameScene.instance.GetScore() > 2 && GameScene.instance.GetScore() % 10 == 0)
		{
			
			GameScene.instance.ShowMessage("LEVEL " + (Mathf.FloorToInt(GameScene.instance.GetScore() / 10f) + 1), 2);
			spawnObject.GetComponent<PoleObject>().EmitSuccess();
			m_currentLevel++;	
		}
	}
	
	void ScoreRoutine ()
	{
		if (GameScene.instance.GetCurrentCoins() >= GameScene.instance.GetCurrentShopPrice ()) {
			m_imageFullBar.color = m_colorFullBarFull;
		} else {
			m_imageFullBar.color = m_colorFullBarYellow;
		}
	}

	int currentXIndex = 0;

	void SpawnPole (bool isHard = false)
	{
		isHard = false;

		// The pole is spawned at the old position and moved at the end, once currentX and the
		// height have advanced.
		spawnObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabPoles.name, new Vector2 (currentX, m_currentPoleY));
		
		
		PoleObject poleObjectScript = spawnObject.GetComponent<PoleObject>();
		

		
		// Clears any running tweens and resets the pole before it is configured.
		LeanTween.cancel(spawnObject);
		spawnObject.GetComponent<PoleObject> ().Reset ();

		// Colour round is the spawn index divided by 10, rounded down, with a cap of 2: indices
		// 0–9 give 0, 10–19 give 1, and 20 or more give 2.
		int currentPoleColorRound = Mathf.FloorToInt(currentXIndex / 10f);
		if (currentPoleColorRound >= 2)
		{
			currentPoleColorRound = 2;
		}
		
		spawnObject.GetComponent<PoleObject> ().SetPipeColor(currentPoleColorRound);

		m_poleColorRounder++;

		int currentDirection = 0;

		float currentWidthScale = Random.Range (30f, 90f);
		float currentHeightScale = 60;

		int currentTuning = m_listSpawnTuning [m_currentSpawnTuningCount % m_listSpawnTuning.Count];

		spawnObject.GetComponent<PoleObject> ().Spawn (currentTuning, currentXIndex);
		
		bool isSpawningSubs = false;
		// Random.Range(0, 100) > 50 holds for 51–99, so sub-poles appear 49% of the time.
		if (Random.Range (0, 100) > 50) {
			spawnObject.GetComponent<PoleObject> ().SpawnSubs (1);
			isSpawningSubs = true;
		}

		if (currentDirection == 0) {
			if (Random.Range (0, 100) > 50) {
				currentDirection = -1;
			} else {
				currentDirection = 1;
			}
		}

		// At a bound the direction is forced back inward, so the walk never stays stuck at the
		// edge.
		if (m_currentPoleY == POLE_MAX_HEIGHT) {
			currentDirection = -1;
		} else if (m_currentPoleY == POLE_MIN_HEIGHT) {
			currentDirection = 1;
		}
		
		currentWidthScale = 140;
		
		// Upward steps are smaller than downward ones for the same tuning; for example, tuning 1
		// rises 30–60 but drops 70–150.
		if (currentDirection == 1) {
			switch (currentTuning) {
				case 0:
					currentHeightScale = Random.Range (0f, 30f);
					break;
				case 1:
					currentHeightScale = Random.Range (30f, 60f);
					break;
				case 2:
					currentHeightScale = Random.Range (70f, 100f);
					break;
				case 3:
					currentHeightScale = 120;
					break;
			}
		} else {
			switch (currentTuning) {
				case 0:
					currentHeightScale = Random.Range (0f, 70f);
					break;
				case 1:
					currentHeightScale = Random.Range (70f, 150f);
					break;
				case 2:
					currentHeightScale = Random.Range (150f, 170f);
					break;
				case 3:
					currentHeightScale = 180;
					break;
			}
		}

		
		// Early poles move less. Steps are cut to 70% up to index 10 and 80% up to index 20.
		// Tuning 1 dropping 100 at index 5 moves 70.
		if (currentXIndex > 20) {
			currentHeightScale *= 1.00f;
		} else if (currentXIndex > 10) {
			currentHeightScale *= 0.80f;
		} else {
			currentHeightScale *= 0.70f;
		}

		spawnObject.GetComponent<PoleObject>().m_debugTuning = currentTuning;
		
		// For example, a height of 60 that drops 70 goes to -10 and is clamped to 34.27.
		if (currentDirection == 1) {
			m_currentPoleY += currentHeightScale;
		} else {
			m_currentPoleY -= currentHeightScale;
		}

		if (m_currentPoleY >= POLE_MAX_HEIGHT) {
			m_currentPoleY = POLE_MAX_HEIGHT;
		}
		
		if (m_currentPoleY <= POLE_MIN_HEIGHT) {
			m_currentPoleY = POLE_MIN_HEIGHT;
		}

		// The level's first pole ignores the walk and sits at 70–110.
		if (currentXIndex <= 0) {
			m_currentPoleY = 90 + Random.Range (-20f, 20f);
		}

		currentX += currentWidthScale;
		
		if (isSpawningSubs) {
			currentX += 30;
		}
		
		currentXIndex++;

		// Set after the X advance. SpawnLevel starts at X 100, so its first pole lands at 240, or
		// 270 with sub-poles.
		spawnObject.transform.localPosition = new Vector2 (currentX, m_currentPoleY);

		int currentGapBehaviour = m_listSpawnTuningType [m_currentSpawnTuningTypeCount % m_listSpawnTuningType.Count];

		int behaviorIndex = Random.Range (0, 100) % 4;

		//Determines the behaviour of the pole
		
		behaviorIndex = Mathf.FloorToInt((currentXIndex - 1) / 5f);
		behaviorIndex = 5;
		
		// behaviorIndex is 5 here, so the default branch runs and picks one of the four gap
		// behaviours at random.
		switch (behaviorIndex)
		{
			case 0:
				spawnObject.GetComponent<PoleObject>().Behavior_GapFixed();
				break;
			case 1:
				spawnObject.GetComponent<PoleObject>().Behavior_GapFixedAnim();
				break;
			case 2:
				spawnObject.GetComponent<PoleObject>().Behavior_GapMoving();
				break;
			case 3:
				spawnObject.GetComponent<PoleObject>().Behavior_GapClosing();
				break;
			default:
				int currentSpawnBehavior = Random.Range (0, 100) % 4;
				if (currentSpawnBehavior == 0)
				{
					spawnObject.GetComponent<PoleObject>().Behavior_GapFixed();
				}
				else if (currentSpawnBehavior == 1)
				{
					spawnObject.GetComponent<PoleObject>().Behavior_GapFixedAnim();
				}
				else if (currentSpawnBehavior == 2)
				{
					spawnObject.GetComponent<PoleObject>().Behavior_GapMoving();
				}
				else
				{
					spawnObject.GetComponent<PoleObject>().Behavior_GapClosing();
				}
				break;
		}
		
		// Up to three floor blocks, each 100 further on, are added until the floor reaches past
		// this pole's X.
		if (spawnObject.transform.position.x > m_previousXblock) {
			SpawnBlock ();
			
			if (spawnObject.transform.position.x > m_previousXblock) {
				SpawnBlock ();
				
				if (spawnObject.transform.position.x > m_previousXblock) {
					SpawnBlock ();
				}
			}
		}

		//-------------------Sets the gap distance
		float targetGapDistance = 0.24f;

		if (currentXIndex > 40)
		{
			targetGapDistance = 0.24f;
		}
		else if (currentXIndex > 30)
		{
			targetGapDistance = 0.26f;
		}
		else if (currentXIndex > 20)
		{
			targetGapDistance = 0.28f;
		}
		else if (currentXIndex > 10)
		{
			targetGapDistance = 0.3f;
		}
		else
		{
			targetGapDistance = 0.32f;
		}
		
		targetGapDistance = Mathf.Clamp(targetGapDistance - ((m_currentLevel - 1) * 0.012f), 0.20f, float.PositiveInfinity);
		
		poleObjectScript.Tuning_SetGapDistance(targetGapDistance);
		

		//-----------------

		m_currentSpawnTuningTypeCount++;
		if (m_currentSpawnTuningTypeCount >= m_listSpawnTuningType.Count) {
			m_currentSpawnTuningTypeCount = 0;
		}			

		m_currentSpawnTuningCount++;
		if (m_currentSpawnTuningCount >= m_listSpawnTuning.Count) {
			m_currentSpawnTuningCount = 0;
		}			
	}

	private int m_poleColorRounder = 0;
	GameObject spawnObject;

	void SpawnLevel ()
	{
		// Restarts pole placement at X 100 and index 0, so the first pole gets the fixed starting
		// height.
		currentX = 100;
		
		currentXIndex = 0;
		
		for (int i = 0; i < 5; i ++) {
			SpawnPole (false);
		}
	}

	/// <summary>
	/// World X of the latest floor block; SpawnPole compares a pole's X against it.
	/// </summary>
	float m_previousXblock;

	float m_currentBlockX;

	/// <summary>
	/// Each block is placed at m_currentBlockX with fixed Y and Z, then the next block slot moves
	/// 100 to the right.
	/// </summary>
	void SpawnBlock ()
	{
		GameObject blockObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabBlock.name, new Vector2 (m_currentBlockX, -27f));
		blockObject.transform.localPosition = new Vector3 (m_currentBlockX, -25.87f, 137.1f);
		blockObject.GetComponent<StageBlock>().RefreshStageBlock();
		
		m_previousXblock = blockObject.transform.position.x;
		m_currentBlockX += 100;
	}

	void SpawnInitialBlocks ()
	{
		// The 15 initial blocks cover X from -137 to 1263, leaving the next slot at 1363.
		m_currentBlockX = -137;
		
		for (int i = 0; i < 15; i++) {
			SpawnBlock ();
		}
	}

	public override void Gamescene_Setuplevel (bool hardreset)
	{
		// Colours and level are reset before the early return, so they apply even when setup is
		// otherwise skipped.
		GameScene.instance.CamBkgColorSetByHexCode ("86F5F0FF", "FFFFFF");
		
		m_currentLevel = 1;

		// A soft setup while already IDLE keeps the level that was built.
		if (!hardreset && m_eModeState == MODE_STATE_LEVEL.IDLE)
			return;
		
		m_spotLight.gameObject.SetActive(false);
		m_directionalLight.gameObject.SetActive (true);
		
		m_objectMessage.transform.localPosition = new Vector3 (-9999, 0, 0);

		setBackgroundColor(m_listCameraColors[0]);

		m_scriptCharacter.Reset ();
        
		m_scriptCharacter.transform.position = GameScene.instance.m_objectCharacterRoot.gameObject.transform.position;
		
		// Kinematic keeps gravity off while the floating tween bobs the bird; the first press
		// makes it dynamic.
		m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

		m_scriptCharacter.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
		m_scriptCharacter.GetComponent<Rigidbody2D> ().angularVelocity = 0;

		// Only types 2, 3 and 10 set gravity here; other types keep their current gravity scale.
		switch (GameScene.instance.m_birdType) {
			
			case 2:
				m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 90;
				break;
			case 3:
				m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 95;
				break;
			case 10:
				m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 74;
				break;
		}

		LeanTween.cancel(m_scriptCharacter.gameObject);
		
		//Makes the bird float
		LeanTween
			.moveLocalY (
				m_scriptCharacter.gameObject,
				m_scriptCharacter.gameObject.transform.localPosition.y + 8,
				1f
			).setLoopPingPong ().setEase(LeanTweenType.easeInOutCubic);
		
		// Starts the walk 40 units inside each bound, between 74.27 and 153.17.
		m_currentPoleY = Random.Range (POLE_MIN_HEIGHT + 40, POLE_MAX_HEIGHT - 40);
		
		ZCameraMgr.instance.transform.localEulerAngles = new Vector3 (10, 7, 0);
		
		//Moves the camera with the top down angle
		ZCameraMgr.instance.transform.localPosition = new Vector3 (m_scriptCharacter.gameObject.transform.localPosition.x - 32, 50, m_scriptCharacter.gameObject.transform.localPosition.z - 300);
		
		ZCameraMgr.instance.GetComponent<Camera>().orthographicSize = 190;
		
		Camera.main.orthographic = true;
		
		gameObject.SetActive (true);
		
		// Pools are cleared before any blocks or poles are spawned for the new level.
		ZSingleton<ZObjectMgr>.Instance.ResetAll ();

		m_poleColorRounder = Mathf.FloorToInt(Random.Range(0, 10) * 5f);
		
		SpawnInitialBlocks ();
		SpawnLevel ();
		
		transform.localEulerAngles = Vector3.zero;
		
		m_eState = CHAR_STATE.IDLE;
		m_eModeState = MODE_STATE_LEVEL.IDLE;
		
		GameScene.instance.m_eState = GAME_STATE.IDLE;

		foreach (Parallex p in m_listParallax)
		{
			p.Reset();
		}

		// SpawnLevel has already advanced this counter by five, so resetting it restarts the
		// tuning list for poles spawned by scoring.
		m_currentSpawnTuningCount = 0;
	}

	/// <summary>
	/// The light always takes the new colour. The camera background uses a fixed parsed colour for
	/// the first list entry and the given colour otherwise.
	/// </summary>
	void setBackgroundColor(Color _setColor)
    {
		m_directionalLight.color = _setColor;
		if(_setColor == m_listCameraColors[0])
        {
            Color normalBkg;
            ColorUtility.TryParseHtmlString("#87F8F3FF", out normalBkg);
			Camera.main.backgroundColor = normalBkg;
		}else
        {
			Camera.main.backgroundColor = _setColor;
        }
	}

	public override void Gamescene_Unloadlevel ()
	{
		// Hiding this object stops its Unity callbacks until the next setup activates it again.
		gameObject.SetActive(false);
		Debug.Log("Unload Level");
	}
}
