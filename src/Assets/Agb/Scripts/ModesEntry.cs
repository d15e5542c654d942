/*
 * Shows one mode's best score, read from PlayerPrefs under m_strSaveFile, and tints its image when
 * highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModesEntry : MonoBehaviour
{
    public string m_strSaveFile;

    public Text m_textBestScore;

    public GameObject m_objectImage;

    private Vector3 m_normalScale;
    private bool m_isInit = false;

    public void Initialize()
	{
        // The scale is captured only on the first call. Later calls can then restore the normal
        // size after a pulse tween. A missing score key reads as 0.
        if (!m_isInit)
        {
            m_normalScale = transform.localScale;
            m_isInit = true;
        }

        int bestScore = PlayerPrefs.GetInt(m_strSaveFile);

        m_textBestScore.text = "BEST " + bestScore;

        LeanTween.cancel(gameObject);
        transform.localScale = m_normalScale;
    }

    public void HighlightMode(Color p_color)
	{
        m_objectImage.GetComponent<Image>().color = p_color;
	}

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
