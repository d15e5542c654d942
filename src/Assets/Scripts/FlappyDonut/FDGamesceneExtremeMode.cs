/*
 * Runs the extreme level of the game: it sets up the level, drives the bird and camera each frame,
 * and builds the course ahead from pooled poles and ground blocks. Gamescene_Setuplevel resets the
 * scene, lays out 15 blocks and 5 poles, and leaves the bird hovering in IDLE. The first button
 * press switches the mode to INGAME and lets the bird fall and flap. Each scored point calls
 * SpawnPole to add one pole further right. The placement state in currentX, currentXIndex and
 * m_currentPoleY carries over from call to call, and SpawnPole adds blocks so the ground keeps
 * pace. Gamescene_Die stops parallax and holds the mode in DIE until the next setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FDGamesceneExtremeMode : FDGamesceneInstance
{
    /// <summary>
    /// Vertical bounds for pole placement; SpawnPole clamps to exactly these values, so its
    /// equality checks against them detect a pole sitting on a bound.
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
    /// Read cyclically by SpawnPole; each entry 0 to 3 picks a push range for the next pole's
    /// height change, and the list must be non-empty because its count is used as a divisor.
    /// </summary>
    public List<int> m_listSpawnTuning;
    public List<int> m_listSpawnTuningHard;
    /// <summary>
    /// Cycled alongside m_listSpawnTuning in SpawnPole; it must also be non-empty since its count
    /// is used as a divisor.
    /// </summary>
    public List<int> m_listSpawnTuningType;
    int m_currentSpawnTuningCount;
    int m_currentSpawnTuningTypeCount;
    private float m_currentPoleY;
    public List<Parallex> m_listParallax;
    public List<Color> m_listCameraColors;
    public Light m_directionalLight;

    CHAR_STATE m_eState;
    MODE_STATE_LEVEL m_eModeState;

    public GameObject m_rootSpawnedObjects;

    // Customized Extreme Mode Variables
    [Header("Exclusive Variables")]
    [SerializeField]
    private Transform m_VolcanoTransform;
    [SerializeField]
    private float m_VolcanoParallaxSpeed;
    /// <summary>
    /// x is the local x at which the volcano wraps; y is used as the x it is moved back to.
    /// </summary>
    [SerializeField]
    private Vector2 m_VolcanoOffPos;

    private Rigidbody2D m_BirdRigidBody2D;

    /// <summary>
    /// Camera follow point while playing: 29.25 units right of the bird, at a fixed height and
    /// depth.
    /// </summary>
    Vector3 camToBirdPos => new Vector3(m_scriptCharacter.transform.position.x + 29.25f, 10.32f, -254.0f);
    private int currentXIndex;
    /// <summary>
    /// Running x of the next pole; SpawnLevel resets it to 150 and each SpawnPole adds 140.
    /// </summary>
    float currentX = 70f;

    public GameObject m_objectSky;

    void Awake()
    {
        // Pre-fills pools that later spawns draw from by prefab name: 20 poles, 15 blocks and 15
        // coins.
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabPoles.name, 20, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabBlock.name, 15, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabCoin.name, 15, m_rootSpawnedObjects);

        m_currentPoleY = Random.Range(POLE_MIN_HEIGHT, POLE_MAX_HEIGHT);

        // Starting in DIE makes updates and input do nothing until Gamescene_Setuplevel puts the
        // mode in IDLE.
        m_eModeState = MODE_STATE_LEVEL.DIE;
        // Random start offset into the tuning cycle; integer Random.Range excludes its upper
        // bound, so this is a valid index for a non-empty list.
        m_currentSpawnTuningCount = Random.Range(0, m_listSpawnTuning.Count);
        m_currentSpawnTuningTypeCount = 0;

        // Exclusive for Extremme Mode
        m_BirdRigidBody2D = m_scriptCharacter.GetComponent<Rigidbody2D>();
        m_VolcanoTransform.gameObject.SetActive(false);
    }

    public override void Gamescene_Update()
    {
        // Nothing scrolls or moves before the first press or after death.
        if (m_eModeState == MODE_STATE_LEVEL.DIE || m_eModeState == MODE_STATE_LEVEL.IDLE)
            return;

        // Volcano Parallax Exclusive Management
        {
            m_VolcanoTransform.Translate(Vector3.left * Time.deltaTime * m_VolcanoParallaxSpeed, Space.World);
            // Wraps the volcano once it has scrolled past the off position, placing it at the x
            // stored in m_VolcanoOffPos.y with fixed height and depth.
            if (m_VolcanoTransform.localPosition.x < m_VolcanoOffPos.x)
                m_VolcanoTransform.localPosition = new Vector3(m_VolcanoOffPos.y, 50.4f, 544.9f);
        }

        // Forces a constant horizontal speed by bird type while keeping the physics-driven
        // vertical speed: types 0 and 2 move at 75.5, type 3 at 107.5, type 10 at 107.5 × 1.2 =
        // 129, and any other type keeps whatever x velocity it already has.
        float speedOnEntity = 75.5f;
        switch (GameScene.instance.m_birdType)
        {
            case 0:
                // Aegis
                m_BirdRigidBody2D.velocity = new Vector2(speedOnEntity, m_BirdRigidBody2D.velocity.y);
            break;
            case 2:
                // Fire
                m_BirdRigidBody2D.velocity = new Vector2(speedOnEntity , m_BirdRigidBody2D.velocity.y);
            break;
            case 3:
                // Wind
                m_BirdRigidBody2D.velocity = new Vector2(speedOnEntity + 32.0f, m_BirdRigidBody2D.velocity.y);
            break;
            case 10:
                // Narwhal
                const float narwhalSpeedMultiplier = 1.2f;
                m_BirdRigidBody2D.velocity = new Vector2((speedOnEntity + 32.0f) * narwhalSpeedMultiplier, m_BirdRigidBody2D.velocity.y);
            break;
            default:
                // Donut
            break;
        }
            
        // Set every frame after the velocity so the camera tracks the bird.
        ZCameraMgr.instance.gameObject.transform.position = camToBirdPos;
    }

    public override void Gamescene_ButtonDown()
    {
        // Presses after death are ignored until the level is set up again.
        if (m_eModeState == MODE_STATE_LEVEL.DIE)
            return;

        // The first press starts play: the body turns dynamic so gravity acts, and the check below
        // then lets the same press flap.
        if (m_eModeState == MODE_STATE_LEVEL.IDLE)
        {
            m_eModeState = MODE_STATE_LEVEL.INGAME;
            m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        // StartParallax runs on every press, not only the first.
        foreach (Parallex p in m_listParallax)
            p.StartParallax();

        // Cancels any running tween on the camera, which Gamescene_Update otherwise positions
        // directly each frame.
        LeanTween.cancel(ZCameraMgr.instance.gameObject);

        if (m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
            m_scriptCharacter.Flap();
    }

    public override void Gamescene_ButtonUp()
    {
    }

    public override void Gamescene_Die()
    {
        // Guards against handling one death twice; the state is set to DIE at the end.
        if (m_eModeState == MODE_STATE_LEVEL.DIE)
            return;

        LeanTween.delayedCall(0.2f, Coin_Fadeout);

        // The message appears 25 units right of the bird, capped at a height of 124.6; a bird at y
        // 150 puts it at 124.6.
        Vector3 posObjectMessage = m_scriptCharacter.gameObject.transform.position + new Vector3(25.0f, 0.0f, 0.0f);
        if (posObjectMessage.y >= 124.6f)
            posObjectMessage = new Vector3(posObjectMessage.x, 124.6f, posObjectMessage.z);
        {
            m_objectMessage.transform.position = posObjectMessage;
            LeanTween.cancel(m_objectCoin);
            // Restores full opacity on the message before it rises 7 units over 0.5 s;
            // Coin_Fadeout runs both from the 0.2 s delayed call above and when this move
            // finishes.
            Color oldColor = m_objectMessage.GetComponent<Renderer>().material.color;
            m_objectMessage.GetComponent<Renderer>().material.color = new Color(oldColor.r, oldColor.g, oldColor.b, 1.0f);
            LeanTween.move(m_objectMessage.gameObject, m_objectMessage.transform.position + new Vector3(0.0f, 7.0f, 0.0f), 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(Coin_Fadeout);
            // r is 0 to 99: 81–99 gives Ouch, 61–80 Woops, 41–60 Oh!, 21–40 Noo!, and 0–20 Waaa,
            // with the shadow text set to match.
            int r = Random.Range(0, 100);
            if (r > 80)
            {
                m_objectMessage.GetComponent<TextMesh>().text = "Ouch";
                m_objectMessageShadow.GetComponent<TextMesh>().text = "Ouch";
            }
            else if (r > 60)
            {
                m_objectMessage.GetComponent<TextMesh>().text = "Woops";
                m_objectMessageShadow.GetComponent<TextMesh>().text = "Woops";
            }
            else if (r > 40)
            {
                m_objectMessage.GetComponent<TextMesh>().text = "Oh!";
                m_objectMessageShadow.GetComponent<TextMesh>().text = "Oh!";
            }
            else if (r > 20)
            {
                m_objectMessage.GetComponent<TextMesh>().text = "Noo!";
                m_objectMessageShadow.GetComponent<TextMesh>().text = "Noo!";
            }
            else
            {
                m_objectMessage.GetComponent<TextMesh>().text = "Waaa";
                m_objectMessageShadow.GetComponent<TextMesh>().text = "Waaa";
            }
        }

        foreach (Parallex p in m_listParallax)
            p.StopParallax();

        m_eModeState = MODE_STATE_LEVEL.DIE;
    }

    void Coin_Fadeout()
    {
        LeanTween.alpha(m_objectCoin.gameObject, 0.0f, 0.5f);
    }

    public override void Gamescene_Score()
    {
        SpawnPole(false);

        // One light color per 5 points, held at the last entry: with 4 colors, score 12 gives
        // index 2 and score 23 gives 4, clamped to 3.
        int colorIndex = Mathf.FloorToInt(GameScene.instance.GetScore() / 5.0f);
        if (colorIndex >= m_listCameraColors.Count - 1)
            colorIndex = m_listCameraColors.Count - 1;

        m_directionalLight.color = m_listCameraColors[colorIndex];

        // Every 10th point from 10 up shows the next level number, so score 20 shows LEVEL 3, and
        // plays the success effect on the pole SpawnPole just created.
        if (GameScene.instance.GetScore() > 2
            && GameScene.instance.GetScore() % 10 == 0)
        {
            GameScene.instance.ShowMessage("LEVEL " + (Mathf.FloorToInt(GameScene.instance.GetScore() / 10.0f) + 1), 2);
            spawnObject.GetComponent<PoleObject>().EmitSuccess();
        }
    }

    private void ScoreRoutine()
    {
        // Full color once coins reach the shop price, otherwise yellow; Gamescene_Setuplevel runs
        // the same test.
        if (GameScene.instance.GetCurrentCoins() >= GameScene.instance.GetCurrentShopPrice())
        {
            m_imageFullBar.color = m_colorFullBarFull;
            return;
        }
        m_imageFullBar.color = m_colorFullBarYellow;
    }

    /// <summary>
    /// Raised by each SpawnPole and seeded at setup to a multiple of 5 from 0 to 45.
    /// </summary>
    int m_poleColorRounder;
    /// <summary>
    /// Takes one pole from the pool and moves it to the next slot to the right at a height derived
    /// from the previous one. The pole is spawned at the current x and height, then moved to x +
    /// 140 and the new height, so a level's first pole spawns at 150 and ends at 290. It also tops
    /// up ground blocks and advances both tuning cycles, so each call changes the state the next
    /// call reads.
    /// </summary>
    void SpawnPole(bool isHard = false)
    {
        isHard = false;

        spawnObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabPoles.name, new Vector2(currentX, m_currentPoleY));
        LeanTween.cancel(spawnObject);
        spawnObject.GetComponent<PoleObject>().Reset();
        spawnObject.GetComponent<PoleObject>().SetPipeColor(1);
        m_poleColorRounder++;

        int dynamicY = 0;
        float fGap = Random.Range(30.0f, 90.0f);

        float fPush = 60.0f;

        // This pole's tuning value is both passed to the pole and used to select the push range
        // below.
        int currentTuning = m_listSpawnTuning[m_currentSpawnTuningCount % m_listSpawnTuning.Count];

        spawnObject.GetComponent<PoleObject>().Spawn(currentTuning, currentXIndex);

        bool pushFurther = false;

        if (dynamicY == 0)
        {
            // dynamicY is still 0 at this point, so the direction is random: rolls 51–99 go down,
            // 0–50 go up.
            if (Random.Range(0, 100) > 50)
                dynamicY = -1;
            else
                dynamicY = +1;
        }

        // check if reached high ground
        if (m_currentPoleY == POLE_MAX_HEIGHT)
        {
            // At a bound the direction is forced back toward the middle; exact equality holds
            // because the clamps below assign the bound itself.
            dynamicY = -1;
        }
        else if (m_currentPoleY == POLE_MIN_HEIGHT)
        {
            dynamicY = +1;
        }
        fGap = 140.0f;
        if (dynamicY == +1)
        {
            // Upward pushes are smaller than downward ones for the same tuning; a tuning outside
            // 0–3 keeps the default push of 60.
            switch (currentTuning)
            {
                case 0:
                    fPush = Random.Range(0.0f, 30.0f);
                    break;
                case 1:
                    fPush = Random.Range(30.0f, 60.0f);
                    break;
                case 2:
                    fPush = Random.Range(70.0f, 100.0f);
                    break;
                case 3:
                    fPush = 120.0f;
                    break;
            }
        }
        else
        {
            switch (currentTuning)
            {
                case 0:
                    fPush = Random.Range(0.0f, 70.0f);
                    break;
                case 1:
                    fPush = Random.Range(70.0f, 150.0f);
                    break;
                case 2:
                    fPush = Random.Range(150.0f, 170.0f);
                    break;
                case 3:
                    fPush = 180.0f;
                    break;
            }
        }

        // Early poles move less: index 0–10 scales by 0.7, 11–20 by 0.8, above 20 by 1, so tuning
        // 1 going up with a push of 45 at index 5 gives 31.5.
        if (currentXIndex > 20)
            fPush *= 1.0f;
        else if (currentXIndex > 10)
            fPush *= 0.8f;
        else
            fPush *= 0.7f;

        spawnObject.GetComponent<PoleObject>().m_debugTuning = currentTuning;

        if (dynamicY == +1)
        {
            m_currentPoleY = m_currentPoleY + fPush;
        }
        else
        {
            m_currentPoleY = m_currentPoleY - fPush;
        }

        // Clamps to the bounds; 180 + 31.5 becomes 193.17, which then forces the next pole
        // downward.
        if (m_currentPoleY >= POLE_MAX_HEIGHT)
            m_currentPoleY = POLE_MAX_HEIGHT;

        if (m_currentPoleY <= POLE_MIN_HEIGHT)
            m_currentPoleY = POLE_MIN_HEIGHT;

        // The first pole of a level ignores the computed height and lands between 70 and 110.
        if (currentXIndex <= 0)
            m_currentPoleY = 90 + Random.Range(-20.0f, 20.0f);

        currentX += fGap;
        if (pushFurther)
            currentX += 30.0f;

        currentXIndex++;
        // Moves the pole to the advanced slot; currentXIndex was raised just before, so from here
        // on the first pole counts as index 1.
        spawnObject.transform.localPosition = new Vector2(currentX, m_currentPoleY);

        int tuningType = m_listSpawnTuningType[m_currentSpawnTuningTypeCount % m_listSpawnTuningType.Count];
        int diceRoll = Random.Range(0, 100) % 4;

        spawnObject.GetComponent<PoleObject>().Behavior_GapFixed();
        // Adds up to three 100-unit blocks while the pole's x is past the last block's x, so the
        // ground keeps up with the 140-unit pole spacing.
        if (spawnObject.transform.position.x > m_previousXblock)
        {
            SpawnBlock();
            if (spawnObject.transform.position.x > m_previousXblock)
            {
                SpawnBlock();

                if (spawnObject.transform.position.x > m_previousXblock)
                {
                    SpawnBlock();
                }
            }
        }
        float gapDistance;
        // Gap distance shrinks as the index grows: 0.24 up to 10, 0.22 up to 20, 0.2 up to 30,
        // then 0.18.
        if (currentXIndex > 30)
            gapDistance = 0.18f;
        else if (currentXIndex > 20)
            gapDistance = 0.2f;
        else if (currentXIndex > 10)
            gapDistance = 0.22f;
        else
            gapDistance = 0.24f;

        spawnObject.GetComponent<PoleObject>().Tuning_SetGapDistance(gapDistance);

        // Both counters wrap to 0, so the modulo reads above always stay in range.
        m_currentSpawnTuningTypeCount++;
        if (m_currentSpawnTuningTypeCount >= m_listSpawnTuningType.Count)
            m_currentSpawnTuningTypeCount = 0;

        m_currentSpawnTuningCount++;
        if (m_currentSpawnTuningCount >= m_listSpawnTuning.Count)
            m_currentSpawnTuningCount = 0;
    }

    /// <summary>
    /// The pole spawned last; Gamescene_Score reads it right after SpawnPole to play the success
    /// effect.
    /// </summary>
    GameObject spawnObject;

    void SpawnLevel()
    {
        // Restarts the x cursor and index so the five opening poles sit at 290, 430, 570, 710 and
        // 850.
        currentX = 150.0f;
        currentXIndex = 0;

        for (int a = 0; a < 5; a++)
        {
            SpawnPole(false);
        }
    }

    /// <summary>
    /// World x of the last block placed, compared against pole x in SpawnPole, and the local x for
    /// the next block.
    /// </summary>
    float m_previousXblock;
    float m_currentBlockX;
    void SpawnBlock()
    {
        // The spawn position is replaced at once by a local position with fixed height and depth.
        GameObject objectBlock = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabBlock.name, new Vector2(m_currentBlockX, -27.0f));
        objectBlock.transform.localPosition = new Vector3(m_currentBlockX, -25.87f, 137.1f);
        objectBlock.GetComponent<StageBlock>().RefreshStageBlock();
        m_previousXblock = objectBlock.transform.position.x;
        m_currentBlockX += 100.0f;
    }

    void SpawnInitialBlocks()
    {
        // Lays 15 blocks 100 apart from -137 to 1263, leaving the next block at 1363.
        m_currentBlockX = -137.0f;

        for (int a = 0; a < 15; a++)
        {
            SpawnBlock();
        }
    }

    public override void Gamescene_Setuplevel(bool hardreset)
    {
        // Background colors are applied on every call, even when the early return below skips the
        // rest.
        GameScene.instance.CamBkgColorSetByHexCode("AA3FAB05", "F275DAFF");

        // A soft reset while already idle keeps the current layout.
        if (!hardreset && m_eModeState == MODE_STATE_LEVEL.IDLE)
            return;

        m_VolcanoTransform.gameObject.SetActive(true);
        m_spotLight.gameObject.SetActive(false);
        m_directionalLight.gameObject.SetActive(true);

        // Parks the death message far off screen until the next death.
        m_objectMessage.transform.localPosition = new Vector3(-9999.0f, 0.0f, 0.0f);

        m_directionalLight.color = m_listCameraColors[0];

        if (GameScene.instance.GetCurrentCoins() >= GameScene.instance.GetCurrentShopPrice())
        {
            m_imageFullBar.color = m_colorFullBarFull;
        }
        else
        {
            m_imageFullBar.color = m_colorFullBarYellow;
        }

        m_scriptCharacter.Reset();

        m_scriptCharacter.gameObject.transform.position = GameScene.instance.m_objectCharacterRoot.gameObject.transform.position;
        // Kinematic with zero velocity holds the bird still until the first press switches it to
        // dynamic.
        m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        m_scriptCharacter.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        m_scriptCharacter.GetComponent<Rigidbody2D>().angularVelocity = 0f;

        // Only these bird types get a gravity scale here; any other type keeps its current one.
        switch (GameScene.instance.m_birdType)
        {
            case 2:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 90.0f;
            break;
            case 3:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 95.0f;
            break;
            case 10:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 74.0f;
            break;
        }

        // idle movements
        LeanTween.cancel(m_scriptCharacter.gameObject);
        // Bobs the bird 8 units up and down on a one-second ping-pong loop while it waits.
        LeanTween.moveLocalY(m_scriptCharacter.gameObject, m_scriptCharacter.gameObject.transform.localPosition.y + 8.0f, 1.0f)
            .setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);

        // Starting height stays 40 units inside each bound.
        m_currentPoleY = Random.Range(POLE_MIN_HEIGHT + 40.0f, POLE_MAX_HEIGHT - 40.0f);

        ZCameraMgr.instance.transform.localEulerAngles = new Vector3(0.0f, 3.0f, 0.0f);
        Camera.main.orthographic = true;
        ZCameraMgr.instance.gameObject.GetComponent<Camera>().orthographicSize = 185.0f;
        // While idle the camera sits 8.2 units left of the bird; once play starts,
        // Gamescene_Update moves it to 29.25 units right.
        ZCameraMgr.instance.gameObject.transform.position = new Vector3(m_scriptCharacter.transform.position.x - 8.2f, 10.32f, -254.0f);

        gameObject.SetActive(true);
        ZSingleton<ZObjectMgr>.Instance.ResetAll();
        m_poleColorRounder = Mathf.FloorToInt(Random.Range(0, 10) * 5.0f);
        // Blocks are laid before poles because SpawnPole compares each pole against the last
        // block's x.
        SpawnInitialBlocks();

        SpawnLevel();

        transform.localEulerAngles = Vector3.zero;
        m_eState = CHAR_STATE.IDLE;
        // IDLE is what lets the next button press start play.
        m_eModeState = MODE_STATE_LEVEL.IDLE;
        GameScene.instance.m_eState = GAME_STATE.IDLE;

        foreach (Parallex p in m_listParallax)
            p.Reset();
    }

    public override void Gamescene_Unloadlevel()
    {
        // Exclusive Extreme Mode
        m_VolcanoTransform.gameObject.SetActive(false);
        // Exclusive Extreme Mode
        
        gameObject.SetActive(false);
        Debug.Log("Unload Level");
    }
}
