/*
 * Scrolls its object left at m_speed units a second between StartParallax and StopParallax; Reset
 * returns it to its local position from Awake and stops it.
 */
using UnityEngine;

public class Parallex : MonoBehaviour
{
	public float m_speed = 10f;

	bool m_isMoving;
	Vector3 m_startPosition;

	void Awake()
	{
		m_startPosition = transform.localPosition;
	}

	void Update()
	{
		if(m_isMoving)
			transform.localPosition += Vector3.left * m_speed * Time.deltaTime;
	}

	public void StartParallax()
	{
		m_isMoving = true;
	}

	public void StopParallax()
	{
		m_isMoving = false;
	}

	public void Reset()
	{
		transform.localPosition = m_startPosition;
		m_isMoving = false;
	}
}
