using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour 
{
	[SerializeField] private GameObject[] m_houseObjects;

    public GameObject m_objectHouse;
	public GameObject m_objectHouseGreen;
	public GameObject m_objectBushLeft;
	public GameObject m_objectBushRight;
	public GameObject m_objectBushFrontLeft;
	public GameObject m_objectBushFrontRight;
	public GameObject m_objectStone1;
	public GameObject m_objectStone2;
	public GameObject m_objectStone3;
	public GameObject m_objectTrash;
	public List<Material> m_listHouseMaterials;
		
	void Start () 
	{
		Reset();
	}
	
	void Update () 
	{
		
	}
	
	public void Reset()
	{
		int _randomIndex = UnityEngine.Random.Range(0, 100);
		
		Material _tempHouseController = null;
		
		if(_randomIndex > 40)
		{
			_tempHouseController = m_listHouseMaterials[0];
		}
		else if(_randomIndex > 30)
		{
			_tempHouseController = m_listHouseMaterials[2];
		} 
		else
		{
			_tempHouseController = m_listHouseMaterials[1];
		}

		foreach (var _houseMat in m_houseObjects)
		{
			_houseMat.GetComponent<Renderer>().material = _tempHouseController;
		}
		
		m_objectBushRight.transform.localPosition = new Vector3(38.2f, -42, UnityEngine.Random.Range(m_objectHouse.transform.localPosition.z - 30, -92f));
		m_objectBushLeft.transform.localPosition = new Vector3(-32.2f, -42, UnityEngine.Random.Range(m_objectHouse.transform.localPosition.z - 30, -92f));
		m_objectTrash.transform.localPosition = new Vector3(19.2f, -42, UnityEngine.Random.Range(m_objectHouse.transform.localPosition.z - 30, -92f));
	}
}
