/*
 * After an optional startDelay, starts an endless ping-pong tween that shifts the object by
 * positionChange over duration, optionally also shrinking its Y scale by 0.06.
 */
using UnityEngine;

public class ZJumper : MonoBehaviour
{
	public float duration;
	public Vector3 positionChange;
	public LeanTweenType easeType;
	public float startDelay;
	public bool isScale = false;
	// Use this for initialization
	void Start ()
	{		
		if(startDelay > 0)
			LeanTween.delayedCall(startDelay, Move);
		else
			Move();
	}

	public void Move()
	{
		// The target comes from the position at the time Move is called.
		LeanTween.moveLocal(gameObject, transform.localPosition + positionChange, duration).setLoopPingPong().setEase(easeType);

		if(isScale)
		{
			LeanTween.scaleY(gameObject, transform.localScale.y - 0.06f, duration).setLoopPingPong().setEase(LeanTweenType.easeInOutExpo);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
