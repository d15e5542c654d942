/*
 * Runs a side-scrolling flap level: lays out poles and ground blocks ahead of the character, sets
 * its horizontal speed and the camera each update, and reacts to flap, score and death events.
 * Gamescene_Setuplevel resets the character, camera and object pools, spawns 15 blocks and 5
 * poles, and leaves the mode in IDLE. The first button press switches to INGAME and makes the body
 * dynamic. Each score spawns one more pole and moves the light color along its list, and
 * Gamescene_Die shows a random message and sets DIE, which blocks updates and input until the next
 * setup. SpawnPole advances the shared cursors currentX, currentXIndex, m_currentPoleY and the
 * tuning counters, and adds blocks while the new pole lies past the last block.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class FDGamesceneFlappy : FDGamesceneInstance
{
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
    /// Spawn types read in a cycle through m_currentSpawnTuningCount. SpawnPole replaces a value of
    /// 0 with a random 1, 2 or 3, and then turns 1 into 2.
    /// </summary>
    public List<int> m_listSpawnTuning;

    /// <summary>
    /// Used in place of m_listSpawnTuning once currentXIndex is above 15. It takes the same
    /// counter, taken modulo its own count.
    /// </summary>
    public List<int> m_listSpawnTuningHard;
    public List<int> m_listSpawnTuningType;

    /// <summary>
    /// Shared index into both tuning lists. Awake gives it a random start, and SpawnPole increments
    /// it and wraps it at m_listSpawnTuning.Count.
    /// </summary>
    private int m_currentSpawnTuningCount;
    private int m_currentSpawnTuningTypeCount;

    /// <summary>
    /// X of the next pole. SpawnPole adds the spacing before it places the pole, and SpawnLevel
    /// resets it to 100.
    /// </summary>
    private float currentX = 70;
    /// <summary>
    /// Bounds that every pole height is clamped to. SpawnPole compares against them exactly, which
    /// works because clamping assigns these constants.
    /// </summary>
    private float POLE_MIN_HEIGHT = 34.27f;
    private float POLE_MAX_HEIGHT = 193.17f;
    /// <summary>
    /// Height carried from one pole to the next. Each spawn steps it up or down, then clamps it.
    /// </summary>
    private float m_currentPoleY;

    public List<Parallex> m_listParallax;
    public List<Color> m_listCameraColors;

    public Light m_directionalLight;

    private CHAR_STATE m_eState;
    private MODE_STATE_LEVEL m_eModeState;

    public GameObject m_rootSpawnedObjects;

    /// <summary>
    /// Count of poles spawned since SpawnLevel. It selects the pole color, the hard list, the
    /// height steps, the behavior and the gap distance.
    /// </summary>
    int currentXIndex = 0;

    public GameObject m_objectSky;

    private void Awake()
    {
        // Registers pools with ZObjectMgr under each prefab's name: 20 poles, 15 blocks and 15
        // coins. Spawn2D is later called with the same names.
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabPoles.name, 20, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabBlock.name, 15, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabCoin.name, 15, m_rootSpawnedObjects);

        m_currentPoleY = UnityEngine.Random.Range(POLE_MIN_HEIGHT, POLE_MAX_HEIGHT);

        // Starting in DIE keeps Gamescene_Update and Gamescene_ButtonDown inert until
        // Gamescene_Setuplevel sets IDLE.
        m_eModeState = MODE_STATE_LEVEL.DIE;

        // The integer Range excludes its upper bound, so the start lies in 0..Count-1.
        m_currentSpawnTuningCount = UnityEngine.Random.Range(0,m_listSpawnTuning.Count);

        m_currentSpawnTuningTypeCount = 0;
    }

    public override void Gamescene_Update()
    {
        // Together with the IDLE check below, this limits movement to INGAME.
        if (m_eModeState == MODE_STATE_LEVEL.DIE)
        {
            return;
        }

        if (m_eModeState == MODE_STATE_LEVEL.IDLE)
        {
            return;
        }



        // Horizontal speed by bird type, keeping the current vertical speed. Types 0 and 2 get 63,
        // type 3 gets 95, and type 10 gets 95 × 1.2 = 114. Types 1, 4 and any other value leave x
        // velocity to physics.
        switch (GameScene.instance.m_birdType)
        {
            case 0:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(63, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity.y);
                break;
            case 1:
                break;
            case 2:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(63, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity.y);
                break;
            case 3:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(95, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity.y);
                break;
            case 4:
                break;
            case 10:
                float velocityMultiplier = 1.2f;
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(95 * velocityMultiplier, m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().velocity.y);
                break;
        }

        // The camera tracks the character's x with a 5-unit lead. Its y and z stay fixed.
        ZCameraMgr.instance.gameObject.transform.position = new Vector3(m_scriptCharacter.gameObject.transform.position.x - 5f, 36.78f, -254f);
    }

    public override void Gamescene_ButtonDown()
    {
        if (m_eModeState == MODE_STATE_LEVEL.DIE)
        {
            return;
        }

        // The first press while idle starts the run. Setup made the body kinematic, and switching
        // it to Dynamic lets gravity act.
        if (m_eModeState == MODE_STATE_LEVEL.IDLE)
        {
            m_eModeState = MODE_STATE_LEVEL.INGAME;

            m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        // Parallax is restarted on every press, not only the first.
        foreach (var item in m_listParallax)
        {
            item.StartParallax();
        }

        LeanTween.cancel(ZCameraMgr.instance.gameObject);

        // On the first press this already holds, because the IDLE branch has just made the body
        // dynamic, so that press also flaps.
        if (m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
        {
            m_scriptCharacter.Flap(220);
        }
    }

    public override void Gamescene_ButtonUp()
    {


    }

    public override void Gamescene_Die()
    {
        // Guards against repeated death calls, so the message and parallax stop run only once per
        // life.
        if (m_eModeState == MODE_STATE_LEVEL.DIE)
        {
            return;
        }

        // The coin fades after 0.2 s, and Coin_Fadeout runs again when the message finishes
        // rising.
        LeanTween.delayedCall(0.2f, Coin_Fadeout);

        Vector3 messagePosition = m_scriptCharacter.gameObject.transform.position + new Vector3(25, 0, 0);
        // Caps the message height at 124.6 so a death near the top keeps it in view.
        if (messagePosition.y >= 124.6f)
        {
            messagePosition = new Vector3(messagePosition.x, 124.6f, messagePosition.z);
        }

        m_objectMessage.transform.position = messagePosition;

        LeanTween.cancel(m_objectCoin);

        // Forces the message alpha back to 1 while keeping its RGB.
        var messageColor = m_objectMessage.GetComponent<Renderer>().material.color;
        m_objectMessage.GetComponent<Renderer>().material.color = new Color(messageColor.r, messageColor.g, messageColor.b, 1);
        LeanTween.move(m_objectMessage.gameObject, m_objectMessage.transform.position + new Vector3(0, 7, 0), 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(Coin_Fadeout);
        // The roll is 0..99. Values 81–99 give "Ouch", 61–80 "Woops", 41–60 "Oh!", 21–40 "Noo!"
        // and 0–20 "Waaa", so a roll of 70 shows "Woops". The shadow text is set to match.
        int random = UnityEngine.Random.Range(0, 100);
        if (random > 80)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Ouch";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Ouch";
        }
        else if (random > 60)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Woops";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Woops";
        }
        else if (random > 40)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Oh!";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Oh!";

        }
        else if (random > 20)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Noo!";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Noo!";

        }
        else
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Waaa";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Waaa";

        }


        foreach (var item in m_listParallax)
        {
            item.StopParallax();
        }

        m_eModeState = MODE_STATE_LEVEL.DIE;
    }

    /// <summary>
    /// Fades the coin's alpha to 0 over 0.5 s.
    /// </summary>
    void Coin_Fadeout()
    {
        LeanTween.alpha(m_objectCoin.gameObject, 0, 0.5f);
    }

    public override void Gamescene_Score()
    {
        SpawnPole();

        // Light color index is floor(score / 5), clamped to the last color. With 6 colors, a score
        // of 23 gives index 4, which reaches Count - 2, so the spotlight turns on and the
        // directional light turns off.
        int listCameraIndex = Mathf.FloorToInt(GameScene.instance.GetScore() / 5f);

        if(listCameraIndex >= m_listCameraColors.Count -1)
        {
            listCameraIndex = m_listCameraColors.Count - 1;
        }

        if (listCameraIndex >= m_listCameraColors.Count - 2)
        {
            m_spotLight.gameObject.SetActive(true);
            m_directionalLight.gameObject.SetActive(false);
        }

        m_directionalLight.color = m_listCameraColors[listCameraIndex];

    }

    /// <summary>
    /// Shows the bar's full color once coins reach the current shop price, and yellow otherwise.
    /// </summary>
    void ScoreRoutine()
    {
        if(GameScene.instance.GetCurrentCoins() >= GameScene.instance.GetCurrentShopPrice())
        {
            m_imageFullBar.color = m_colorFullBarFull;
        }
        else
        {
            m_imageFullBar.color = m_colorFullBarYellow;
        }
    }

    void SpawnPole(bool isHard = false)
    {

        isHard = false;

        // Places the pole at the old cursor, then cancels its tweens and resets it before
        // configuring it. Its final position is set further down.
        GameObject newPole = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabPoles.name, new Vector2(currentX, m_currentPoleY));
        LeanTween.cancel(newPole);
        newPole.GetComponent<PoleObject>().Reset();


        // Poles 0–9 get color 0, 10–19 get color 1, and 20 onward get color 2.
        int colorIndex = Mathf.FloorToInt(currentXIndex / 10f);
        if(colorIndex >= 2)
        {
            colorIndex = 2;
        }

        newPole.GetComponent<PoleObject>().SetPipeColor(colorIndex);
        m_poleColorRounder++;


        int upDown = 0;
        float xRange = UnityEngine.Random.Range(30f, 90f);
        float yRange = 60;

        int spawnType = m_listSpawnTuning[(m_currentSpawnTuningCount % m_listSpawnTuning.Count)];

        if(currentXIndex > 15)
        {
            spawnType = m_listSpawnTuningHard[(m_currentSpawnTuningCount % m_listSpawnTuningHard.Count)];

        }

        // For a tuned 0: rolls 71–99 pick type 3, and rolls 41–70 pick type 2. Rolls 0–40 pick
        // type 1, which the next check turns into 2.
        int randomInt = UnityEngine.Random.Range(0, 100);
        if (spawnType == 0)
        {
            if(randomInt > 70)
            {
                spawnType = 3;
            }
            else if(randomInt > 40)
            {
                spawnType = 2;
            }
            else
            {
                spawnType = 1;
            }

        }

        if(spawnType == 1)
        {
            spawnType = 2;
        }

        

        newPole.GetComponent<PoleObject>().Spawn(spawnType, currentXIndex);

        // upDown starts at 0, so this is a coin flip: 51–99 goes down and 0–50 goes up. The checks
        // below force the direction away from a bound the height is sitting on.
        if (upDown == 0)
        {
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                upDown = -1;
            }
            else
            {
                upDown = 1;
            }
        }

        if (m_currentPoleY == POLE_MAX_HEIGHT)
        {
            upDown = -1;
        }
        else if (m_currentPoleY == POLE_MIN_HEIGHT)
        {
            upDown = 1;
        }


        int random = UnityEngine.Random.Range(0, 100);
        if (random > 80)
        {
            xRange = UnityEngine.Random.Range(80f, 100f);
        }
        else if (random > 30)
        {
            xRange = UnityEngine.Random.Range(60f, 80f);
        }
        else
        {
            xRange = UnityEngine.Random.Range(27f, 60f);
        }

        // Poles sit 100 apart, so the height steps below work from xRange = 100.
        xRange = 100;



        // Going up, type 2 rises by 50–90, and type 3 rises by 100, 110 or 120 once currentXIndex
        // is above 20 or 30.
        if (upDown == 1)
        {
            if (spawnType == 1)
            {
                yRange = UnityEngine.Random.Range(xRange * 0.3f, xRange * 0.5f);
            }
            else if (spawnType == 2)
            {
                if (xRange <= 50)
                {
                    xRange = 50;
                }

                yRange = UnityEngine.Random.Range(xRange * 0.5f, xRange * 0.9f);
            }
            else if (spawnType == 3)
            {
                if (xRange <= 70)
                {
                    xRange = 70;
                }

                if (currentXIndex > 30)
                {
                    yRange = xRange * 1.2f;
                }
                else if (currentXIndex > 20)
                {
                    yRange = xRange * 1.1f;
                }
                else
                {
                    yRange = xRange * 1.0f;
                }

            }
        }
        else
        {
            // Going down, type 2 falls by 50–70, and type 3 falls by 140, 150 or 160 by the same
            // index tiers. For example, pole 25 of type 3 falling from 180 ends at 30, which is
            // clamped to 34.27.
            if (spawnType == 1)
            {
                yRange = UnityEngine.Random.Range(xRange * 0.2f, xRange * 0.3f);
            }
            else if (spawnType == 2)
            {
                if (xRange <= 50)
                {
                    xRange = 50;
                }

                yRange = UnityEngine.Random.Range(xRange * 0.5f, xRange * 0.7f);
            }
            else if (spawnType == 3)
            {
                if (xRange <= 80)
                {
                    xRange = 80;
                }

                if (currentXIndex > 30)
                {
                    yRange = xRange * 1.6f;
                }
                else if (currentXIndex > 20)
                {
                    yRange = xRange * 1.5f;
                }
                else
                {
                    yRange = xRange * 1.4f;
                }

            }

        }


        if (upDown == 1)
        {
            m_currentPoleY += yRange;
        }
        else
        {
            m_currentPoleY -= yRange;
        }


        if (m_currentPoleY >= POLE_MAX_HEIGHT)
        {
            m_currentPoleY = POLE_MAX_HEIGHT;
        }

        if (m_currentPoleY <= POLE_MIN_HEIGHT)
        {
            m_currentPoleY = POLE_MIN_HEIGHT;
        }

        // The first pole of a level always sits at height 90.
        if (currentXIndex <= 0)
        {
            m_currentPoleY = 90f;
        }
            


        // The cursor advances before the pole is placed, so after SpawnLevel the first pole lands
        // at x = 200.
        currentX += xRange;

        currentXIndex++;

        newPole.transform.localPosition = new Vector2(currentX, m_currentPoleY);

        var spawnTuningType = m_listSpawnTuningType[(m_currentSpawnTuningTypeCount % m_listSpawnTuningType.Count)];


        var randomNumber = UnityEngine.Random.Range(0, 100) % 4;

        // currentXIndex has already been incremented. Poles 1–5 get a fixed gap, 6–10 an animated
        // fixed gap, 11–15 a moving gap and 16–20 a closing gap. After that, the behavior is
        // random.
        var behaviorIndex = Mathf.FloorToInt((currentXIndex - 1) / 5f);

        switch (behaviorIndex)
        {
            case 0:
                newPole.GetComponent<PoleObject>().Behavior_GapFixed();
                break;
            case 1:
                newPole.GetComponent<PoleObject>().Behavior_GapFixedAnim();
                break;
            case 2:
                newPole.GetComponent<PoleObject>().Behavior_GapMoving();
                break;
            case 3:
                newPole.GetComponent<PoleObject>().Behavior_GapClosing();
                break;
            default:
                // A 0..99 roll modulo 4 gives 25 values per residue, so the four behaviors are
                // equally likely.
                int behaviorRandom = (UnityEngine.Random.Range(0, 100) % 4);
                if(behaviorRandom == 0)
                {
                    newPole.GetComponent<PoleObject>().Behavior_GapFixed();
                }
                else if(behaviorRandom == 1)
                {
                    newPole.GetComponent<PoleObject>().Behavior_GapFixedAnim();
                }
                else if (behaviorRandom == 2)
                {
                    newPole.GetComponent<PoleObject>().Behavior_GapMoving();
                }
                else
                {
                    newPole.GetComponent<PoleObject>().Behavior_GapClosing();
                }
                break;
        }

     

        // Spawns up to three ground blocks, each 100 further on, while the pole's world x is still
        // past the last block. This keeps the ground ahead of the poles.
        if (newPole.transform.position.x > m_previousXblock)
        {
            SpawnBlock();

            if (newPole.transform.position.x > m_previousXblock)
            {
                SpawnBlock();

                if (newPole.transform.position.x > m_previousXblock)
                {
                    SpawnBlock();
                }

            }
        }

        // Players whose best score is below 5 get 0.24 on the first 5 poles. Those below 10 get
        // 0.21 up to pole 10. Everyone else gets 0.21, then 0.2 from pole 10 and 0.19 from pole
        // 20. For example, a best of 7 at pole 8 gives 0.21, and a best of 50 at pole 12 gives
        // 0.2.
        float distance;
        var DISTANCE_MULTIPLE = 1f;
        if (currentXIndex <= 5 && GameScene.instance.GetBestScore() < 5)
        {
            distance = 0.24f * DISTANCE_MULTIPLE;
        }
        else if (currentXIndex <= 10 && GameScene.instance.GetBestScore() < 10)
        {
            distance = 0.21f * DISTANCE_MULTIPLE;
        }
        else
        {
            if(currentXIndex >= 20)
            {
                distance = 0.19f * DISTANCE_MULTIPLE;
            }
            else if(currentXIndex >= 10)
            {
                distance = 0.2f * DISTANCE_MULTIPLE;

            }
            else
            {
                distance = 0.21f * DISTANCE_MULTIPLE;

            }
        }

        newPole.GetComponent<PoleObject>().Tuning_SetGapDistance(distance);



        m_currentSpawnTuningTypeCount++;
        if (m_currentSpawnTuningTypeCount >= m_listSpawnTuningType.Count)
        {
            m_currentSpawnTuningTypeCount = 0;
        }

        m_currentSpawnTuningCount++;

        if(m_currentSpawnTuningCount >= m_listSpawnTuning.Count)
        {
            m_currentSpawnTuningCount = 0;
        }
    }

    /// <summary>
    /// Restarts the pole cursor and lays out 5 poles. These count toward currentXIndex, so the
    /// first scored pole continues from index 5.
    /// </summary>
    void SpawnLevel()
    {
        currentX = 100;
        currentXIndex = 0;

        for (int i = 0; i < 5; i++)
        {
            SpawnPole();
        }
    }

    int m_poleColorRounder = 0;

    /// <summary>
    /// World x of the newest block, compared against new poles in SpawnPole.
    /// </summary>
    float m_previousXblock = 0;

    void SpawnBlock()
    {
        // The spawn point is overridden by the local position with fixed y and z. The block is
        // refreshed, and the cursor moves 100 on.
        GameObject block = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabBlock.name, new Vector2(m_currentBlockX, -27));
        block.transform.localPosition = new Vector3(m_currentBlockX, -25.87f, 137.1f);
        block.GetComponent<StageBlock>().RefreshStageBlock();

        m_previousXblock = block.transform.position.x;

        m_currentBlockX += 100;
    }

    float m_currentBlockX;

    void SpawnInitialBlocks()
    {
        // Fifteen blocks from -137 end with the last one at 1263, leaving the cursor at 1363.
        m_currentBlockX = -137;

        for (int i = 0; i < 15; i++)
        {
            SpawnBlock();
        }
    }

    /// <summary>
    /// A soft reset is skipped when the level is already idle, while a hard reset always rebuilds.
    /// The character is made kinematic and stilled before the hover tween starts. The pools are
    /// reset before any block or pole is spawned, and the mode only becomes IDLE at the end.
    /// </summary>
    public override void Gamescene_Setuplevel(bool hardreset)
    {
        if (hardreset == false)
        {
            if (m_eModeState == MODE_STATE_LEVEL.IDLE)
            {
                return;
            }
        }

        m_spotLight.gameObject.SetActive(false);
        m_directionalLight.gameObject.SetActive(true);

        m_objectMessage.transform.localPosition = new Vector3(-9999, 0, 0);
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
        m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        m_scriptCharacter.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        m_scriptCharacter.GetComponent<Rigidbody2D>().angularVelocity = 0;

        // Sets gravity for bird types 2, 3 and 10. Any other type keeps its current gravity.
        switch (GameScene.instance.m_birdType)
        {
            case 2:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 90f;
                break;
            case 3:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 95f;
                break;
            case 10:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 74f;

                break;
        }

        LeanTween.cancel(m_scriptCharacter.gameObject);
        // A ping-pong bob of 8 units over 1 s, eased in and out, while the character waits for the
        // first press.
        LeanTween.moveLocalY(m_scriptCharacter.gameObject, m_scriptCharacter.gameObject.transform.localPosition.y + 8, 1f).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);

        // Starting height lies in 74.27–153.17, which keeps it 40 inside both bounds.
        m_currentPoleY = UnityEngine.Random.Range(POLE_MIN_HEIGHT + 40f, POLE_MAX_HEIGHT - 40f);

        ZCameraMgr.instance.transform.localEulerAngles = new Vector3(7, 10, 0);
        ZCameraMgr.instance.gameObject.GetComponent<Camera>().orthographicSize = 140f;
        // The camera starts 42 units behind the character, further than the 5-unit lead used
        // during play.
        ZCameraMgr.instance.gameObject.transform.position = new Vector3(m_scriptCharacter.gameObject.transform.position.x - 42f, 36.78f, -254f);

        gameObject.SetActive(true);

        ZSingleton<ZObjectMgr>.Instance.ResetAll();

        m_poleColorRounder = Mathf.FloorToInt(UnityEngine.Random.Range(0, 10) * 5);
        SpawnInitialBlocks();

        SpawnLevel();

        transform.localEulerAngles = Vector3.zero;


        m_eState = CHAR_STATE.IDLE;
        m_eModeState = MODE_STATE_LEVEL.IDLE;

        // Puts the shared game state into IDLE together with this level's own mode.
        GameScene.instance.m_eState = GAME_STATE.IDLE;

        foreach (var item in m_listParallax)
        {
            item.Reset();
        }

    }

    public override void Gamescene_Unloadlevel()
    {
        // Unloading only deactivates the level object.
        gameObject.SetActive(false);

        Debug.Log("Unload Level");
    }
}
