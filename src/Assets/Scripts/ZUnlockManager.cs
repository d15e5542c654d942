/*
 * Runs the unlock popup as a timed chain. ShowUnlock stores the item id and drops the gift in
 * beside a price label. UnlockBirdAnim shows that item's child object, grows the unlock root over
 * 1.5 s and confirms the purchase with GameScene. The tween's completion runs UnlockBirdAnim2, and
 * 3 s later UnlockBirdAnim3 reveals the play and share buttons. PlayFromUnlock equips the item and
 * returns GameScene to IDLE, while CloseButton hides the popup and calls ShowShop(false); m_itemId
 * carries the item through every step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUnlockManager : ZSingleton<ZUnlockManager>
{
	public GameObject	m_rootUnlock;
	public GameObject	m_rootUnlockObject;

	public GameObject	m_objectPanindaButton;
	public GameObject	m_objectCloseButton;

	public GameObject	m_objectGift;
	public GameObject	m_objectCelebrationParticle;

	public GameObject	m_objectUnlockPlayButton;
	public GameObject	m_objectShareUnlock;

	public Sprite		m_currentUnlockImage;

	public GameObject	m_unlockBackgroundImage;

	public AudioClip	m_audioSwoosh;
	public AudioClip	m_audioWinSpacey;
	public AudioClip	m_audioSuccess;
	public AudioClip	m_audioButton;

	public Text		m_textUnlockText;
	public Text 		m_textPaninda;
	public Text 		m_textUnlock;
	public Text		m_textItemUnlocked;

	public int		m_itemId;



	// Use this for initialization
	void Awake ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if(Input.GetKeyDown(KeyCode.P))
		{
			// Pressing P opens the popup for item 1 at price 1.
			ShowUnlock(1,1);
		}
	}

	public void CloseButton()
	{
		m_rootUnlockObject.gameObject.SetActive(false);
		m_rootUnlock.gameObject.SetActive(false);
		GameScene.instance.ShowShop(false);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
	}

	public void UnlockBirdAnim ()
	{
		// Leaves only the chosen item's child visible before the root grows.
		BuyBirdFromScreen(m_itemId);

		m_objectGift.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);

		m_rootUnlockObject.gameObject.SetActive(true);
		LeanTween.alpha(m_objectGift,0,0.75f);
		// Grows from the zero scale set in ShowUnlock up to 40; the completion drives the next
		// step.
		LeanTween.scale(m_rootUnlockObject,new Vector3(40,40,40),1.5f).setOnComplete(UnlockBirdAnim2).setEase(LeanTweenType.easeOutExpo);

		m_textPaninda.text = "";
		m_objectPanindaButton.SetActive(false);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
		GameScene.instance.ConfirmBirdPurchase(m_itemId);
	}

	void UnlockBirdAnim2 ()
	{
		m_textPaninda.text = "UNLOCKED!";

		LeanTween.scale(m_textPaninda.gameObject,new Vector3(0.7f,0.7f,0.7f),0.2f).setEase(LeanTweenType.easeInOutCubic).setLoopCount(2).setLoopPingPong();
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
		LeanTween.delayedCall(3,UnlockBirdAnim3);

		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSuccess);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioWinSpacey);


		// Disabling and then enabling re-runs the object's enable logic, so repeated unlocks
		// replay the celebration.
		m_objectCelebrationParticle.gameObject.SetActive(false);
		m_objectCelebrationParticle.gameObject.SetActive(true);

	}

	void UnlockBirdAnim3 ()
	{
		m_objectUnlockPlayButton.SetActive(true);
		LeanTween.scale(m_objectUnlockPlayButton,new Vector3(0.18f,0.18f,0.18f),0.2f).setEase(LeanTweenType.easeInOutCubic).setLoopCount(2).setLoopPingPong();
		m_objectShareUnlock.SetActive(true);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
	}

	public void PlayFromUnlock()
	{
		m_rootUnlockObject.gameObject.SetActive(false);
		m_rootUnlock.SetActive(false);
		m_objectCelebrationParticle.gameObject.SetActive(false);
		// Brings back the score, best-score and main UI roots and the mode button.
		GameScene.instance.m_rootUIScore.gameObject.SetActive(true);
		GameScene.instance.m_rootUIBestScore.gameObject.SetActive(true);
		GameScene.instance.m_rootMain.gameObject.SetActive(true);

		LeanTween.alpha(m_unlockBackgroundImage,0,0.2f);
		GameScene.instance.UseBird(m_itemId);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
		GameScene.instance.m_objectChangeModeBtn.SetActive(true);
		GameScene.instance.m_eState = GAME_STATE.IDLE;
	}


	/*
	 * Show unlock popup
	 */
	public void ShowUnlock(int p_itemId,int p_price)
	{
		// Resets each popup element so that a reopened popup starts from the same state.
		m_textPaninda.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-117);

		m_objectGift.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);

		m_rootUnlockObject.transform.localScale = Vector3.zero;
		m_objectShareUnlock.SetActive(false);

		m_objectGift.transform.localPosition = new Vector3(0,80,0);
		m_rootUnlock.SetActive(true);
		// The gift drops from y 80 to 20 with a bounce over 0.5 s.
		LeanTween.moveLocal(m_objectGift , m_objectGift.transform.localPosition - new Vector3(0,60,0),0.5f).setEase(LeanTweenType.easeOutBounce);
		m_textUnlockText.text = p_price + " FLIPS";
		m_objectUnlockPlayButton.SetActive(false);

		m_textPaninda.text = "UNLOCK NOW!";
		m_textItemUnlocked.text = "";
		m_objectPanindaButton.SetActive(true);

		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);

		// Later steps read this id: BuyBirdFromScreen, ConfirmBirdPurchase and UseBird.
		m_itemId = p_itemId;
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioSwoosh);
	}

	public void BuyBirdFromScreen(int p_itemId)
	{
		// p_itemId must be below childCount for the GetChild call after this loop.
		for (int i = 0; i < m_rootUnlockObject.transform.childCount; i++) 
		{
			m_rootUnlockObject.transform.GetChild(i).gameObject.SetActive (false);
		}

		m_rootUnlockObject.transform.GetChild(p_itemId).gameObject.SetActive (true);
	}
}
