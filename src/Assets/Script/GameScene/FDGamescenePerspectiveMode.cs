/*
 * Runs a flap-through-poles mode with a perspective camera that follows the character along X.
 * Awake registers object pools and leaves the mode in DIE. Gamescene_Setuplevel resets the
 * character and camera, spawns 15 gameplay blocks, 15 shop blocks and 5 poles, and sets the mode
 * to IDLE. The first button press switches to INGAME, and Gamescene_Update then drives horizontal
 * speed and the camera. Each score marks the next queued pole, spawns one more ahead and shifts
 * the light colour. currentX, currentXIndex and m_currentPoleY carry the pole layout from one
 * SpawnPole call to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FDGamescenePerspectiveMode : FDGamesceneInstance
{
    /// <summary>
    /// These bounds hold m_currentPoleY; SpawnPole clamps to these exact values, which lets its
    /// equality checks detect the edges.
    /// </summary>
    float POLE_MIN_HEIGHT = 34.27f;
    float POLE_MAX_HEIGHT = 240.15f;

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
    /// Pole tuning values are read in a cycle; m_currentSpawnTuningCount is the read position and
    /// starts at a random offset set in Awake.
    /// </summary>
    public List<int> m_listSpawnTuning;
    public List<int> m_listSpawnTuningHard;
    public List<int> m_listSpawnTuningType;
    int m_currentSpawnTuningCount;
    int m_currentSpawnTuningTypeCount;
    /// <summary>
    /// X where the next pole goes; SpawnPole advances it, and SpawnLevel resets it to 150.
    /// </summary>
    float currentX = 70f;
    /// <summary>
    /// Y of the last placed pole; each SpawnPole steps it up or down from its previous value.
    /// </summary>
    float m_currentPoleY;
    /// <summary>
    /// Entry 0 is the starting colour, and setBackgroundColor swaps in a fixed camera background
    /// for it.
    /// </summary>
    public List<Color> m_listCameraColors;

    public Light m_directionalLight;

    CHAR_STATE m_eState;
    /// <summary>
    /// DIE blocks update and input, IDLE waits for the first press, and INGAME runs the mode.
    /// </summary>
    MODE_STATE_LEVEL m_eModeState;

    private List<GameObject> m_ModeBlocks = new List<GameObject>();
    private List<GameObject> m_shopBlocks = new List<GameObject>();
    /// <summary>
    /// Poles that are spawned but not yet marked as next, in spawn order.
    /// </summary>
    private Queue<PoleObject> m_PipesQueue = new Queue<PoleObject>();

    public GameObject m_rootSpawnedObjects;

    [Header("Exclusive Variables")]
    [SerializeField] private fpsCloudsScript m_CloudsParallax;
    [SerializeField] private GameObject[] m_exclusiveObjects;
    [SerializeField] private GameObject m_extraLightObj;
    /// <summary>
    /// Write-only switch: true shows the exclusive objects and hides the extra light and clouds,
    /// and false does the reverse; either way the clouds stop scrolling until the first press
    /// restarts them.
    /// </summary>
    private bool setExclusiveObjectsActive
    {
        set
        {
            foreach (GameObject ex in m_exclusiveObjects)
            {
                ex.SetActive(value);
            }

            m_extraLightObj.SetActive(!value);
            m_CloudsParallax.gameObject.SetActive(!value);
            m_CloudsParallax.IsMoving = false;
        }
    }
    /// <summary>
    /// Shows one block set and hides the other: true shows gameplay blocks and hides shop blocks.
    /// </summary>
    public bool isGameModeBlocks
    {
        set
        {
            foreach (GameObject shopBlock in m_shopBlocks)
            {
                shopBlock.SetActive(!value);
            }

            foreach (GameObject gameModeBlock in m_ModeBlocks)
            {
                gameModeBlock.SetActive(value);
            }
        }
    }

    Rigidbody2D m_BirdRigidBody2D;
    /// <summary>
    /// Cycles 0, 1, 2 across spawned poles.
    /// </summary>
    int m_currentPipeColorIndex = 0;

    [SerializeField] private GameObject m_BlockPrefabShop;

    /// <summary>
    /// Number of poles spawned since SpawnLevel; the vertical step and gap distance both depend on
    /// it.
    /// </summary>
    int currentXIndex;
    public GameObject m_objectSky;
    
    /// <summary>
    /// Pool keys are prefab names, so every later Spawn2D call must use the same names. The DIE
    /// state makes update and input return early until Gamescene_Setuplevel has run.
    /// </summary>
    private void Awake()
    {
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabPoles.name, 20, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabBlock.name, 15, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_BlockPrefabShop.name, 15, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabCoin.name, 15, m_rootSpawnedObjects);        
        m_currentPoleY = UnityEngine.Random.Range(POLE_MIN_HEIGHT, POLE_MAX_HEIGHT);
        m_eModeState = MODE_STATE_LEVEL.DIE;

        m_currentSpawnTuningCount = UnityEngine.Random.Range(0, m_listSpawnTuning.Count);
        m_currentSpawnTuningTypeCount = 0;

        m_BirdRigidBody2D = m_scriptCharacter.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// SmoothDamp keeps its velocity between frames in this field, so it must stay a field rather
    /// than a local.
    /// </summary>
    Vector3 m_cameraVelocity = Vector3.one;

    /// <summary>
    /// Bird types 0 and 2 move at 78.55 units per second, type 3 at 110.55, and type 10 at 110.55 ×
    /// 1.2 = 132.66. Other types keep their current X velocity. Vertical velocity is left to
    /// physics.
    /// </summary>
    public override void Gamescene_Update()
    {
        if (m_eModeState == MODE_STATE_LEVEL.DIE || m_eModeState == MODE_STATE_LEVEL.IDLE)
        {
            return; 
        }        
                
        float xIncrease = 84.1f - 5.55f;

        if (GameScene.instance.m_birdType == 0)
        {
            m_BirdRigidBody2D.velocity = new Vector2(xIncrease, m_BirdRigidBody2D.velocity.y);
        }
        else if (GameScene.instance.m_birdType == 2)
        {
            m_BirdRigidBody2D.velocity = new Vector2(xIncrease, m_BirdRigidBody2D.velocity.y);
        }
        else if (GameScene.instance.m_birdType == 3)
        {
            m_BirdRigidBody2D.velocity = new Vector2(xIncrease + 32, m_BirdRigidBody2D.velocity.y);
        }
        else if (GameScene.instance.m_birdType == 10)
        {
            float _adjustedIncrease = 1.2f;
            m_BirdRigidBody2D.velocity = new Vector2((xIncrease + 32) * _adjustedIncrease, m_BirdRigidBody2D.velocity.y);            
        }

        // The camera target is 160 units behind the character on X. Its Y is the character's Y
        // plus 25, clamped to the range -5 to 145, so a character at Y 130 gives 155, which clamps
        // to 145.
        Vector3 finalCameraPosition = new Vector3(m_scriptCharacter.transform.position.x - 160f, 0f, 0f);

        finalCameraPosition.y = Mathf.Clamp(m_scriptCharacter.transform.position.y + 25f, -5f, 145f);

        // The smooth time is 2.5 frame lengths, about 0.04 seconds at 60 fps, so the camera trails
        // only slightly.
        Camera.main.transform.position = Vector3.SmoothDamp(Camera.main.transform.position, finalCameraPosition, ref m_cameraVelocity,  Time.deltaTime * 2.5f);
    }

    public override void Gamescene_ButtonDown()
    {
        if (m_eModeState == MODE_STATE_LEVEL.DIE)
        {
            return;
        }

        // The first press starts the run: it makes the body dynamic so gravity applies, and it
        // starts the clouds.
        if (m_eModeState == MODE_STATE_LEVEL.IDLE)
        {
            m_eModeState = MODE_STATE_LEVEL.INGAME;
            m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            m_CloudsParallax.IsMoving = true;
        }        

        // Any tween running on the camera manager's object stops on each press.
        LeanTween.cancel(ZCameraMgr.instance.gameObject);

        // The flap needs a dynamic body; the state check above ensures this from the first press
        // onward.
        if (m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
        {
            m_scriptCharacter.Flap(220f);
		}
    }

    public override void Gamescene_ButtonUp()
    {

    }

    /// <summary>
    /// The DIE check makes repeated death calls do nothing.
    /// </summary>
    public override void Gamescene_Die()
    {
        if (m_eModeState == MODE_STATE_LEVEL.DIE)
        {
            return;
        }

        m_CloudsParallax.IsMoving = false;

        // The coin fade starts after 0.2 seconds and is requested again when the message finishes
        // rising.
        LeanTween.delayedCall(0.2f, Coin_Fadeout);

        Vector3 _finalMessagePos = m_scriptCharacter.gameObject.transform.position + new Vector3(25f, 0f, 0f);
        // The message sits 25 units ahead of the character, with its Y capped at 124.6 so it stays
        // low enough in view.
        if (_finalMessagePos.y >= 124.6f)
        {
            _finalMessagePos = new Vector3(_finalMessagePos.x, 124.6f, _finalMessagePos.z);
        }
        m_objectMessage.transform.position = _finalMessagePos;

        LeanTween.cancel(m_objectCoin);

        Color _tempColor = m_objectMessage.GetComponent<Renderer>().material.color;
        // The message is made fully opaque before it rises 7 units over half a second.
        m_objectMessage.GetComponent<Renderer>().material.color = new Color(_tempColor.r, _tempColor.g, _tempColor.b, 1f);
        LeanTween.move(m_objectMessage.gameObject, m_objectMessage.transform.position + new Vector3(0, 7f, 0f), 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(Coin_Fadeout);


        // Values 81 to 99 pick "Ouch", 61 to 80 "Woops", 41 to 60 "Oh!", 21 to 40 "Noo!", and 0 to
        // 20 "Waaa". The shadow gets the same text.
        int _randomText = UnityEngine.Random.Range(0, 100);

        if (_randomText > 80)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Ouch";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Ouch";
        }
        else if (_randomText > 60)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Woops";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Woops";
        }
        else if (_randomText > 40)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Oh!";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Oh!";
        }
        else if (_randomText > 20)
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Noo!";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Noo!";
        }
        else
        {
            m_objectMessage.GetComponent<TextMesh>().text = "Waaa";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Waaa";
        }

        m_eModeState = MODE_STATE_LEVEL.DIE;
    }

    void Coin_Fadeout()
    {
        LeanTween.alpha(m_objectCoin.gameObject, 0f, 0.5f);
    }

    /// <summary>
    /// The next pole is marked before a new one is spawned. The queue holds 4 after SpawnLevel, and
    /// each score removes one and adds one, so it never runs empty here.
    /// </summary>
    public override void Gamescene_Score()
    {
        DequeueNextPipe();
        SpawnPole();

        // Colour steps every 5 points and is capped at the last entry; a score of 12 gives index
        // 2.
        int _colorIndex = Mathf.FloorToInt(GameScene.instance.GetScore() / 5f);
        if (_colorIndex >= m_listCameraColors.Count - 1)
        {
            _colorIndex = m_listCameraColors.Count - 1;
        }

        setBackgroundColor(m_listCameraColors[_colorIndex]);

        // From score 10 onward, every multiple of 10 shows the next level number; score 20 shows
        // "LEVEL 3".
        if (GameScene.instance.GetScore() > 2)
        {
            if (GameScene.instance.GetScore() % 10 == 0)
            {
                GameScene.instance.ShowMessage("LEVEL " + (Mathf.FloorToInt(GameScene.instance.GetScore() / 10f) + 1), 2);
            }
        }
    }

    /// <summary>
    /// The light takes the colour as given. The camera background uses a fixed parsed colour only
    /// when the colour equals entry 0.
    /// </summary>
    private void setBackgroundColor(Color _setColor)
    {
        m_directionalLight.color = _setColor;

        Color _shopBkg;
        ColorUtility.TryParseHtmlString("#87F8F3FF", out _shopBkg);
        Camera.main.backgroundColor = _setColor == m_listCameraColors[0] ? _shopBkg : _setColor;
    }


    /// <summary>
    /// The bar shows the full colour once coins reach the shop price, and yellow otherwise.
    /// </summary>
    void ScoreRoutine()
    {
        if (GameScene.instance.GetCurrentCoins() >= GameScene.instance.GetCurrentShopPrice())
        {
            m_imageFullBar.color = m_colorFullBarFull;
        }
        else
        {
            m_imageFullBar.color = m_colorFullBarYellow;
        }
    }

    /// <summary>
    /// The pole being set up by the current SpawnPole call.
    /// </summary>
    GameObject spawnObject;
    void SpawnPole(bool isHard = false)
    {
        isHard = false;

        // The spawn position is overwritten further down by the updated currentX and
        // m_currentPoleY. Tweens are cancelled because the pooled object may still carry tweens
        // from earlier use.
        spawnObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabPoles.name, new Vector2(currentX, m_currentPoleY));
        LeanTween.cancel(spawnObject);

        var _script = spawnObject.GetComponent<PoleObject>();
        _script.Reset();
        _script.SetPipeColor(m_currentPipeColorIndex);
        // Mathf.Repeat wraps the colour index, giving 0, 1, 2, 0 and so on.
        m_currentPipeColorIndex = (int)Mathf.Repeat(m_currentPipeColorIndex + 1, 3);
        m_poleColorRounder++;

        int _direction = 0;

        float _randomXPos = UnityEngine.Random.Range(30f, 90f);
        float _randomYPos = 60;
        // The modulo keeps the read inside the list even if the counter runs past its end.
        int chosenTuning = m_listSpawnTuning[m_currentSpawnTuningCount % m_listSpawnTuning.Count];

        spawnObject.GetComponent<PoleObject>().Spawn(chosenTuning, currentXIndex);

        bool _changePosture = false;

        #region 

        // The direction is up (1) or down (-1) at random, except that a pole at a bound is sent
        // back into the range.
        if(_direction == 0)
        {
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                _direction = -1;
            }
            else
            {
                _direction = 1;
            }
        }

        if (m_currentPoleY == POLE_MAX_HEIGHT)
        {
            _direction = -1;
        }
        else if (m_currentPoleY == POLE_MIN_HEIGHT)
        {
            _direction = 1;
        }

        int _randomRange = UnityEngine.Random.Range(0, 100);
        if (_randomRange > 80)
        {
            _randomXPos = UnityEngine.Random.Range(80f, 100f);
        }
        else if (_randomRange > 30)
        {
            _randomXPos = UnityEngine.Random.Range(60f, 80f);
        }
        else
        {
            _randomXPos = UnityEngine.Random.Range(27f, 60f);
        }

        _randomXPos = 200;

        #region 

        // Each tuning value from 0 to 3 sets the step size, and downward steps are larger. Any
        // other tuning value keeps the default step of 60.
        if (_direction == 1)
        {
            switch (chosenTuning)
            {
                case 0:
                    _randomYPos = UnityEngine.Random.Range(0, 30f);
                    break;
                case 1:
                    _randomYPos = UnityEngine.Random.Range(30f, 60f);
                    break;
                case 2:
                    _randomYPos = UnityEngine.Random.Range(70f, 100f);
                    break;
                case 3:
                    _randomYPos = 120f;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (chosenTuning)
            {
                case 0:
                    _randomYPos = UnityEngine.Random.Range(0f, 70f);
                    break;
                case 1:
                    _randomYPos = UnityEngine.Random.Range(70f, 150f);
                    break;
                case 2:
                    _randomYPos = UnityEngine.Random.Range(150f, 170f);
                    break;
                case 3:
                    _randomYPos = 180f;
                    break;
                default:
                    break;
            }
        }

        #endregion

        //Diff Math
        if (currentXIndex > 20)
        {
            _randomYPos = _randomYPos * 1.0f;
        }
        else if (currentXIndex > 10)
        {
            _randomYPos = _randomYPos * 0.8f;
        }
        else
        {
            _randomYPos = _randomYPos * 0.7f;
        }

            spawnObject.GetComponent<PoleObject>().m_debugTuning = chosenTuning;

        // Applying the step: a pole at Y 100 with an upward step of 28 moves to 128, and the
        // result is then clamped to the pole bounds.
        if (_direction == 1)
        {
            m_currentPoleY += _randomYPos;
        }
        else
        {
            m_currentPoleY -= _randomYPos;
        }

        if (m_currentPoleY >= POLE_MAX_HEIGHT)
        {
            m_currentPoleY = POLE_MAX_HEIGHT;
        }
        if (m_currentPoleY <= POLE_MIN_HEIGHT)
        {
            m_currentPoleY = POLE_MIN_HEIGHT;
        }

        // The first pole after SpawnLevel ignores the walk and starts at 90 ± 20.
        if (currentXIndex <= 0)
        {
            m_currentPoleY = 90 + UnityEngine.Random.Range(-20f, 20f);
        }

        currentX += _randomXPos;

        if (_changePosture)
        {
            currentX += 30;
        }

        #endregion

        // The index is raised before the gap distance is picked, so the first pole is treated as
        // index 1.
        currentXIndex += 1;
        // Here the pole gets its final position.
        spawnObject.transform.localPosition = new Vector2(currentX, m_currentPoleY);


        int _randomSpawnTuningType = m_listSpawnTuningType[m_currentSpawnTuningTypeCount % m_listSpawnTuningType.Count];
        int _randomRange2 = UnityEngine.Random.Range(0, 100) % 4;

        int _behaviorIndex = Mathf.FloorToInt((currentXIndex - 1) / 5f);
        _behaviorIndex = 0;

        // Indices 0 to 3 select a fixed behaviour. Any higher index picks one of the four at
        // random.
        switch (_behaviorIndex)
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
                int _randomChance = UnityEngine.Random.Range(0, 100) % 4;
                if (_randomChance == 0)
                {
                    spawnObject.GetComponent<PoleObject>().Behavior_GapFixed();
                }
                else if (_randomChance == 1)
                {
                    spawnObject.GetComponent<PoleObject>().Behavior_GapFixedAnim();
                }
                else if (_randomChance == 2)
                {
                    spawnObject.GetComponent<PoleObject>().Behavior_GapMoving();
                }
                else
                {
                    spawnObject.GetComponent<PoleObject>().Behavior_GapClosing();
                }
                break;
        }



        //Spawn Stage Blocks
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

        // The gap narrows as poles are added: 0.31 up to index 10, then 0.30, 0.29, 0.28, and 0.27
        // above 30.
        float _distance = 0.27f;

        if (currentXIndex > 40)
        {
            _distance = 0.27f;
        }
        else if (currentXIndex > 30)
        {
            _distance = 0.28f;
        }
        else if (currentXIndex > 20)
        {
            _distance = 0.29f;
        }


        else if (currentXIndex > 10)
        {
            _distance = 0.30f;
        }
        else
        {
            _distance = 0.31f;
        }

        spawnObject.GetComponent<PoleObject>().Tuning_SetGapDistance(_distance);



        #region

        // Both tuning counters wrap to 0 at their list lengths.
        m_currentSpawnTuningTypeCount++;
        if (m_currentSpawnTuningTypeCount >= m_listSpawnTuningType.Count)
        {
            m_currentSpawnTuningTypeCount = 0;
        }

        m_currentSpawnTuningCount++;
        if (m_currentSpawnTuningCount >= m_listSpawnTuning.Count)
        {
            m_currentSpawnTuningCount = 0;
        }
        #endregion

        // New poles enter the queue not marked as next; DequeueNextPipe marks them later in spawn
        // order.
        var _finalPipe = spawnObject.GetComponent<PoleObject>();
        _finalPipe.isNextPipe = false;
        m_PipesQueue.Enqueue(_finalPipe);
    }

    /// <summary>
    /// Rebuilds the pole row from X 150 with five poles and marks the first one as next, leaving
    /// four in the queue.
    /// </summary>
    private void SpawnLevel()
    {
        m_PipesQueue.Clear();

        currentX = 150f;
        currentXIndex = 0;

        for (int i = 0; i < 5; i++)
        {
            SpawnPole();
        }

        DequeueNextPipe();
        
    }

    private void DequeueNextPipe()
    {
        // This throws on an empty queue, so it must follow at least one SpawnPole since the last
        // Clear.
        var _thePipe = m_PipesQueue.Dequeue();
        _thePipe.isNextPipe = true;
    }

    /// <summary>
    /// Separate X cursors are kept for gameplay and shop blocks, and each step is 100.
    /// </summary>
    float m_currentBlockX;
    float m_shopBlockX;

    /// <summary>
    /// The block is placed at its cursor with fixed Y and Z. The world X it ends up at becomes the
    /// threshold SpawnPole compares against, for both kinds of block.
    /// </summary>
    private GameObject SpawnBlock(bool _forShop = false)
    {
        var _block = ZSingleton<ZObjectMgr>.Instance.Spawn2D(_forShop ? m_BlockPrefabShop.name : m_prefabBlock.name, new Vector2(m_currentBlockX, -27f));
        _block.transform.localPosition = new Vector3(_forShop ? m_shopBlockX : m_currentBlockX, -25.87f, 137.1f);
        _block.GetComponent<StageBlock>().RefreshStageBlock();
        m_previousXblock = _block.transform.position.x;

        if (!_forShop)
        {
            m_currentBlockX += 100;
        }
        else
        {
            m_shopBlockX += 100;
        }
        
        return _block;
    }

    /// <summary>
    /// Both cursors restart at -137, and each set gets 15 blocks at local X -137, -37, … up to
    /// 1263. The two sets overlap, and isGameModeBlocks shows only one of them.
    /// </summary>
    private void SpawnInitialBlocks()
    {
        m_currentBlockX = -137;
        m_shopBlockX = -137;

        m_shopBlocks.Clear();
        m_ModeBlocks.Clear();
        for (int i = 0; i < 15; i++)
        {

            m_ModeBlocks.Add(SpawnBlock());
        }

        for (int i = 0; i < 15; i++)
        {

            m_shopBlocks.Add(SpawnBlock(true));
        }
    }

    int m_poleColorRounder;

    /// <summary>
    /// A soft reset while already IDLE returns after the background call, so the layout is kept.
    /// Otherwise everything is rebuilt and the mode ends in IDLE.
    /// </summary>
    public override void Gamescene_Setuplevel(bool hardreset)
    {
        GameScene.instance.CamBkgColorSetByHexCode("", "FFFFFF");

        if (!hardreset && m_eModeState == MODE_STATE_LEVEL.IDLE)
        {
            return;
        }

        m_spotLight.gameObject.SetActive(false);
        m_directionalLight.gameObject.SetActive(true);

        m_objectMessage.transform.localPosition = new Vector3(-9999, 0, 0);

        setBackgroundColor(m_listCameraColors[0]);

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

        // Only bird types 2, 3 and 10 change gravity; other types keep their current scale.
        if (GameScene.instance.m_birdType == 2)
        {
            m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 90f;
        }
        else if (GameScene.instance.m_birdType == 3)
        {
            m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 95f;
        }
        else if (GameScene.instance.m_birdType == 10)
        {
            m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 74f;
        }

        LeanTween.cancel(m_scriptCharacter.gameObject);
        // While waiting for input, the character bobs 8 units up and down each second.
        LeanTween.moveLocalY(m_scriptCharacter.gameObject, m_scriptCharacter.gameObject.transform.localPosition.y + 8f, 1f).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);

        // The start is kept 40 units inside the pole bounds, between 74.27 and 200.15.
        m_currentPoleY = UnityEngine.Random.Range(POLE_MIN_HEIGHT + 40, POLE_MAX_HEIGHT - 40);

        var _cam = Camera.main;
        _cam.orthographic = false;
        _cam.orthographicSize = 195;
            // A yaw of 90 degrees points the camera along +X, the run direction, with a 5 degree
            // downward tilt.
            _cam.transform.eulerAngles = new Vector3(5f, 90f, 0f);
        _cam.transform.position = new Vector3(-160f, 25f, 0f);

            gameObject.SetActive(true);
        // ResetAll runs before any blocks or poles are spawned below.
        ZSingleton<ZObjectMgr>.Instance.ResetAll();
        // The start value is a multiple of 5 from 0 to 45, and SpawnPole adds 1 per pole.
        m_poleColorRounder = Mathf.FloorToInt(UnityEngine.Random.Range(0, 10) * 5);
        SpawnInitialBlocks();
        SpawnLevel();
        transform.localEulerAngles = Vector3.zero;
        m_eState = CHAR_STATE.IDLE;
        m_eModeState = MODE_STATE_LEVEL.IDLE;
        GameScene.instance.m_eState = GAME_STATE.IDLE;
        // In play the exclusive objects are hidden and gameplay blocks are shown;
        // Gamescene_Unloadlevel reverses the first of these.
        setExclusiveObjectsActive = false;
        isGameModeBlocks = true;
    }

    public override void Gamescene_Unloadlevel()
    {
        setExclusiveObjectsActive = true;

        gameObject.SetActive(false);

        Debug.Log("Unload Level");
    }

    /// <summary>
    /// World X of the most recent block, from either set.
    /// </summary>
    private float m_previousXblock;

}
