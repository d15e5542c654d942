/*
 * Publishes the most recently awoken instance through the static instance field.
 */
using UnityEngine;

public class ZCameraMgr : MonoBehaviour
{
	public static ZCameraMgr instance;

	void Awake()
	{
		instance = this;
	}
}
