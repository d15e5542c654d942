using UnityEngine;
using UnityEngine.UI;

public class ModesEntry : MonoBehaviour
{
    public string m_strSaveFile;

    public Text m_textBestScore;

    public GameObject m_objectImage;

    public void Initialize()
	{
        int bestScore = PlayerPrefs.GetInt(m_strSaveFile);

        m_textBestScore.text = "BEST " + bestScore;

        LeanTween.cancel(gameObject);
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
