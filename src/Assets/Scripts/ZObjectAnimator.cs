/*
 * Each time the object is enabled, starts a LeanTween chosen by animType; BOUNCE_SCALE and
 * BUTTON_SCALE_LOOP start nothing.
 */
using UnityEngine;

public class ZObjectAnimator : MonoBehaviour
{
	public ANIM_TYPE animType;

	public float value;
	public float time;
	public LeanTweenType tweenType;

	void OnEnable()
	{
		Vector2 beforeScale = transform.localScale;

		switch(animType)
		{
		case ANIM_TYPE.BOUNCE_SCALE:
			break;

		case ANIM_TYPE.BUTTON_ROTATE_LOOP:
			// Rotates to value degrees and back with a loop count of 2.
			LeanTween.rotateZ(gameObject, value, time).setEase(LeanTweenType.easeInOutElastic).setLoopPingPong().setLoopCount(2);
			break;

		case ANIM_TYPE.LOOP_ALPHA_INOUT:
			LeanTween.alpha(gameObject, value, time).setEase(tweenType).setLoopPingPong();
			break;

		case ANIM_TYPE.BUTTON_SCALE_LOOP:
			break;

		}
	}
}
