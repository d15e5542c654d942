/*
 * Gives a block a random look when it starts and on each Reset call. One house material is picked
 * by weighted chance and applied to every object in m_houseObjects. The right bush, left bush and
 * trash then get fixed X and Y and a random Z between the house's Z minus 30 and -92.
 */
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
		// The value is 0 to 99. Values 41 to 99 (59 of 100) pick material 0, 31 to 40 (10 of 100)
		// pick material 2, and 0 to 30 (31 of 100) pick material 1, so the list needs at least
		// three entries.
		int _randomIndex = UnityEngine.Random.Range(0, 100);
		
		Material _houseMaterial = null;
		
		if(_randomIndex > 40)
		{
			_houseMaterial = m_listHouseMaterials[0];
		}
		else if(_randomIndex > 30)
		{
			_houseMaterial = m_listHouseMaterials[2];
		} 
		else
		{
			_houseMaterial = m_listHouseMaterials[1];
		}

		// Each object needs a Renderer component, because the material is set through GetComponent
		// without a null check.
		foreach (var _houseObject in m_houseObjects)
		{
			_houseObject.GetComponent<Renderer>().material = _houseMaterial;
		}
		
		m_objectBushRight.transform.localPosition = new Vector3(38.2f, -42, UnityEngine.Random.Range(m_objectHouse.transform.localPosition.z - 30, -92f));
		m_objectBushLeft.transform.localPosition = new Vector3(-32.2f, -42, UnityEngine.Random.Range(m_objectHouse.transform.localPosition.z - 30, -92f));
		m_objectTrash.transform.localPosition = new Vector3(19.2f, -42, UnityEngine.Random.Range(m_objectHouse.transform.localPosition.z - 30, -92f));
	}
}
