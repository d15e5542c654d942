/*
 * Handles a clone spawned by ZJCharacter.Jump. It runs right faster than its parent. It dies on
 * touching any collider not tagged "Player", reporting to the parent through DieClone, and it
 * scores and vanishes on a "Safe" trigger.
 */
using UnityEngine;

public class ZJCharacterClone : MonoBehaviour
{
	public float		m_currentSpeed = 1f;

	public ZJCharacter	m_currentParent;

	public GameObject	m_prefabParticles;
	public GameObject	m_prefabParticlesRed;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// x is m_currentSpeed + 4.5, so a parent speed of 4 gives 8.5; y is left to physics.
		if(HomeShopScene.instance.m_isInHome)
			GetComponent<Rigidbody2D>().velocity = new Vector3(0,GetComponent<Rigidbody2D>().velocity.y,0);
		else
			GetComponent<Rigidbody2D>().velocity = new Vector3(m_currentSpeed+4.5f,GetComponent<Rigidbody2D>().velocity.y,0);
	}

	public void Jump()
	{
		GetComponent<Rigidbody2D>().angularVelocity = -300f;
		// Update overwrites x on the next frame, so only the 12.5 vertical push lasts.
		GetComponent<Rigidbody2D>().velocity = new Vector3(m_currentSpeed,12.5f,0);
	}

	void OnCollisionEnter2D (Collision2D coll) 
	{
		if(coll.gameObject.tag != "Player")
		{
			m_currentParent.DieClone();

			gameObject.SetActive(false);

			// Makes 2–7 plain and 1–2 red particles; unlike the parent's, they are not tinted.
			for(int i = 0, count = UnityEngine.Random.Range(2,8) ; i < count ; i ++)
			{
				GameObject theObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabParticles.name,transform.position);
				theObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-1000f,1000f),UnityEngine.Random.Range(-1000f,1000f)));
			}

			for(int i = 0, count = UnityEngine.Random.Range(1,3) ; i < count ; i ++)
			{
				GameObject theObject = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabParticlesRed.name,transform.position);
				theObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-1000f,1000f),UnityEngine.Random.Range(-1000f,1000f)));
			}
		}
	}

	/// <summary>
	/// A scoring clone deactivates without calling DieClone, so it does not lower the parent's
	/// clone count.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll) {
		if(coll.gameObject.tag == "Safe")
		{
			GameScene.instance.Score(1);
			gameObject.SetActive(false);
		}
	}
}
