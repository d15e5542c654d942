using UnityEngine;

public class ZMover : MonoBehaviour
{
	public float 	currentSpeed = 1;
	public float	maxPosition = 11;
	public float	minusPosition = 20;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition += new Vector3(currentSpeed,0,0) * Time.deltaTime;

		// Wraps for leftward motion: at or below maxPosition, the object jumps right by
		// minusPosition (11 and 20 by default).
		if(transform.localPosition.x <= maxPosition)
		{
			transform.localPosition += new Vector3(minusPosition,0,0);
		}
	}
}
