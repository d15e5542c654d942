/*
 * Runs one level of a side-scrolling game: the bird flies through a set number of poles and then
 * lands on a tree. Gamescene_Setuplevel resets the bird, camera and object pools, then SpawnLevel
 * lays out ground blocks and the first few poles. Each Gamescene_Score call counts one pole off
 * and spawns the next pole or, once every pole is placed, the tree. Gamescene_Update pushes the
 * bird forward, moves the camera and starts LevelModeFinished when the tree comes close; its
 * coroutine celebrates and then asks GameScene to set up the next level. The x cursors and tuning
 * counters are shared by every spawn, so spawns build the course strictly left to right.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FDGamesceneLevelMode : FDGamesceneInstance {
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
    /// Entries are read as pole values; SpawnPole only picks height steps for the values 0 to 3,
    /// and any other value keeps the default step of 60.
    /// </summary>
    public List<int> m_listSpawnTuning;
    public List<int> m_listSpawnTuningHard;
    public List<int> m_listSpawnTuningType;
    /// <summary>
    /// Read index into m_listSpawnTuning. It wraps to 0 after the last entry, and Awake gives it a
    /// random start so that levels begin at different points in the list.
    /// </summary>
    int m_currentSpawnTuningCount;
    int m_currentSpawnTuningTypeCount;

    List<GameObject> m_currentPoles = new List<GameObject>();

    /// <summary>
    /// X cursor for the next pole. SpawnLevel resets it to 125, and each pole moves it forward by
    /// 140, or by 170 when the pole is wavy.
    /// </summary>
    float currentX = 70f;
    /// <summary>
    /// Height of the next pole. It moves up or down by one step per pole and is clamped to the
    /// range POLE_MIN_HEIGHT to POLE_MAX_HEIGHT.
    /// </summary>
    float m_currentPoleY;

    float POLE_MIN_HEIGHT = 34.27f;
    float POLE_MAX_HEIGHT = 193.17f;
    public List<Parallex> m_listParallax;
    public List<Color> m_listCameraColors;
    public Light m_directionalLight;

    CHAR_STATE m_eState;
    MODE_STATE_LEVEL m_eModeState;
    public GameObject m_rootSpawnedObjects;

    [Header("Exclusive Variables")]
    [SerializeField] GameObject m_FireworkObject;
    public int PipesLeft
    {
        get { return m_PipesLeft; }
    }
    /// <summary>
    /// Poles the player still has to pass in this level. It counts down on each score, and Update
    /// stops pushing the bird forward once it reaches 0.
    /// </summary>
    int m_PipesLeft;
    /// <summary>
    /// Total number of poles in this level. It equals the best score plus one, so clearing level n
    /// makes the next level n + 1.
    /// </summary>
    int m_CurrentLevel;

    [SerializeField]
    GameObject m_referenceBirdTree;
    [SerializeField]
    AudioClip m_LevelManipSound;
    [SerializeField]
    AudioClip m_BirdToTreeSound;
    Transform m_BirdTreeToLand;
    Vector3 m_BirdLandPos;
    Rigidbody2D m_BirdRigidBody2D;
    /// <summary>
    /// Set once the bird starts its landing on the tree. It switches the camera to smooth follow
    /// and stops LevelModeFinished from running a second time.
    /// </summary>
    bool m_isComplete = false;

    [SerializeField]
    float[] m_cameraViewTuning;
    int currentXIndex = 0;

    public GameObject m_objectSky;

    void Awake() {

        // The bird's body is cached once here; the bird type also decides which gravity
        // Gamescene_Setuplevel applies to it.
        m_BirdRigidBody2D = m_scriptCharacter.GetComponent<Rigidbody2D>();

        // Spawn Pools
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabPoles.name, 20, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabBlock.name, 15, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabCoin.name, 15, m_rootSpawnedObjects);
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_FireworkObject.name, 10, m_rootSpawnedObjects);
        m_currentPoleY = Random.Range(POLE_MIN_HEIGHT, POLE_MAX_HEIGHT);
        // Starts in DIE so that input and Update movement stay off until Gamescene_Setuplevel
        // switches the mode to IDLE.
        m_eModeState = MODE_STATE_LEVEL.DIE;


        m_currentSpawnTuningCount = Random.Range(0, m_listSpawnTuning.Count);
        m_currentSpawnTuningTypeCount = 0;


        // A single tree instance is reused for every level; it is hidden in SpawnLevel and shown
        // again by CreatePipeOrTree.
        GameObject _newTree = Instantiate(m_referenceBirdTree, m_rootSpawnedObjects.transform);
        m_BirdTreeToLand = _newTree.transform;
    }



    bool m_blocksForTreeCreated = false;
    Vector3 m_cameraVelocity = Vector3.zero;
    public override void Gamescene_Update() {

        // IDLE and DIE do nothing, so only the other states (INGAME after the first tap) move the
        // bird and the camera.
        switch (m_eModeState) {
            case MODE_STATE_LEVEL.IDLE:
                break;
            default:
                float fSpeedValue = 90f;

                // Horizontal speed is set again every frame while poles remain, which overrides
                // any x velocity from the physics. With 0 left, the bird keeps its last velocity
                // until the landing sequence makes it kinematic.
                if (m_PipesLeft > 0) {
                    switch (GameScene.instance.m_birdType) {
                        case 0:
                            m_BirdRigidBody2D.velocity = new Vector2(fSpeedValue, m_BirdRigidBody2D.velocity.y);
                            break;

                        case 1:
                            break;

                        case 2:
                            m_BirdRigidBody2D.velocity = new Vector2(fSpeedValue, m_BirdRigidBody2D.velocity.y);
                            break;

                        case 3:
                            m_BirdRigidBody2D.velocity = new Vector2(fSpeedValue + 32f, m_BirdRigidBody2D.velocity.y);
                            break;

                        // Example: 90 + 32 * 1.2 = 128.4 units per second, faster than the 122 of
                        // type 3. Type 1 gets no speed at all here.
                        case 10:
                            float _brickspeedMod = 1.2f;
                            m_BirdRigidBody2D.velocity = new Vector2((fSpeedValue + (32f * _brickspeedMod)), m_BirdRigidBody2D.velocity.y);
                            break;
                    }
                }


                Vector3 desiredplace = Vector3.zero;

                // While playing, the camera locks to the bird with no smoothing. After completion
                // it eases toward a target further behind, x - 39.75, so that the tree and
                // fireworks stay in view.
                if (m_isComplete == false) {
                    desiredplace = new Vector3(m_BirdRigidBody2D.transform.position.x - 5f, 36.78f, -254f);
                } else {
                    desiredplace = Vector3.SmoothDamp(
                            Camera.main.transform.position,
                                new Vector3(m_BirdRigidBody2D.transform.position.x - 39.75f, 36.78f, -254f),
                                    ref m_cameraVelocity,
                                    Time.deltaTime * 4f);
                }

                Camera.main.transform.position = desiredplace;


                if (m_PipesLeft < 1 && !m_isComplete) {
                    // Finish trigger: the landing starts as soon as the tree is less than 150
                    // units ahead of the bird, which is measured in local x.
                    if (m_BirdTreeToLand.localPosition.x < m_BirdRigidBody2D.transform.localPosition.x + 150f) {
                        LevelModeFinished();
                    }
                }
                break;
            case MODE_STATE_LEVEL.DIE:
                break;
        }



    }

    public override void Gamescene_ButtonDown() {
        if (m_eModeState == MODE_STATE_LEVEL.DIE) {
            return;
        }

        // The first tap of a level makes the bird dynamic, so gravity only starts acting from this
        // tap. Later taps only restart the parallax and flap.
        if (m_eModeState == MODE_STATE_LEVEL.IDLE) {
            m_eModeState = MODE_STATE_LEVEL.INGAME;
            m_BirdRigidBody2D.bodyType = RigidbodyType2D.Dynamic;
            GameScene.instance.setScoreText(m_PipesLeft);
        }
        foreach (Parallex _pc in m_listParallax)
            _pc.StartParallax();
        // Cancels any running tween on the camera object before the flap.
        LeanTween.cancel(ZCameraMgr.instance.gameObject);
        // The Dynamic check keeps a tap from flapping the bird while the finish sequence holds it
        // kinematic.
        if (m_BirdRigidBody2D.bodyType == RigidbodyType2D.Dynamic) {
            m_scriptCharacter.Flap(210);
        }
    }

    public override void Gamescene_ButtonUp() {
    }

    public override void Gamescene_Die() {
        // Guard against dying twice, which would replay the popup text and stop the parallax
        // again.
        if (m_eModeState == MODE_STATE_LEVEL.DIE) {
            return;
        }
        LeanTween.delayedCall(0.2f, Coin_Fadeout);

        Vector3 _temppos = m_scriptCharacter.gameObject.transform.position + new Vector3(25, 0, 0);

        // Caps the popup height at 124.6, so a death near the top still leaves the message on
        // screen.
        if (_temppos.y >= 124.6f) {
            _temppos = new Vector3(_temppos.x, 124.6f, _temppos.z);
        }

        m_objectMessage.transform.position = _temppos;


        LeanTween.cancel(m_objectCoin);
        Color col = m_objectMessage.GetComponent<Renderer>().material.color;
        m_objectMessage.GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, 1);
        // The popup rises 7 units over 0.5 seconds and then fades the coin object. A second fade
        // is also queued at 0.2 seconds above.
        LeanTween.move(m_objectMessage.gameObject, m_objectMessage.transform.position + new Vector3(0, 7, 0), 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(Coin_Fadeout);


        // rand is 0 to 99. The values 81 to 99 give Ouch, 61 to 80 Woops, 41 to 60 Oh!, 21 to 40
        // Noo! and 0 to 20 Waaa.
        int rand = Random.Range(0, 100);
        if (rand > 80) {
            m_objectMessage.GetComponent<TextMesh>().text = "Ouch";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Ouch";
        } else if (rand > 60) {
            m_objectMessage.GetComponent<TextMesh>().text = "Woops";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Woops";
        } else if (rand > 40) {
            m_objectMessage.GetComponent<TextMesh>().text = "Oh!";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Oh!";
        } else if (rand > 20) {
            m_objectMessage.GetComponent<TextMesh>().text = "Noo!";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Noo!";
        } else {
            m_objectMessage.GetComponent<TextMesh>().text = "Waaa";
            m_objectMessageShadow.GetComponent<TextMesh>().text = "Waaa";
        }

        foreach (Parallex _pc in m_listParallax)
            _pc.StopParallax();

        m_eModeState = MODE_STATE_LEVEL.DIE;
    }
    void Coin_Fadeout() {
        LeanTween.alpha(m_objectCoin.gameObject, 0f, 0.5f);
    }

    public override void Gamescene_Score() {
        // One pole passed. The shown count goes down, and one ground block is added on each score
        // so the floor keeps extending ahead.
        m_PipesLeft--;
        GameScene.instance.setScoreText(m_PipesLeft);

        SpawnBlock();

        // No spawn when the last pole is passed, since the tree was already placed by an earlier
        // call.
        if (m_PipesLeft > 0) {
            CreatePipeOrTree();
        }

    }

    /// <summary>
    /// Checks how many poles and how many on screen
    /// </summary>
    void CreatePipeOrTree() {
        //spawn pole
        if (m_currentPoles.Count < m_CurrentLevel) {
            SpawnPole();
        } else


        //spawn tree
        {
            // Only the first call after all poles exist places the tree; later calls find it
            // active and do nothing. This needs at least one pole in m_currentPoles.
            if (!m_BirdTreeToLand.gameObject.activeInHierarchy) {
                m_BirdTreeToLand.gameObject.SetActive(true);

                //position tree

                Vector3 _spawnpos = m_BirdRigidBody2D.transform.position;
                // The tree goes 200 units past the last pole, at a fixed ground height and depth.
                _spawnpos.x = m_currentPoles[m_currentPoles.Count - 1].transform.position.x + 200f;

                m_BirdTreeToLand.position = new Vector3(_spawnpos.x, -41.8f, 0.7f);
            }
        }
    }

    bool m_canLerpToMiddle;
    void LevelModeFinished() {
        m_isComplete = true;
        // The landing target is 50 units above the tree's pivot.
        m_BirdLandPos = m_BirdTreeToLand.position;
        m_BirdLandPos.y += 50f;
        SpawnBlock();
        StartCoroutine(LevelFinishedSequence());
    }


    IEnumerator LevelFinishedSequence() {
        // Recording the level as the score lets trySetHighScore raise the best score, and
        // SpawnLevel then builds level best + 1 next time.
        GameScene.instance.currentScore = m_CurrentLevel;
        GameScene.instance.trySetHighScore();


        // Swoop Bird to position

        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_BirdToTreeSound);

        // Kinematic with zero velocity hands the bird over from physics to the tweens below.
        m_BirdRigidBody2D.isKinematic = true;
        m_BirdRigidBody2D.velocity = Vector2.zero;
        bool _isSwooshAnimationDone = false;
        GameObject _birdObject = m_BirdRigidBody2D.gameObject;

        LeanTween.cancel(_birdObject);
        float _time = 0.5f;
        // Four spins of 360 degrees, each 0.125 seconds, fill the same 0.5 seconds as the flight
        // to the landing point.
        LeanTween.rotateAroundLocal(
                    m_BirdRigidBody2D.gameObject
                    , Vector3.forward
                    , 360f
                    , _time / 4f)
                    .setRepeat(4)
                    .setEase(LeanTweenType.easeInOutQuad);
        LeanTween.move(_birdObject,
                        m_BirdLandPos,
                        _time
        ).setEase(LeanTweenType.linear).setOnComplete(
            () =>
            {
                _isSwooshAnimationDone = true;
            }
        );

        // Polls once per frame until the move tween's callback sets the flag; the spin tween is
        // not waited on.
        while (_isSwooshAnimationDone == false) {
            yield return new WaitForEndOfFrame();
        }


        m_canLerpToMiddle = true;

        Vector3 _newyPos = _birdObject.transform.position;
        _newyPos.y += 50f;

        LeanTween.cancel(_birdObject);
        // Celebration bob: 50 units up and back, repeated. The spin on the next line runs twice
        // over the same period.
        LeanTween.move(_birdObject, _newyPos, 0.5f).setDelay(0.15f).setRepeat(4).setLoopPingPong().setEase(LeanTweenType.easeOutCubic).setOnCompleteOnRepeat(true);
        LeanTween.rotateAround(_birdObject, Vector3.forward, 360f, 1f).setDelay(0.15f).setRepeat(2).setEase(LeanTweenType.easeInOutSine);
        GameScene.instance.LevelMode_ShowSuccess();


        //throw fireworks

        for (int i = 0; i < 10; i++) {
            yield return new WaitForSeconds(0.2f);

            for (int x = 0; x < 2; x++) {
                // Screen point (0,0) is the bottom-left corner of the view, so the random offsets
                // place fireworks relative to the visible area.
                Vector2 vec = Camera.main.ScreenToWorldPoint(Vector2.zero);
                ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_FireworkObject.name, new Vector2(vec.x + Random.Range(95f, 230f), vec.y + Random.Range(150f, 250f)));
            }

            yield return new WaitForEndOfFrame();
        }
        // Turns the bird upright again after the spins before the score panel animation.
        LeanTween.rotateZ(_birdObject, 0, 0.5f).setEase(LeanTweenType.easeInOutSine);


        yield return new WaitForSeconds(1f);


        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_LevelManipSound);

        Text _getScoreText = GameScene.instance.m_textBest;
        GameObject _getScoreRect = GameScene.instance.getScorePanelRect;

        _getScoreText.gameObject.SetActive(true);
        // Reuses the best-score label to read LEVEL. The number shows the finished level for 0.75
        // seconds and then ticks to the next one.
        _getScoreText.text = "LEVEL";
        GameScene.instance.setScoreText(m_CurrentLevel);
        LeanTween.scale(_getScoreRect, new Vector2(1.2f, 1.2f), 0.5f).setEase(LeanTweenType.easeOutQuint);

        yield return new WaitForSeconds(0.75f);

        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_LevelManipSound);
        GameScene.instance.setScoreText(m_CurrentLevel + 1);
        // The panel shrinks back from 1.2 to full size only after a 1 second delay, close to the
        // wait below.
        LeanTween.scale(_getScoreRect, Vector2.one, 0.5f).setDelay(1f).setEase(LeanTweenType.easeOutQuint);

        yield return new WaitForSeconds(1.075f);



        // Starts the next level once the panel animation has had time to end.
        GameScene.instance.SetupLevel();
    }


    void ScoreRoutine() {
        // Bar color is full once the coins cover the current shop price, and yellow otherwise.
        if (GameScene.instance.GetCurrentCoins() >= GameScene.instance.GetCurrentShopPrice()) {
            m_imageFullBar.color = m_colorFullBarFull;
        } else {
            m_imageFullBar.color = m_colorFullBarYellow;
        }
    }
    int m_poleColorRounder;
    GameObject spawnObject;
    void SpawnPole(bool isHard = false) {
        isHard = false;
        // The pole spawns at the old cursor, but its final position is set further down, after the
        // cursor has moved.
        spawnObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabPoles.name, new Vector2(currentX, m_currentPoleY));
        LeanTween.cancel(spawnObject);
        PoleObject _getpole = spawnObject.GetComponent<PoleObject>();
        _getpole.Reset();

        //Set pipe color
        int color = Mathf.FloorToInt(currentXIndex / 10f);
        if (color >= 2) {
            color = 2;
        }
        _getpole.SetPipeColor(color);


        m_poleColorRounder++;

        int _direction = 0;
        float _gapNextMod = Random.Range(30f, 90f);
        float _gapCurMod = 60f;
        bool _wavy;
        /// Manipulate next X
        {
            // The modulo keeps the read in range even if the counter is past the list length.
            int _polevalue = m_listSpawnTuning[m_currentSpawnTuningCount % m_listSpawnTuning.Count];
            spawnObject.GetComponent<PoleObject>().Spawn(_polevalue, currentXIndex);
            // True for 51 to 99 of 0 to 99, so just under half of all poles. A wavy pole sits 30
            // units further on and gets a sub object unless it is the last one.
            _wavy = Random.Range(0, 100) > 50;



            if (_direction == 0) {
                // Random direction: 51 to 99 goes down and 0 to 50 goes up.
                int randomheight = Random.Range(0, 100);
                if (randomheight > 50) {
                    _direction = -1;
                } else {
                    _direction = 1;
                }
            }


            // Exact equality is possible because the clamps below snap the height onto the bounds;
            // a pole at a bound always turns back.
            if (m_currentPoleY == POLE_MAX_HEIGHT) {
                _direction = -1;
            } else if (m_currentPoleY == POLE_MIN_HEIGHT) {
                _direction = 1;

            }

            // Fixed horizontal spacing; the random value chosen above is replaced.
            _gapNextMod = 140f;
            if (_direction == 1) {
                switch (_polevalue) {
                    case 0:
                        _gapCurMod = Random.Range(0f, 30f);
                        break;
                    case 1:
                        _gapCurMod = Random.Range(30f, 60f);
                        break;
                    case 2:
                        _gapCurMod = Random.Range(70f, 100f);
                        break;
                    case 3:
                        _gapCurMod = 120f;
                        break;
                }
            } else {

                // Downward steps are larger than upward ones for the same pole value, for example
                // 150 to 170 against 70 to 100 for value 2.
                switch (_polevalue) {
                    case 0:
                        _gapCurMod = Random.Range(0f, 70f);
                        break;
                    case 1:
                        _gapCurMod = Random.Range(70f, 150f);
                        break;
                    case 2:
                        _gapCurMod = Random.Range(150f, 170f);
                        break;
                    case 3:
                        _gapCurMod = 180f;
                        break;
                }
            }


            // Early poles get smaller steps. Example: value 2 going down at index 5 gives 150 to
            // 170 times 0.7, so 105 to 119.
            if (currentXIndex > 20) {
                _gapCurMod *= 1f;
            } else if (currentXIndex > 10) {
                _gapCurMod *= 0.8f;
            } else {
                _gapCurMod *= 0.7f;
            }

            spawnObject.GetComponent<PoleObject>().m_debugTuning = _polevalue;
            if (_direction == 1) {
                m_currentPoleY += _gapCurMod;
            } else {
                m_currentPoleY -= _gapCurMod;
            }

            // Clamp to the height range after the step, so a large step stops at the bound rather
            // than passing it.
            if (m_currentPoleY >= POLE_MAX_HEIGHT) {
                m_currentPoleY = POLE_MAX_HEIGHT;
            }

            if (m_currentPoleY <= POLE_MIN_HEIGHT) {
                m_currentPoleY = POLE_MIN_HEIGHT;
            }

            // The first pole of a level ignores the walk and sits at 90 plus or minus 20.
            if (currentXIndex <= 0) {
                m_currentPoleY = 90f + Random.Range(-20f, 20f);
            }


            // Example: the first pole moves the cursor from 125 to 265, or to 295 if it is wavy,
            // and the pole is placed there.
            currentX += _gapNextMod;
            if (_wavy) {
                currentX += 30f;
            }


            currentXIndex++;
        }

        // Final position of the pole, using the cursor and height after this pole's step.
        spawnObject.transform.localPosition = new Vector2(currentX, m_currentPoleY);






        int _type = m_listSpawnTuningType[m_currentSpawnTuningTypeCount % m_listSpawnTuningType.Count];

        int _subpole = Random.Range(0, 100) % 4;



        // Both tuning counters move forward by one per pole and wrap to 0 at the end of their
        // lists.
        m_currentSpawnTuningTypeCount += 1;
        if (m_currentSpawnTuningTypeCount >= m_listSpawnTuningType.Count) {
            m_currentSpawnTuningTypeCount = 0;
        }

        m_currentSpawnTuningCount += 1;
        if (m_currentSpawnTuningCount >= m_listSpawnTuning.Count) {
            m_currentSpawnTuningCount = 0;
        }



        // The gap type ends up as 5, so every pole but the last takes the default random branch of
        // the switch below.
        int _getGapType = Mathf.FloorToInt((currentXIndex - 1) / 5f);
        _getGapType = 5;


        m_currentPoles.Add(spawnObject);
        // Poles still to be placed after this one; 0 marks the last pole of the level.
        int _totalfilled = m_CurrentLevel - m_currentPoles.Count;



        if (_totalfilled > 0) {
            _getpole.setPosText(_totalfilled);
        } else {
            // The last pole gets a flag and a fixed gap, so the final obstacle does not move.
            _getGapType = 0;
            _getpole.setFlagPole();
        }

        if (_wavy) {
            if (_totalfilled > 0) {
                _getpole.SpawnSubs(1);
            }
        }




        //Setting difficulty here//
        //
        //Setting difficulty here//

        float _getTimeVariable = 0f;

        // From level 5 on, the values are smaller, and lower again for the last few poles.
        // Example: level 8, index 15, 2 remaining gives 0.24 - 0.02 = 0.22.
        if (m_CurrentLevel >= 5) {
            if (_totalfilled == 0) {
                //determine initial speed of the pillar before it gets slower/faster + Random range of change
                _getTimeVariable = Random.Range(0.1825f, 0.225f);
            } else {
                //determine the speed of pillars, Faster when I have the red pipe stuff, default 0.28f is no color pipe state
                _getTimeVariable = currentXIndex > 40 ? 0.18f :
                                (currentXIndex > 30 ? 0.2f :
                                (currentXIndex > 20 ? 0.22f :
                                (currentXIndex > 10 ? 0.24f : 0.26f)));

                // With fewer than 3 poles left, the value drops by 0.02 but never below 0.18.
                if (_totalfilled < 3)
                    _getTimeVariable = Mathf.Clamp(_getTimeVariable - 0.02f, 0.18f, float.PositiveInfinity);
            }
        } else {
            // Levels 1 to 4 use a gentler table, from 0.32 for early poles down to 0.24 past index
            // 40.
            _getTimeVariable = currentXIndex > 40 ? 0.24f :
                            (currentXIndex > 30 ? 0.26f :
                            (currentXIndex > 20 ? 0.28f :
                            (currentXIndex > 10 ? 0.3f : 0.32f)));
        }
        _getpole.Tuning_SetGapDistance(_getTimeVariable);

        _getpole.LevelMode_RefreshActivationPos();

        //Spawn blocks
        for (int i = 0; i < 3; i++) {
            // Each SpawnBlock moves the block cursor 100 units, so up to three blocks are added
            // until the ground reaches past this pole.
            if (spawnObject.transform.localPosition.x > m_previousXblock) {
                SpawnBlock();
            }
        }

        //setting the gap type
        switch (_getGapType) {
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
                // The values 0 to 99 split evenly by % 4, giving fixed 25%, animated 25% and
                // moving 50%, because both 2 and 3 fall to the last branch.
                int rand = Random.Range(0, 100) % 4;
                if (rand == 0) {
                    spawnObject.GetComponent<PoleObject>().Behavior_GapFixed();
                } else if (rand == 1) {
                    spawnObject.GetComponent<PoleObject>().Behavior_GapFixedAnim();
                } else {
                    spawnObject.GetComponent<PoleObject>().Behavior_GapMoving();
                }
                break;
        }
    }

    void SpawnLevel() {
        // The tree stays hidden until CreatePipeOrTree runs out of poles to place.
        m_BirdTreeToLand.gameObject.SetActive(false);
        currentX = 125f;
        // Ground starts at -150; the eight blocks below cover -150 to 550, and the next one goes
        // at 650.
        m_currentBlockX = -150f;
        currentXIndex = 0;

        // Only the tracking list is cleared here; the pooled objects are reset by ResetAll, which
        // Gamescene_Setuplevel calls before this.
        m_currentPoles.Clear();
        int _levelPipes = GameScene.instance.GetBestScore() + 1;

        m_PipesLeft = _levelPipes;
        m_CurrentLevel = m_PipesLeft;

        for (int i = 0; i < 8; i++)
            SpawnBlock();

        // Pre-spawns up to 5 poles. Example: 3 pipes gives 4 calls, so 3 poles and then the tree.
        // Each later score adds one more, keeping the same lead.
        int _range = Mathf.Clamp(_levelPipes + 1, 0, 5);
        for (int i = 0; i < _range; i++) {
            CreatePipeOrTree();
        }

    }

    float m_previousXblock = 0f;
    float m_currentBlockX = 0f;
    /// <summary>
    /// Blocks are laid left to right, 100 units apart, from the shared cursor m_currentBlockX.
    /// </summary>
    void SpawnBlock() {
        GameObject _block = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabBlock.name, new Vector2(m_currentBlockX, -27f));
        // Overrides the spawn position with the final ground height and depth.
        _block.transform.localPosition = new Vector3(m_currentBlockX, -25.87f, 137.1f);
        _block.GetComponent<StageBlock>().RefreshStageBlock();
        // SpawnPole compares a pole's x against this value to decide whether more ground is
        // needed.
        m_previousXblock = _block.transform.localPosition.x;

        m_currentBlockX += 100f;
    }


    public override void Gamescene_Setuplevel(bool hardreset) {
        GameScene.instance.CamBkgColorSetByHexCode("7185E3FF", "9CAAECFF");


        // A soft reset while already IDLE returns early, so an untouched level is not rebuilt; a
        // hard reset always rebuilds.
        if (!hardreset) {
            if (m_eModeState == MODE_STATE_LEVEL.IDLE) {
                return;
            }
        }

        m_blocksForTreeCreated = false;
        m_isComplete = false;
        m_canLerpToMiddle = false;

        m_spotLight.gameObject.SetActive(false);

        m_directionalLight.gameObject.SetActive(true);


        // Moves the death popup far off screen until the next death places it again.
        m_objectMessage.transform.localPosition = new Vector3(-9999f, 0f, 0f);

        m_directionalLight.color = m_listCameraColors[0];

        if (GameScene.instance.GetCurrentCoins() >= GameScene.instance.GetCurrentShopPrice())
            m_imageFullBar.color = m_colorFullBarFull;
        else
            m_imageFullBar.color = m_colorFullBarYellow;

        m_scriptCharacter.Reset();
        m_scriptCharacter.gameObject.transform.position = GameScene.instance.m_objectCharacterRoot.gameObject.transform.position;
        // Kinematic keeps the bird still until the first tap in Gamescene_ButtonDown makes it
        // dynamic.
        m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        m_scriptCharacter.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        m_scriptCharacter.GetComponent<Rigidbody2D>().angularVelocity = 0f;

        // Types 0, 1 and 100 keep whatever gravity scale the body already has.
        switch (GameScene.instance.m_birdType) {
            case 0:
                break;

            case 1:
                break;

            case 2:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 90f;
                break;

            case 3:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 95f;
                break;

            case 10:
                m_scriptCharacter.gameObject.GetComponent<Rigidbody2D>().gravityScale = 74f;
                break;

            case 100:
                break;
        }

        LeanTween.cancel(m_scriptCharacter.gameObject);
        // Idle hover of 8 units up and down. ButtonDown does not cancel this tween;
        // LevelFinishedSequence does.
        LeanTween.moveLocalY(m_scriptCharacter.gameObject, m_scriptCharacter.gameObject.transform.localPosition.y + 8f, 1f).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);


        m_currentPoleY = Random.Range(POLE_MIN_HEIGHT + 40, POLE_MAX_HEIGHT - 40f);

        gameObject.SetActive(true);
        // Pools are reset before SpawnLevel, so the objects spawned for the new level are not
        // cleared right after.
        ZSingleton<ZObjectMgr>.Instance.ResetAll();

        m_poleColorRounder = Mathf.FloorToInt(Random.Range(0, 10) * 5);

        SpawnLevel();


        transform.localEulerAngles = Vector3.zero;
        m_eState = CHAR_STATE.IDLE;
        m_eModeState = MODE_STATE_LEVEL.IDLE;
        GameScene.instance.m_eState = GAME_STATE.IDLE;
        foreach (Parallex _pc in m_listParallax)
            _pc.Reset();

        Camera _getCamera = Camera.main;
        _getCamera.transform.localEulerAngles = new Vector3(7, 10, 0);
        _getCamera.orthographic = true;
        _getCamera.transform.position = new Vector3(m_scriptCharacter.gameObject.transform.position.x - 42, 36.78f, -254f);

        // Example: level 12 gives 12 / 5 = 2, so the third size. The clamp keeps high levels on
        // the last entry.
        int _viewIndex = m_CurrentLevel / 5;
        _viewIndex = Mathf.Clamp(_viewIndex, 0, m_cameraViewTuning.Length - 1);
        _getCamera.orthographicSize = m_cameraViewTuning[_viewIndex];



        // Run again now that the camera has its final position and size; the calls inside
        // SpawnPole came before the camera was set.
        foreach (GameObject _po in m_currentPoles) {
            _po.GetComponent<PoleObject>().LevelMode_RefreshActivationPos();
        }
    }

    public override void Gamescene_Unloadlevel() {
        // The tree is hidden along with this mode, so it does not show up in other modes.
        m_BirdTreeToLand.gameObject.SetActive(false);

        gameObject.SetActive(false);
        Debug.Log("Unload Level");
    }

}
