/*
 * Moves a flying character through its Rigidbody2D under a state machine in m_currentState. In
 * running states, Update sets velocity each frame and bounces the character between x ±5.6 and
 * heights -1 and 9. Swoop states dive or climb, and POOPRUN stops at a target height. Public
 * methods such as Run, Swoop, SwoopUp, PoopRun, Success and Die switch states, and most of them
 * return early when the state is already the target one. Poop spawns pooled objects and hands the
 * newest one to GameScene. Collisions report deaths and scores to GameScene, and m_currentMode
 * changes speed, flight height and death effects.
 */
using UnityEngine;

public class MTCharacter : MonoBehaviour
{
    public static MTCharacter instance;

    public GameObject m_spriteObject;

    public GameObject m_objectParticle;

    public GameObject m_objectParticleChar;

    public GameObject m_rootParticle;

    public AudioClip m_audioSwoosh;

    public int m_currentMode;

    public GameObject m_prefabPoop;

    public GameObject m_rootPoop;

    public SFXHandler m_sfxPoopSpawn;

    public SFXHandler m_sfxPoopDie;

    private float m_moveSpeed = 5f;

    private float m_moveSpeedVertical = 3f;

    /// <summary>
    /// 1 means MoveLeft runs; -1 or any other value means MoveRight runs. It flips at the side
    /// walls.
    /// </summary>
    private float m_moveDirection = 1f;

    /// <summary>
    /// 1 means up, -1 down and 0 hold height. Update casts it to int before switching.
    /// </summary>
    private float m_moveDirectionVertical = 1f;

    /// <summary>
    /// The height PoopRun flies to and stops at.
    /// </summary>
    private float m_targetVertical;

    private float m_targetVerticalMax;

    public float m_defaultScale = 0.8f;

    /// <summary>
    /// A random factor set by Run, RunStraight and Success. It scales both horizontal and vertical
    /// speed.
    /// </summary>
    private float m_speedMultiplier = 1f;

    /// <summary>
    /// Negative so that SWOOP dives. SWOOPUP negates it to climb at 22.
    /// </summary>
    private float m_swoopSpeed = -22f;

    /// <summary>
    /// The height at which SWOOPUP ends. SwoopUp and SwoopUpReset choose it.
    /// </summary>
    private float m_maxFlight = 9f;

    /// <summary>
    /// The upper bound SwoopUp uses when picking m_maxFlight. SetSpawnRange sets it together with
    /// m_minSpawnRange.
    /// </summary>
    private float m_maxSpawnRange = 10f;

    /// <summary>
    /// The upper bound for the random speed multiplier. SetMaxSpeed lowers it in mode 1.
    /// </summary>
    private float m_maxSpeed = 1.5f;

    private float m_minSpawnRange;

    public MTCHAR_STATES m_currentState;
    /// <summary>
    /// Chosen by SwoopUp. It decides between Run and RunStraight when the climb ends.
    /// </summary>
    private MTCHAR_STATES m_nextState;

    public GameObject m_objectHairRoot;

    /// <summary>
    /// Set at a wall turn in mode 1 during play. It is cleared by an enemy hit or by Reset.
    /// </summary>
    private bool m_hasSpawned;

    private bool m_hasPooped;

    void Start()
    {
        m_moveDirection = 1f;
        m_moveDirectionVertical = -1f;

        instance = this;

        m_nextState = MTCHAR_STATES.RUN;

        m_hasSpawned = false;
        m_hasPooped = false;

        // Registers a pool of 20 poop objects under m_rootPoop. Poop later spawns from this pool
        // by the prefab's name.
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(m_prefabPoop.name, 20u, m_rootPoop);
    }

    void Update()
    {
        switch (m_currentState)
        {
            case MTCHAR_STATES.POOPRUN:

                // Once the target height is reached the direction is 0 and nothing happens here;
                // the Move*Poop method already set the velocity to zero.
                switch ((int)m_moveDirectionVertical)
                {
                    case 1:
                        MoveUpPoop();
                        break;

                    case -1:
                        MoveDownPoop();
                        break;

                    case 0: default: break;
                }

                break;

            // RUN, RUNSTRAIGHT and SUCCESS share this movement. The horizontal call sets the
            // velocity using the vertical direction from the previous frame.
            case MTCHAR_STATES.RUN:
                switch ((int)m_moveDirection)
                {
                    case 1:
                        MoveLeft();
                        break;

                    case -1:
                    default:
                        MoveRight();
                        break;
                }
                switch ((int)m_moveDirectionVertical)
                {
                    case 1:
                        MoveUp();
                        break;

                    case -1:
                    default:
                        MoveDown();
                        break;
                }
                break;

            case MTCHAR_STATES.RUNSTRAIGHT:
                switch ((int)m_moveDirection)
                {
                    case 1:
                        MoveLeft();
                        break;

                    case -1:
                    default:
                        MoveRight();
                        break;
                }
                // In RUNSTRAIGHT the vertical direction is 0, which falls to default and calls
                // MoveDown. Vertical speed stays 0 unless the character is below -1; there
                // MoveDown sets the direction to 1 and the character starts bouncing.
                switch ((int)m_moveDirectionVertical)
                {
                    case 1:
                        MoveUp();
                        break;

                    case -1:
                    default:
                        MoveDown();
                        break;
                }
                break;

            // Dives at 22 units per second every frame. Only a collision or another call ends the
            // dive.
            case MTCHAR_STATES.SWOOP:
                transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, m_swoopSpeed, 0);
                break;

            case MTCHAR_STATES.SWOOPUP:
                transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, -m_swoopSpeed, 0);

                // When the climb passes m_maxFlight, the character runs with bounces only if the
                // level is above 3 and SwoopUp chose RUN. Otherwise it flies level.
                if (transform.localPosition.y > m_maxFlight)
                {
                    if (GameScene.instance.GetLevel() > 3 && m_nextState == MTCHAR_STATES.RUN)
                        Run(m_maxSpeed);
                    else
                        RunStraight(m_maxSpeed);
                }
                break;

            case MTCHAR_STATES.SUCCESS:
                switch ((int)m_moveDirection)
                {
                    case 1:
                        MoveLeft();
                        break;

                    case -1:
                    default:
                        MoveRight();
                        break;
                }
                switch ((int)m_moveDirectionVertical)
                {
                    case 1:
                        MoveUp();
                        break;

                    case -1:
                    default:
                        MoveDown();
                        break;
                }
                break;

            // Velocity is left as it is, and physics carries on.
            default:
            case MTCHAR_STATES.IDLE:
            case MTCHAR_STATES.STEADY:
            case MTCHAR_STATES.DIE:
                break;
        }
    }

    /// <summary>
    /// Does nothing after death.
    /// </summary>
    public void Poop()
    {
        if (m_currentState == MTCHAR_STATES.DIE)
            return;
        
        GameObject poopObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabPoop.name, m_objectHairRoot.transform.position);
        poopObject.transform.parent = m_rootPoop.transform;
        poopObject.transform.localEulerAngles = Vector3.zero;
        // Collider and physics are switched back on, since a pooled object may come back with them
        // off.
        poopObject.GetComponent<BoxCollider2D>().enabled = true;
        poopObject.GetComponent<Rigidbody2D>().isKinematic = false;
        poopObject.transform.position = m_objectHairRoot.transform.position;
        poopObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
        // GameScene keeps only the most recently spawned object.
        GameScene.instance.m_objectBall = poopObject;
        m_sfxPoopSpawn.PlaySFX();
    }

    /// <summary>
    /// Like Run, but the multiplier range is fixed at 1 to 2. Random.Range(0,100) &gt; 50 is true
    /// for 51 to 99, so the character heads up 49 times in 100.
    /// </summary>
    public void Success()
    {
        if (m_currentState == MTCHAR_STATES.SUCCESS)
            return;

        transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
        m_speedMultiplier = Random.Range(1f, 2f);
        if(Random.Range(0,100) > 50)
            m_moveDirectionVertical = 1;
        else
            m_moveDirectionVertical = -1;

        m_currentState = MTCHAR_STATES.SUCCESS;
    }
    
    public void PoopDie()
    {
        m_sfxPoopDie.PlaySFX();
    }

    /// <summary>
    /// The default of -999 picks a random target height from -1 up to a ceiling that rises with
    /// level: 10 above level 25, 9 above 10, 8 above 5, otherwise 7. If the current height equals
    /// the target, the previous vertical direction stays.
    /// </summary>
    public void PoopRun(float forceVertical = -999f)
    {
        if (forceVertical == -999f)
        {
            if(GameScene.instance.GetLevel() > 25)
                m_targetVertical = Random.Range(-1f, 10f);
            else if(GameScene.instance.GetLevel() > 10)
                m_targetVertical = Random.Range(-1f, 9f);
            else if (GameScene.instance.GetLevel() > 5)
                m_targetVertical = Random.Range(-1f, 8f);
            else 
                m_targetVertical = Random.Range(-1f, 7f);
        }
        else
        {
            m_targetVertical = forceVertical;
        }

        if (transform.localPosition.y < m_targetVertical)
            m_moveDirectionVertical = 1f;
        else if(transform.localPosition.y > m_targetVertical)
            m_moveDirectionVertical = -1f;

        m_currentState = MTCHAR_STATES.POOPRUN;
    }

    /// <summary>
    /// In mode 1 the cap is cut by 20%, so 2 becomes 1.6.
    /// </summary>
    public void SetMaxSpeed(float maxSpeed)
    {
        m_maxSpeed = maxSpeed;

        if (m_currentMode == 1)
            m_maxSpeed *= 0.8f;
    }

    /// <summary>
    /// Flips the sprite with a negative x scale and leaves m_moveDirection alone. MoveLeft and
    /// MoveRight overwrite the scale every frame while moving.
    /// </summary>
    public void SetDirection(int direction)
    {
        transform.localScale = new Vector3(m_defaultScale * direction, m_defaultScale, m_defaultScale);
    }

    /// <summary>
    /// Returns early while already running, so the speed multiplier is kept. The rotation is reset
    /// because the swoop methods turn the character by ±90 degrees.
    /// </summary>
    public void Run(float maxSpeed = 1f)
    {
        if (m_currentState == MTCHAR_STATES.RUN)
            return;

        transform.localEulerAngles =  new Vector3(0, 0, 0);
        transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
        m_speedMultiplier = Random.Range(1f, maxSpeed);
        if(Random.Range(0,100) > 50)
            m_moveDirectionVertical = 1;
        else
            m_moveDirectionVertical = -1;

        m_currentState = MTCHAR_STATES.RUN;
    }

    /// <summary>
    /// A vertical direction of 0 gives level flight (see Update).
    /// </summary>
    public void RunStraight(float maxSpeed = 1f)
    {
        if (m_currentState == MTCHAR_STATES.RUNSTRAIGHT)
            return;

        transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
        m_speedMultiplier = Random.Range(1f, maxSpeed);
        m_moveDirectionVertical = 0;

        m_currentState = MTCHAR_STATES.RUNSTRAIGHT;
    }

    /// <summary>
    /// Undoes Die: the body is non-kinematic again, the collider is on and Animator playback stops.
    /// PoopRun(3) also moves the state out of DIE, to POOPRUN toward height 3.
    /// </summary>
    public void Reset()
    {
        transform.GetComponent<Rigidbody2D>().isKinematic = false;
        PoopRun(3);
        m_hasSpawned = false;
        GetComponent<CircleCollider2D>().enabled = true;
        m_spriteObject.GetComponent<Animator>().StopPlayback();
        m_objectParticle.SetActive(false);
    }

    /// <summary>
    /// Ignored while dead or already diving. The -90 rotation points the character down.
    /// </summary>
    public void Swoop()
    {
        if (m_currentState == MTCHAR_STATES.DIE)
            return;

        if (m_currentState == MTCHAR_STATES.SWOOP)
            return;

        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);
        transform.localEulerAngles = new Vector3(0, 0, -90);
        transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
        m_currentState = MTCHAR_STATES.SWOOP;
    }

    public void SetSpawnRange(float minRange, float maxRange)
    {
        m_minSpawnRange = minRange;
        m_maxSpawnRange = maxRange;
    }

    /// <summary>
    /// Only calls Run with m_maxSpeed, so it does nothing while already in RUN.
    /// </summary>
    public void RandomSwoop()
    {
        Run(m_maxSpeed);
    }

    /// <summary>
    /// A roll of 51 to 99 (49%) means RUN next, heading down, and keeps the old m_maxFlight. A roll
    /// of 31 to 50 means level flight with a ceiling between max-2 and max; 0 to 30 means level
    /// flight from min to min+3. Mode 1 always flies level, with a ceiling between min and 6.
    /// Gravity is zeroed so that velocity alone drives the climb.
    /// </summary>
    public void SwoopUp()
    {
        if (m_currentState == MTCHAR_STATES.SWOOPUP)
            return;

        int random = Random.Range(0, 100);
        if (random > 50)
        {
            m_moveDirectionVertical = -1;
            m_nextState = MTCHAR_STATES.RUN;
        }
        else if(random > 30)
        {
            m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
            m_maxFlight = Random.Range(m_maxSpawnRange - 2f, m_maxSpawnRange);
        }
        else
        {
            m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
            m_maxFlight = Random.Range(m_minSpawnRange, m_minSpawnRange + 3f);
        }

        if (m_currentMode == 1)
        {
            m_maxFlight = Random.Range(m_minSpawnRange, 6f);
            m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
        }

        transform.GetComponent<Rigidbody2D>().gravityScale = 0;
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);
        transform.localEulerAngles = new Vector3(0, 0, 90);
        transform.localScale =new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
        m_currentState = MTCHAR_STATES.SWOOPUP;
    }

    /// <summary>
    /// Climbs to a fixed height of 4 and then flies level. Unlike SwoopUp it plays no sound and
    /// leaves gravity unchanged.
    /// </summary>
    public void SwoopUpReset()
    {
        if (m_currentState == MTCHAR_STATES.SWOOPUP)
            return;

        m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
        m_maxFlight = 4f;
        transform.localEulerAngles = new Vector3(0, 0, 90);
        transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
        m_currentState = MTCHAR_STATES.SWOOPUP;
    }

    /// <summary>
    /// Makes the body kinematic and turns the collider off so no more hits register. The Animator
    /// enters playback mode, and the particle is played explicitly, only in modes 0 and 2.
    /// </summary>
    public void Die()
    {
        if (m_currentState == MTCHAR_STATES.DIE)
            return;

        transform.GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<CircleCollider2D>().enabled = false;
        m_currentState = MTCHAR_STATES.DIE;

        if(m_currentMode == 0 || m_currentMode == 2)
            m_spriteObject.GetComponent<Animator>().StartPlayback();

        m_objectParticleChar.GetComponent<ParticleSystem>().Clear();
        m_objectParticleChar.transform.position = m_rootParticle.transform.position;
        m_objectParticleChar.SetActive(true);

        if(m_currentMode == 0 || m_currentMode == 2)
            m_objectParticleChar.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Faces left through a negative x scale. Past x -5.6 the character turns right. In mode 1
    /// every wall turn also switches to RunStraight, so flight levels out after the first wall.
    /// </summary>
    private void MoveLeft()
    {
        transform.GetComponent<Rigidbody2D>().velocity = new Vector3(-m_moveSpeed * m_speedMultiplier, m_moveSpeedVertical * m_moveDirectionVertical * m_speedMultiplier, 0);

        transform.localScale = new Vector3(-m_defaultScale, m_defaultScale, m_defaultScale);

        if (transform.localPosition.x < -5.6f)
        {
            m_moveDirection = -1;
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);

            if (m_hasSpawned == false && m_currentMode == 1 && GameScene.instance.m_eState != GAME_STATE.RESULTS && GameScene.instance.m_eState != GAME_STATE.IDLE)
                m_hasSpawned = true;

            if (m_currentMode == 1)
                RunStraight(m_maxSpeed);
        }
    }

    /// <summary>
    /// Mirror of MoveLeft: past x 5.6 the direction becomes 1, which means left.
    /// </summary>
    private void MoveRight()
    {
        transform.GetComponent<Rigidbody2D>().velocity = new Vector3(m_moveSpeed * m_speedMultiplier, m_moveSpeedVertical * m_moveDirectionVertical * m_speedMultiplier, 0f);

        transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);

        if (transform.localPosition.x > 5.6f)
        {
            m_moveDirection = 1;
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);

            if (m_hasSpawned == false && m_currentMode == 1 && GameScene.instance.m_eState != GAME_STATE.RESULTS && GameScene.instance.m_eState != GAME_STATE.IDLE)
                m_hasSpawned = true;

            if (m_currentMode == 1)
                RunStraight(m_maxSpeed);
        }
    }

    /// <summary>
    /// Sets no velocity; it only flips the vertical direction below -1. The new direction takes
    /// effect in the next frame's horizontal call.
    /// </summary>
    private void MoveDown()
    {
        if (transform.localPosition.y < -1)
        {
            m_moveDirectionVertical = 1;
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);
        }
    }

    /// <summary>
    /// Flips the vertical direction above a height of 9 and, like MoveDown, sets no velocity.
    /// </summary>
    private void MoveUp()
    {
        if (transform.localPosition.y > 9)
        {
            m_moveDirectionVertical = -1;
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);
        }
    }

    /// <summary>
    /// Descends at 10 units per second and stops once below the target. For example, from 5 toward
    /// 2 it stops just under 2.
    /// </summary>
    private void MoveDownPoop()
    {
        if (transform.localPosition.y < m_targetVertical)
        {
            m_moveDirectionVertical = 0;
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);
            transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        }
        else
        {
            transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, -10f, 0);
        }
    }

    /// <summary>
    /// Climbs at 10 units per second and stops once above the target.
    /// </summary>
    private void MoveUpPoop()
    {
        if (transform.localPosition.y > m_targetVertical)
        {
            m_moveDirectionVertical = 0;
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);
            transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        }
        else
        {
            transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 10f, 0);
        }
    }

    /// <summary>
    /// Clears the effect before playing it so the previous burst doesn't linger, then replays it at
    /// the enemy's position.
    /// </summary>
    public void AnimateDeathParticle(GameObject enemyObject)
    {
        m_objectParticle.GetComponent<ParticleSystem>().Clear();
        m_objectParticle.transform.position = enemyObject.transform.position;
        m_objectParticle.SetActive(true);
        m_objectParticle.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Collisions are ignored after death or on the results screen. "Die" ends the game, and
    /// "Enemy" climbs away and scores.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (m_currentState == MTCHAR_STATES.DIE)
            return;

        if (GameScene.instance.m_eState == GAME_STATE.RESULTS)
            return;

        if(coll.gameObject.tag == "Die")
        {
            GameScene.instance.Die();
        }
        else if (coll.gameObject.tag == "Enemy")
        {
            SwoopUp();

            // Scores 2 when the character's x lies in a window reaching 0.5 toward the sign of the
            // enemy's m_moveDirection and 0.05 the other way. For example, with an enemy at x=1
            // moving positive, that is 0.95 < x < 1.5. Anywhere else scores 1.
            if((coll.gameObject.GetComponent<MTEnemy>().m_moveDirection > 0 && transform.position.x < coll.gameObject.transform.position.x + 0.5f && transform.position.x > coll.gameObject.transform.position.x - 0.05f)
                || (coll.gameObject.GetComponent<MTEnemy>().m_moveDirection < 0 && transform.position.x > coll.gameObject.transform.position.x - 0.5f && transform.position.x < coll.gameObject.transform.position.x + 0.05f))
                GameScene.instance.Score(2);
            else
                GameScene.instance.Score(1);
            
            m_objectParticle.GetComponent<ParticleSystem>().Clear();
            m_objectParticle.transform.position = m_rootParticle.transform.position;
            m_objectParticle.SetActive(true);
            m_objectParticle.GetComponent<ParticleSystem>().Play();

            // Cleared so that the next mode-1 wall turn can set it again.
            m_hasSpawned = false;
        }
    }
}
