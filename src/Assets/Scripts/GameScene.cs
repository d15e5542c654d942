using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScene : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. PoleObject reaches the scene only through this field.
	/// </summary>
	public static GameScene instance;

	//-----------------
	public List<FDGamesceneInstance> m_listModes;
	public List<AgentBird> m_listAgents;
	public List<Color> m_listTextMultiplierColor;

	public GAME_STATE m_eState;
	public int m_birdType;
	public bool m_isUnlocking;
	public int currentScore;

	public GameObject m_objectBall;
	public GameObject m_objectCharacterRoot;
	public GameObject m_rootUIScore;
	public GameObject m_rootUIBestScore;
	public GameObject m_rootMain;
	public GameObject m_objectChangeModeBtn;
	public GameObject m_objectShop;
	public GameObject getScorePanelRect;

	public ParticleSystem m_particleScore1;
	public ParticleSystem m_particleScore2;

	public Text m_textScore;
	public Text m_textBest;
	public Text m_textMessage;
	public Image m_imageBackground;

	int m_currentMode;
	int m_currentBird;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// The saved index must lie within m_listAgents, or UseBird throws. UseBird also writes the
		// index back.
		UseBird(PlayerPrefs.GetInt("currentBird", 0));
		m_currentMode = PlayerPrefs.GetInt("currentMode", 0);

		// Every mode but the saved one is unloaded, so only the current mode's level stays set up.
		for(int i = 0; i < m_listModes.Count; i++)
		{
			if(i != m_currentMode)
				m_listModes[i].Gamescene_Unloadlevel();
		}

		SetupLevel(true);
	}

	void Update()
	{
		FDGamesceneInstance mode = m_listModes[m_currentMode];

		mode.Gamescene_Update();

		// The mode keeps updating while unlocking; only mouse input is held back.
		if(m_isUnlocking)
			return;

		if(Input.GetMouseButtonDown(0))
			mode.Gamescene_ButtonDown();

		if(Input.GetMouseButtonUp(0))
			mode.Gamescene_ButtonUp();
	}

	//-------------------------------------
	// Modes
	//-------------------------------------
	public int GetMode()
	{
		return m_currentMode;
	}

	public int GetCurrentMode()
	{
		return GetMode();
	}

	public void ChangeMode(int mode)
	{
		// The old mode unloads before the index changes. SetupLevel then reads the new mode's best
		// score, because the key includes the mode.
		m_listModes[m_currentMode].Gamescene_Unloadlevel();

		m_currentMode = mode;
		PlayerPrefs.SetInt("currentMode", mode);

		SetupLevel(true);
	}

	public void SetupLevel()
	{
		SetupLevel(false);
	}

	/// <summary>
	/// Start and ChangeMode pass true here; the public overload passes false.
	/// </summary>
	void SetupLevel(bool hardreset)
	{
		currentScore = 0;
		setScoreText(0);
		m_textBest.text = "BEST " + GetBestScore();
		m_eState = GAME_STATE.IDLE;

		m_listModes[m_currentMode].Gamescene_Setuplevel(hardreset);
	}

	public void Die()
	{
		// The best score is saved before the mode's Die runs, so that handler already sees the new
		// best.
		m_eState = GAME_STATE.RESULTS;
		trySetHighScore();

		m_listModes[m_currentMode].Gamescene_Die();
	}

	//-------------------------------------
	// Score
	//-------------------------------------
	public int GetScore()
	{
		return currentScore;
	}

	public int GetLevel()
	{
		return currentScore;
	}

	public void Score(int points)
	{
		currentScore += points;
		setScoreText(currentScore);

		m_listModes[m_currentMode].Gamescene_Score();
	}

	public void setScoreText(int score)
	{
		m_textScore.text = "" + score;
	}

	string BestScoreKey
	{
		// One key per mode: mode 2 gives "bestscore2". A key never set reads as 0.
		get { return "bestscore" + m_currentMode; }
	}

	public int GetBestScore()
	{
		return PlayerPrefs.GetInt(BestScoreKey);
	}

	public void trySetHighScore()
	{
		if(currentScore > GetBestScore())
			PlayerPrefs.SetInt(BestScoreKey, currentScore);
	}

	public int LevelMode_GetPipesLeft
	{
		// The cast throws unless m_listModes[2] is an FDGamesceneLevelMode.
		get { return ((FDGamesceneLevelMode)m_listModes[2]).PipesLeft; }
	}

	public void LevelMode_ShowSuccess()
	{
		ShowMessage("SUCCESS!", 2);
	}

	public void ShowMessage(string message, int seconds)
	{
		m_textMessage.text = message;
		m_textMessage.gameObject.SetActive(true);

		// Cancelling first drops an earlier hide timer, so that timer cannot hide this newer
		// message early.
		LeanTween.cancel(m_textMessage.gameObject);
		LeanTween.delayedCall(m_textMessage.gameObject, seconds, HideMessage);
	}

	void HideMessage()
	{
		m_textMessage.gameObject.SetActive(false);
	}

	//-------------------------------------
	// Coins and birds
	//-------------------------------------
	public int GetCurrentCoins()
	{
		return PlayerPrefs.GetInt("coins");
	}

	public void AddCoins(int amount, bool isAnimated)
	{
		PlayerPrefs.SetInt("coins", GetCurrentCoins() + amount);
	}

	public void SubtractCoins(int amount)
	{
		PlayerPrefs.SetInt("coins", GetCurrentCoins() - amount);
	}

	public AgentBird GetCurrentShopBird()
	{
		return m_listAgents[m_currentBird];
	}

	public int GetCurrentShopPrice()
	{
		return HomeShopScene.instance.GetCurrentAgentPrice();
	}

	public void ConfirmBirdPurchase(int id)
	{
		SubtractCoins(m_listAgents[id].price);
		PlayerPrefs.SetInt("birdbought" + id, 1);
	}

	public void UseBird(int id)
	{
		m_currentBird = id;
		m_birdType = m_listAgents[id].type;
		PlayerPrefs.SetInt("currentBird", id);
	}

	public void ShowShop(bool show)
	{
		m_objectShop.SetActive(show);
	}

	//-------------------------------------
	// Looks
	//-------------------------------------
	public void CamBkgColorSetByHexCode(string cameraHex, string backgroundHex)
	{
		Color color;

		// The hex comes without '#'. A string that fails to parse leaves that colour as it was,
		// and each of the two is parsed on its own.
		if(ColorUtility.TryParseHtmlString("#" + cameraHex, out color))
			Camera.main.backgroundColor = color;

		if(ColorUtility.TryParseHtmlString("#" + backgroundHex, out color))
			m_imageBackground.color = color;
	}

	public Shader getShader(ShaderEnum shader)
	{
		return Shader.Find(shader == ShaderEnum.Diffuse ? "Diffuse" : "Transparent/Diffuse");
	}
}
