/*
 * Runs one pipe pole in the side-scrolling game. Spawn resets a reused pole, picks its multiplier
 * text colour and coin chances, and places its activation checker by game mode. SetPipeColor and
 * Tuning_SetGapDistance then set the pole's look and gap. A Behavior_* call stores a POLE_STATE,
 * and Activate later turns that into a tween: the gap moves, closes or does a short fixed
 * animation. Score lights up the markers, emits particles, closes the pipes, and in mode 1 fades
 * them out. The renderer lists are built on the first Spawn, so Spawn must run before SetPipeColor
 * or Score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PoleObject : MonoBehaviour {
	public GameObject m_objectScore1, m_objectScore2, m_objectScore3, m_objectScore4;
	public GameObject m_topPipeObject, m_bottomPipeObject;
	public GameObject m_topPipeObject2, m_bottomPipeObject2;

	/// <summary>
	/// Holds the renderers of m_objectScore1 to m_objectScore4, in that order, filled once by the
	/// first Spawn.
	/// </summary>
	private List<Renderer> m_ScoreRenderers = new List<Renderer>();
	/// <summary>
	/// Holds the renderers of the top, bottom, second top and second bottom pipes. It is filled
	/// once by the first Spawn and read by SetPipeColor and renderAlphaAnim.
	/// </summary>
	private List<Renderer> m_PipeRenderers = new List<Renderer>();

	public Vector3 m_topPipePosition = new Vector3();
	public Vector3 m_bottomPipePosition = new Vector3();
	
	public Vector2 m_difficultyChange = new Vector2();
	private int m_tuningDifficulty;
	
	public TextMesh m_textMultiplier;
    [SerializeField]
    private PipeTexture[] m_PipeTextures;
    private PipeTexture m_currentPipeTexture;

	public GameObject m_objectCoin, m_objectSubCoin;
	public GameObject m_objectActivationChecker;

	public int m_debugTuning;

	private int m_currentIndex;
	/// <summary>
	/// Vertical offset added to the top pipe and subtracted from the bottom one. MovePole and
	/// ForceClose build on it, so Tuning_SetGapDistance should run before them.
	/// </summary>
	private float m_gapDistanceTuning;

    [SerializeField]
    private Renderer[] m_RendererComponents;
    [SerializeField]
    private Text[] m_PositionTexts;
    [SerializeField]
    private BoxCollider2D m_ColliderComponent;

    [SerializeField]
    private GameObject[] m_flagObjects;

    [SerializeField]
    private AudioClip[] m_poleEnteredSounds;

    /// <summary>
    /// Stops Spawn from adding renderers to the lists a second time when a pooled pole is spawned
    /// again.
    /// </summary>
    private bool m_isInit = false;

    private bool setFlagVisible
    {
        set
        {
            foreach (var obj in m_flagObjects)
            {
                obj.SetActive(value);
            }
        }
    }
    /// <summary>
    /// Writes only the alpha channel of each material colour and keeps its RGB. Reading
    /// renderer.material gives that renderer its own material instance in Unity.
    /// </summary>
    private float setRenderersAlpha
    {
        set
        {
            foreach(var renderer in m_RendererComponents)
            {
                Color _newColor = renderer.material.color;
                _newColor.a = value;
                renderer.material.color = _newColor;
            }
        }
    }
    private bool setScoreObjectsVisible
    {
        set
        {
            foreach (var renderer in m_ScoreRenderers)
            {
                renderer.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// True paints every score marker white. False uses the current pipe texture's colour, so
    /// SetPipeColor must have run first or m_currentPipeTexture is unset.
    /// </summary>
    public bool isNextPipe
    {
        set
        {
            foreach (var renderer in m_ScoreRenderers)
            {
                renderer.material.color = value ? Color.white : m_currentPipeTexture.PipeColor;
            }
        }
    }
    public bool setPosTextsVisible
    {
        set
        {
            foreach(var posText in m_PositionTexts)
            {
                posText.gameObject.SetActive(value);
            }
        }
    }
    /// <summary>
    /// When _setVisible is false the texts are hidden and their old numbers are left in place.
    /// Otherwise every position text shows _getPos.
    /// </summary>
    public void setPosText(int _getPos = 0, bool _setVisible = true)
    {
        setPosTextsVisible = _setVisible;
        if (!_setVisible)
        {
            return;
        }
        foreach (var posText in m_PositionTexts)
        {
            posText.text = _getPos.ToString();
        }
    }

	public void Spawn(int tuningDifficulty, int currentIndex) {
       
        // Runs only on the first Spawn of this instance and caches the renderers with
        // GetComponent.
        if (!m_isInit)
        {
            m_ScoreRenderers.Clear();
            GameObject[] _objectScores = new GameObject[]
            {
                m_objectScore1, m_objectScore2, m_objectScore3, m_objectScore4
            };
            foreach(var score in _objectScores)
            {
                m_ScoreRenderers.Add(score.GetComponent<Renderer>());
            }

            m_PipeRenderers.Clear();
            GameObject[] _objectPipes = new GameObject[]
            {
                m_topPipeObject, m_bottomPipeObject, m_topPipeObject2, m_bottomPipeObject2
            };
            foreach (var _pipe in _objectPipes)
            {
                m_PipeRenderers.Add(_pipe.GetComponent<Renderer>());
            }
            m_isInit = true;
        }
        // Undoes state a recycled pole may still carry. setFlagPole's collider offset and flags,
        // the position texts, scored marker colours, the faded alpha and the markers hidden by
        // Score in mode 1 are all put back.
        setFlagVisible = false;
        m_ColliderComponent.offset = Vector2.zero;
        setPosText(_getPos: 0, _setVisible: false);
        isNextPipe = true;
        setRenderersAlpha = 1f;
        setScoreObjectsVisible = true;
		m_tuningDifficulty = tuningDifficulty;
		m_currentIndex = currentIndex;

		// Tier from the index: index 0 gives floor(0.1)+1 = 1, index 9 gives floor(1.0)+1 = 2, and
		// index 49 gives 6, which is clamped to 5. The tier is then lowered by one, so indices 0
		// to 18 use colour 0, 19 to 28 colour 1, and so on.
		var _stageTextMultiNum = Mathf.FloorToInt((currentIndex+1)/10f) + 1;
		if(_stageTextMultiNum >= 5)
		{
			_stageTextMultiNum = 5;
		}
		
		_stageTextMultiNum--;
		// The multiplier text is left empty here; only its colour is set.
		m_textMultiplier.text = "";
		switch(_stageTextMultiNum)
		{
			case 2:
				m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[1];
				break;
			case 3:
				m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[2];
				break;
			case 4:
				m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[3];
				break;
			case 5:
				m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[4];
				break;
			default:
				m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[0];
				break;
		}
        
        // Random.Range(0, 100) with ints returns 0 to 99. So ">20" passes 79% of the time, ">40"
        // 59%, ">60" 39% and ">70" 29%. Index 21 and up always calls SpawnCoin, and indices 0 and
        // 1 never do.
        if (currentIndex > 20){
			SpawnCoin();
		}else if (currentIndex > 15){
			if (Random.Range (0, 100) > 20){
				SpawnCoin();
			}
		}else if (currentIndex > 10){
			if (Random.Range (0, 100) > 40){
				SpawnCoin();
			}
		}else if (currentIndex > 5){
			if (Random.Range (0, 100) > 60){
				SpawnCoin();
			}
		}else if (currentIndex > 1){
			if (Random.Range (0, 100) > 70){
				SpawnCoin();
			}
		}

		// A separate 39% roll that shows the main coin just below the pole's centre.
		if (Random.Range(0,100) > 60)
        {
            m_objectCoin.SetActive(true);
			m_objectCoin.transform.localPosition = new Vector3 (0f, -0.665f, 0f);
        }
        // Modes 0 and 3 put the checker at x = 2.17 and mode 1 at 2.5. Any other mode leaves it at
        // x = 0.
        var _checkerX = 0f;
        var _gameMode = GameScene.instance.GetMode();
        switch (_gameMode)
        {
            case 0:
            case 3:
                _checkerX = 2.17f;
                break;
            case 1:
                _checkerX = 2.5f;
                break;
        }
        m_objectActivationChecker.transform.localPosition = new Vector3 (_checkerX, 0f, 0f);
        // The second pipe pair stays hidden until SpawnSubs shows it.
        m_topPipeObject2.gameObject.SetActive(false);
        m_bottomPipeObject2.gameObject.SetActive(false);
	}
	public void LevelMode_RefreshActivationPos(){
		// The checker's x follows the camera size. For example, orthographicSize 191.5 / 95.75
		// places it at x = 2.
		m_objectActivationChecker.transform.localPosition = new Vector3(Camera.main.orthographicSize / 95.75f, 0f, 0f);
	}
	
	void SpawnCoin()
    {
	}

	public void FlyCoin(){
	}

    public void SetPipeColor(int index)
    {
        // The modulo wraps the index, so with 4 textures index 5 picks texture 1. The index must
        // not be negative, because C# % keeps the sign and would give a negative array index.
        m_currentPipeTexture = m_PipeTextures[index % m_PipeTextures.Length];

        var _pipeMaterial = m_currentPipeTexture.TexMaterial;
        // This shader is set on the texture's material object itself, so every renderer given this
        // material below shares the change.
        _pipeMaterial.shader = GameScene.instance.getShader(ShaderEnum.Diffuse);

        // Assigning the material replaces whatever material a renderer had. That includes one
        // switched to the transparent shader by renderAlphaAnim.
        foreach (var _pipeRenderer in m_PipeRenderers)
        {
            _pipeRenderer.material = _pipeMaterial;
        }
        foreach (var _pipeRenderer in m_RendererComponents)
        {
            _pipeRenderer.material = _pipeMaterial;
        }
	}
	public void Tuning_SetGapDistance(float gapDistance)
    {
        // Stops any close tween still running so it cannot drag the pipes away from the positions
        // set below.
        LeanTween.cancel(m_bottomPipeObject);
        LeanTween.cancel(m_topPipeObject);

        m_gapDistanceTuning = Random.Range(m_difficultyChange.x, m_difficultyChange.y);

        int _bestScore = GameScene.instance.GetBestScore();
        
        if(m_currentIndex > (50 - _bestScore)) {
            m_gapDistanceTuning = Random.Range(-0.025f, -0.02f);
        }
        else if(m_currentIndex > (40 - _bestScore)) {
            m_gapDistanceTuning = Random.Range(-0.02f, -0.01f);
        }
        else if(m_currentIndex > (30 - _bestScore)) {
            m_gapDistanceTuning = Random.Range(0f, -0.01f);
        }
        else if(m_currentIndex > (20 - _bestScore)) {
            m_gapDistanceTuning = Random.Range(0f, 0.02f);
        }
        else if(m_currentIndex > (10 - _bestScore)) {
            m_gapDistanceTuning = Random.Range(0f, 0.035f);
        }
        else if(m_currentIndex > ( 7 - _bestScore)) {
            m_gapDistanceTuning = Random.Range(0.035f, 0.04f);
        }
        else if(m_currentIndex > ( 5 - _bestScore)) {
            m_gapDistanceTuning = Random.Range(0.035f, 0.05f);
        }
        else {
            m_gapDistanceTuning = Random.Range(0.05f, 0.06f);
        }

        float _gapMultiplier = 1.0f; 

        if (m_currentIndex <= 5 && GameScene.instance.GetBestScore() < 5)
        {
            m_gapDistanceTuning = 0.24f * _gapMultiplier;
        }
        else if(m_currentIndex <= 10 && GameScene.instance.GetBestScore() < 10)
        {
            m_gapDistanceTuning = 0.21f * _gapMultiplier;
        }
        else if (m_currentIndex >= 20)
        {
            m_gapDistanceTuning = 0.19f * _gapMultiplier;
        }
        else if (m_currentIndex >= 10)
        {
            m_gapDistanceTuning = 0.20f * _gapMultiplier;
        }
        else
        {
            m_gapDistanceTuning = 0.21f * _gapMultiplier;
        }

        // The argument is assigned last, so it is the offset applied below whatever the branches
        // above chose.
        m_gapDistanceTuning = gapDistance;

        // The top pipe rises and the bottom one drops by the same amount, so the gap grows by
        // twice the value. For example, 0.1 opens it 0.2 wider than the base positions.
        m_topPipeObject.transform.localPosition = m_topPipePosition + new Vector3(0,m_gapDistanceTuning,0);
        m_bottomPipeObject.transform.localPosition = m_bottomPipePosition - new Vector3(0,m_gapDistanceTuning,0); 

	}

    /// <summary>
    /// Set by a Behavior_* method and read by Activate. Only GAPMOVING, GAPCLOSING and GAPFIXEDANIM
    /// have a case there; the other states do nothing when activated.
    /// </summary>
    POLE_STATE m_poleType;
    public void IntroAnim_Fixed() {

    }
    public void IntroAnim_ClawIn() {

    }
    public void IntroAnim_MoveIn() {

    }

    public void Behavior_GapFixed () {
        m_poleType = POLE_STATE.GAPFIXED;
    }
    /// <summary>
    /// Clearing isActivate arms Activate for one run. The behaviours that leave the flag alone keep
    /// the starting value true, so Activate returns at once for them.
    /// </summary>
    public void Behavior_GapMoving() {
        isActivate = false;
        m_poleType = POLE_STATE.GAPMOVING;
    }
    public void Behavior_GapClosing() {
        isActivate = false;
        m_poleType = POLE_STATE.GAPCLOSING;
    }
    public void Behavior_GapChangePos() {
        m_poleType = POLE_STATE.GAPCHANGEPOS;
    }
    public void Behavior_Chomping() {
        m_poleType = POLE_STATE.GAPCHOMPING;
    }
    public void Behavior_GapFixedAnim() {
        isActivate = false;
        m_poleType = POLE_STATE.GAPFIXEDANIM;
    }
    /// <summary>
    /// Moves the pole 15 units off its y, downward if it is above 87 and upward otherwise, then
    /// tweens it back over 0.7 s. In mode 0 it also pulls the checker in to x = 1.17.
    /// </summary>
    public void MoveFixedAnimPole() {
        float initPosY = transform.position.y;

        if (transform.position.y > 87f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 15f, transform.position.z);
            LeanTween.moveY(gameObject, initPosY, 0.7f);

        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + 15f, transform.position.z);
            LeanTween.moveY(gameObject, initPosY, 0.7f);
        }
        var _gameMode = GameScene.instance.GetMode();
        if (_gameMode == 0)
        {
            m_objectActivationChecker.transform.localPosition = new Vector3(1.17f, 0f, 0f);
        }

    }
	public void CancelAnims(){
		LeanTween.cancel(m_topPipeObject);
		LeanTween.cancel(m_bottomPipeObject);
		LeanTween.cancel(gameObject);
	}
	/// <summary>
	/// Shifts the pole 50 units, down if above y 87 and up otherwise. It then ping-pongs between
	/// there and the original y on a 2 second leg, the value assigned last. This runs until
	/// CancelAnims cancels tweens on gameObject.
	/// </summary>
	public void MovePole()
    {
		float _movingY = Random.Range(1.8f, 2.6f);
		_movingY = 2f;
		float initPosY = transform.position.y;
		if(transform.position.y > 87f){
			transform.position = new Vector3(transform.position.x, transform.position.y - 50f, transform.position.z);
			LeanTween.moveY(gameObject, initPosY, _movingY).setLoopPingPong();

		}else{
			transform.position = new Vector3 (transform.position.x, transform.position.y + 50f, transform.position.z);
			LeanTween.moveY (gameObject, initPosY, _movingY).setLoopPingPong();
		}
		// Opens the gap 0.015 wider than the tuned gap on each side while the pole moves.
		m_topPipeObject.transform.localPosition = m_topPipePosition + new Vector3(0,m_gapDistanceTuning + 0.015f,0);
		m_bottomPipeObject.transform.localPosition = m_bottomPipePosition - new Vector3(0,m_gapDistanceTuning + 0.015f,0); 
	}
	/// <summary>
	/// Opens the gap further by the mode's extra offset, then tweens both pipes shut over the
	/// mode's move time. Mode 0 uses 0.5 over 3.5 s, mode 2 uses 0.5 over 3 s, and any other mode
	/// 0.3 over 2.7 s.
	/// </summary>
	public void ForceClose(){
		LeanTween.cancel(m_bottomPipeObject);
		LeanTween.cancel(m_topPipeObject);
        Vector2 _pipeLocation = Vector2.zero; // x = gapFixed, y = moveTime
        var _gameMode = GameScene.instance.GetMode();
        switch (_gameMode)
        {
            default:
                _pipeLocation.x = 0.3f;
                _pipeLocation.y = 2.7f;
                break;
            case 0:
                _pipeLocation.x = 0.5f;
                _pipeLocation.y = 3.5f;
                break;
            case 2:
                _pipeLocation.x = 0.5f;
                _pipeLocation.y = 3f;
                break;
        }

        m_topPipeObject.transform.localPosition = m_topPipePosition + new Vector3(0,m_gapDistanceTuning + _pipeLocation.x,0);
		m_bottomPipeObject.transform.localPosition = m_bottomPipePosition - new Vector3(0,m_gapDistanceTuning + _pipeLocation.x, 0);
		// The targets 0.44 and -1.77 are fixed local y values, not offsets from m_topPipePosition
		// or m_bottomPipePosition.
		LeanTween.moveLocalY(m_topPipeObject, 0.44f, _pipeLocation.y);
		LeanTween.moveLocalY(m_bottomPipeObject, -1.77f, _pipeLocation.y);
	}

	/// <summary>
	/// Closes to the same fixed local y values as ForceClose, but over 1 s from wherever the pipes
	/// are now.
	/// </summary>
	void CloseFromCurrentPos(){

		var _time = 1f;
		LeanTween.moveLocalY(m_topPipeObject, 0.44f, _time);
		LeanTween.moveLocalY(m_bottomPipeObject, -1.77f, _time);
	}
	
	/// <summary>
	/// Subtracting a negative offset from the bottom pipe moves it up. So both pipes close toward
	/// each other by 0.3 to 0.5 over 2 to 2.8 s.
	/// </summary>
	void CloseIn(){
		LeanTween.cancel (gameObject);
		LeanTween.cancel(m_bottomPipeObject);
		LeanTween.cancel(m_topPipeObject);
		var time = Random.Range(2f,2.8f);
		var _subYPos = Random.Range (0.3f, 0.5f);
		LeanTween.moveLocal(m_topPipeObject, m_topPipePosition + new Vector3(0,-_subYPos,0), time);
		LeanTween.moveLocal(m_bottomPipeObject, m_bottomPipePosition - new Vector3(0,-_subYPos,0), time);
	}
    /// <summary>
    /// Runs at most once for each arming by Behavior_GapMoving, Behavior_GapClosing or
    /// Behavior_GapFixedAnim.
    /// </summary>
    public void Activate () {
        if (isActivate) { return; }
        isActivate = true;

        switch (m_poleType)
        {
            case POLE_STATE.GAPMOVING:
                MovePole();
                break;
            case POLE_STATE.GAPCLOSING:
                ForceClose();
                break;
            case POLE_STATE.GAPFIXEDANIM:
                MoveFixedAnimPole();
                break;
        }
    }

    /// <summary>
    /// Set true by Score and cleared by Reset.
    /// </summary>
    public bool isHit = true;

    private bool isActivate = true;
	public Color m_colorScore;
    
	public void Score(bool _isFlag = false)
    {
		isHit = true;

		LeanTween.color(m_objectScore1, m_colorScore, 0.2f);
		LeanTween.color(m_objectScore2, m_colorScore, 0.2f);
		LeanTween.color(m_objectScore3, m_colorScore, 0.2f);
		LeanTween.color(m_objectScore4, m_colorScore, 0.2f);

        // Only the first two score markers get particle bursts. Random.Range(15, 20) with ints
        // emits 15 to 19 particles each.
        GameScene.instance.m_particleScore1.transform.position = m_objectScore1.transform.position;
		GameScene.instance.m_particleScore2.transform.position = m_objectScore2.transform.position;

		GameScene.instance.m_particleScore1.gameObject.SetActive (true);
		GameScene.instance.m_particleScore2.gameObject.SetActive (true);
		
		GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().startSpeed = 50f;
		GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().startSpeed = 50f;
		
		GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().Emit(Random.Range(15,20));
		GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().Emit(Random.Range(15,20));

        // Cancels running pipe tweens so the close below does not stack on a ForceClose or CloseIn
        // tween.
        LeanTween.cancel(m_topPipeObject);
		LeanTween.cancel(m_bottomPipeObject);

        int _gameMode = GameScene.instance.GetMode();
        // Modes 0, 2 and 3 only close the pipes. Mode 1 also hides the markers and fades the pole
        // out. Any other mode leaves the pipes where they are.
        switch (_gameMode)
        {
            case 0:
            case 2:
            case 3:
                CloseFromCurrentPos();
                break;
            case 1:
                CloseFromCurrentPos();
                setScoreObjectsVisible = false;
                StartCoroutine(renderAlphaAnim());
                break;
        }
        // Plays clip 1 for a flag pole and clip 0 otherwise, so the array needs at least two
        // clips.
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_poleEnteredSounds[_isFlag ? 1 : 0]);
    }
    /// <summary>
    /// The shader switch goes to the pipe renderers, while the alpha goes to m_RendererComponents.
    /// Time advances at 0.75 per second, so the fade lasts about 1.33 s. Lerping the previous alpha
    /// by a growing t speeds the fade up, and at t = 1 the alpha is exactly 0.
    /// </summary>
    private IEnumerator renderAlphaAnim()
    {
        foreach (var pipeRenderer in m_PipeRenderers)
        {
            pipeRenderer.material.shader = GameScene.instance.getShader(ShaderEnum.Transparent);
        }
        var _currentTime = 0f;
        var _currentAlpha = 1f;
        while (_currentTime < 1f)
        {
            yield return new WaitForEndOfFrame();
            _currentTime = Mathf.MoveTowards(_currentTime, 1f, Time.deltaTime * 0.75f);
            _currentAlpha = Mathf.Lerp(_currentAlpha, 0f, _currentTime);

            setRenderersAlpha = _currentAlpha;
        }
    }

    /// <summary>
    /// A larger burst of 55 to 79 particles at speed 100, from wherever Score last placed the
    /// particle systems.
    /// </summary>
    public void EmitSuccess()
    {
        GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().startSpeed = 100f;
		GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().startSpeed = 100f;

        GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().Emit(Random.Range(55,80));
		GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().Emit(Random.Range(55,80));
    }

	/// <summary>
	/// Uses GetComponent directly, so it works even before Spawn has filled the renderer lists.
	/// </summary>
	public void Reset()
    {
		isHit = false;
        m_objectScore1.GetComponent<Renderer>().material.color = Color.white;
        m_objectScore2.GetComponent<Renderer>().material.color = Color.white;
        m_objectScore3.GetComponent<Renderer>().material.color = Color.white;
        m_objectScore4.GetComponent<Renderer>().material.color = Color.white;
    }
    /// <summary>
    /// Shows the second pipe pair that Spawn hides.
    /// </summary>
    public void SpawnSubs(int count) {

        m_topPipeObject2.gameObject.SetActive(true);
        m_bottomPipeObject2.gameObject.SetActive(true);

    }

    /// <summary>
    /// Shifts the collider 0.15 left and shows the flags. The next Spawn undoes both.
    /// </summary>
    public void setFlagPole()
    {
        m_ColliderComponent.offset = new Vector2(-0.15f, 0.0f);
        setFlagVisible = true;
    }
}
