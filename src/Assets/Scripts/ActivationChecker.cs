using UnityEngine;

public class ActivationChecker : MonoBehaviour {

	/// <summary>
	/// Any 2D trigger entering activates the PoleObject on this object or a parent, so one must
	/// exist there.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll)
	{
		GetComponentInParent<PoleObject>().Activate();
	}
}
