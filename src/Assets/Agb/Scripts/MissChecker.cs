/*
 * Disables any object tagged "Arrow" that touches it. A physical collision also ends the game
 * through GameScene.Die, and a trigger contact does not.
 */
using UnityEngine;

public class MissChecker : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Arrow")
        {
            coll.gameObject.SetActive(false);
            GameScene.instance.Die();
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Arrow")
        {
            coll.gameObject.SetActive(false);
        }
    }
}
