/*
 * Runs a character shop screen that browses GameScene.instance.m_listAgents, shows each
 * character's portrait, name, description and number, and buys or picks one. Ownership is kept in
 * PlayerPrefs: "currentAgentUnlocked" is the index of the one character now for sale,
 * "birdbought<index>" marks owned ones, and "currentAgentSelected" is the last index shown.
 * Characters can only be bought in list order. Start seeds these keys on first run and then calls
 * UpdateChar. CharNext and CharPrev wrap the index and call UpdateChar again, and PlayButton buys,
 * closes the shop, or plays an error sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeShopScene : MonoBehaviour
{
    public static HomeShopScene instance;

    public Image m_imageChar;

    public Text m_textName;

    public Text m_textDesc;

    public Text m_textAgentNo;

    public Text m_textPrice;

    public Image m_imagePlay;

    /// <summary>
    /// Index of the character now for sale. It starts at 1 because character 0 is given for free,
    /// and each purchase raises it by one.
    /// </summary>
    private int m_currentCharUnlocked;

    public Sprite m_spriteBought;

    public Sprite m_spritePlay;

    public Sprite m_spriteBuy;

    public int m_currentCharIndex;

    public bool m_isInHome = true;

    void Start()
    {
        instance = this;
        m_currentCharIndex = 0;
        m_loadingIndex = 0;

        // On first run, character 0 is marked owned and character 1 becomes the first one for
        // sale.
        if(PlayerPrefs.HasKey("currentAgentUnlocked") == false)
        {
            PlayerPrefs.SetInt("currentAgentUnlocked", 1);
            PlayerPrefs.SetInt("birdbought0", 1);
            m_currentCharUnlocked = 1;
        }
        else
        {
            m_currentCharUnlocked = PlayerPrefs.GetInt("currentAgentUnlocked");
        }

        if (PlayerPrefs.HasKey("currentAgentSelected") == false)
        {
            PlayerPrefs.SetInt("currentAgentSelected", 0);
            m_currentAgentSelected = 0;
        }
        else
        {
            m_currentAgentSelected = PlayerPrefs.GetInt("currentAgentSelected");
        }

        // Resumes on the last character shown. UpdateChar indexes the agent list with this value,
        // so it must be within the list.
        m_currentCharIndex = m_currentAgentSelected;


        UpdateChar();
        // Starts a loop that reschedules itself for as long as this object lives.
        UpdateLoad();
        m_isInHome = true;
    }

    public List<Image> m_imageLoading;

    private int m_loadingIndex;

    public Sprite m_imageLoadLit;

    public Sprite m_imageLoadOff;

    /// <summary>
    /// Lights one of the first three m_imageLoading images and dims the others, stepping 0, 1, 2
    /// and back to 0 every 0.69 s through a LeanTween delayed call. The list needs at least three
    /// images.
    /// </summary>
    void UpdateLoad()
    {
        for(int i = 0; i < 3; i++)
        {
            m_imageLoading[i].sprite = m_imageLoadOff;
        }

        m_imageLoading[m_loadingIndex].sprite = m_imageLoadLit;

        m_loadingIndex++;

        if(m_loadingIndex >= 3)
        {
            m_loadingIndex = 0;
        }

        LeanTween.delayedCall(gameObject, 0.69f, UpdateLoad);
    }

    public int GetCurrentAgentUnlocked()
	{
        return m_currentCharUnlocked;
	}

    /// <summary>
    /// Once every character is bought (for example 5 agents with unlocked index 5), this returns
    /// 9999 instead of reading past the end of the list.
    /// </summary>
    public int GetCurrentAgentPrice()
	{
        if(HomeShopScene.instance.GetCurrentAgentUnlocked() >= GameScene.instance.m_listAgents.Count)
		{
            return 9999;
		}
        else
		{
            return GameScene.instance.m_listAgents[m_currentCharUnlocked].price;
        }
	}

    public AudioClip m_audioButton;

    public AudioClip m_audioConfirm;

    public AudioClip m_audioUnlock;

    public AudioClip m_audioWrong;

    public void PlayButton()
	{
        // Buying needs two things: the shown character must be the one for sale, and the coins
        // must cover its price.
        if(m_currentCharUnlocked == m_currentCharIndex && GameScene.instance.GetCurrentCoins() >= GameScene.instance.m_listAgents[m_currentCharIndex].price)
        {
            m_imagePlay.sprite = m_spritePlay;
            m_imageChar.color = Color.white;
            m_textPrice.gameObject.SetActive(false);

            PlayerPrefs.SetInt("birdbought" + m_currentCharIndex, 1);

            m_currentCharUnlocked++;

            PlayerPrefs.SetInt("currentAgentUnlocked", m_currentCharUnlocked);

            // Take money out
            GameScene.instance.SubtractCoins(GameScene.instance.m_listAgents[m_currentCharIndex].price);
            PlayerPrefs.Save();

            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioUnlock);

            // After a purchase the shop stays open with the Play sprite. A second press finds the
            // character owned and takes the branch below, which closes the shop.
            m_isInHome = false;
            GameScene.instance.m_isUnlocking = false;
        }
        else if (PlayerPrefs.GetInt("birdbought" + m_currentCharIndex) >= 1)
		{
            gameObject.SetActive(false);

            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioConfirm);

            m_isInHome = false;
            GameScene.instance.m_isUnlocking = false;
        }
        else
		{
            // The character is not for sale yet, or the coins are too few.
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioWrong);
        }
	}

    public int m_currentAgentSelected;

    /// <summary>
    /// Shows one of three states. The character for sale gets a grey portrait, the Buy sprite and
    /// its price. An owned character gets a white portrait and the Play sprite. A character beyond
    /// the one for sale gets a grey portrait, m_spriteBought and no price.
    /// </summary>
    public void UpdateChar()
    {
        AgentBird agentBird = GameScene.instance.m_listAgents[m_currentCharIndex];
        m_currentAgentSelected = m_currentCharIndex;

        m_imageChar.sprite = agentBird.imagePortrait;
        m_textName.text = agentBird.name;
        m_textDesc.text = agentBird.desc;
        m_textAgentNo.text = agentBird.agentno;

        if (m_currentCharUnlocked == m_currentCharIndex)
        {
            m_imagePlay.sprite = m_spriteBuy;
            m_imageChar.color = Color.gray;
            m_textPrice.text = "BUY " + agentBird.price;
            m_textPrice.gameObject.SetActive(true);
        }
        else
        {
            if (PlayerPrefs.GetInt("birdbought" + m_currentCharIndex) >= 1)
            {
                m_imagePlay.sprite = m_spritePlay;
                m_imageChar.color = Color.white;
                m_textPrice.gameObject.SetActive(false);
            }
            else
            {
                m_imagePlay.sprite = m_spriteBought;
                m_imageChar.color = Color.gray;
                m_textPrice.gameObject.SetActive(false);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Moves forward with wrap-around, for example index 3 of 4 agents goes to 0. It saves whatever
    /// index is shown, owned or not.
    /// </summary>
    public void CharNext()
    {
        m_currentCharIndex++;

        if(m_currentCharIndex >= GameScene.instance.m_listAgents.Count)
        {
            m_currentCharIndex = 0;
        }

        m_currentAgentSelected = m_currentCharIndex;


        PlayerPrefs.SetInt("currentAgentSelected", m_currentCharIndex);

        UpdateChar();
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
    }

    /// <summary>
    /// Moves back with wrap-around, from 0 to the last agent.
    /// </summary>
    public void CharPrev()
    {
        m_currentCharIndex--;

        if(m_currentCharIndex < 0)
        {
            m_currentCharIndex = GameScene.instance.m_listAgents.Count - 1;
        }

        m_currentAgentSelected = m_currentCharIndex;

        PlayerPrefs.SetInt("currentAgentSelected", m_currentCharIndex);

        UpdateChar();
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
    }
}
