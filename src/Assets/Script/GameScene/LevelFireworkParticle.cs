/*
 * Each time the object is enabled, it restarts a coroutine that gives particles a random start
 * colour. The coroutine then waits one system duration and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class LevelFireworkParticle : MonoBehaviour
{
    [SerializeField] private ParticleSystem m_ParticleSystem;
    [SerializeField] private Color[] m_ColorChoices;

    private void OnEnable() 
    {
        StopCoroutine("AutoDestroy");
        StartCoroutine("AutoDestroy");
    }

    private IEnumerator AutoDestroy()
    {
        var _main = m_ParticleSystem.main;

        var _color1 = m_ColorChoices[Random.Range(0, m_ColorChoices.Length)];
        var _color2 = _color1;
        // Start colours range between a 35% alpha copy of the pick and the full colour.
        _color2.a = 0.35f;

        _main.startColor = new ParticleSystem.MinMaxGradient(_color2, _color1);

        yield return new WaitForSeconds(m_ParticleSystem.main.duration);
        gameObject.SetActive(false);
    }
}
