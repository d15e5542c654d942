using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the shop button's label and image references. It has no behaviour itself.
/// </summary>
public class ZShopButton : MonoBehaviour
{
	public Text	m_textLabel;
	public Image	m_imageButtonImage;
	public Image	m_imageButtonOverlay;
	public Image	m_imageCharacterPortrait; 

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
