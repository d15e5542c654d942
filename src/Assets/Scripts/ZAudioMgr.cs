/*
 * Plays one-shot clips through one shared AudioSource, added on first use; each call resets its
 * pitch.
 */
using UnityEngine;

public class ZAudioMgr : ZSingleton<ZAudioMgr>
{
	public AudioSource m_audioSource;

	public void PlaySFX(AudioClip clip, float pitch = 1f)
	{
		if(m_audioSource == null)
			m_audioSource = gameObject.AddComponent<AudioSource>();

		m_audioSource.pitch = pitch;
		m_audioSource.PlayOneShot(clip);
	}
}
