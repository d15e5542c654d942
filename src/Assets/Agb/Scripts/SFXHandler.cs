/*
 * Plays one clip from m_listAudio, chosen at random; integer Random.Range never returns Count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SFXHandler
{
    public List<AudioClip> m_listAudio;


    public void PlaySFX()
    {
        int random = Random.Range(0, m_listAudio.Count);
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_listAudio[random]);
    }

}
