using UnityEngine;

public class ZRotator : MonoBehaviour
{
	public bool isWorld;
	public Vector3 speed;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// speed is in degrees per second per axis, applied in world or local axes.
		if(isWorld)
			transform.eulerAngles += speed * Time.deltaTime;
		else
			transform.localEulerAngles += speed * Time.deltaTime;
	}
}
