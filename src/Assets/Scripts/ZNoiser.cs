using UnityEngine;

public class ZNoiser : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Sets a new random offset within ±1.5 every frame, replacing the position rather than
		// adding to it.
		transform.localPosition = new Vector3(UnityEngine.Random.Range(-1.5f,1.5f),UnityEngine.Random.Range(-1.5f,1.5f),0);
	}
}
