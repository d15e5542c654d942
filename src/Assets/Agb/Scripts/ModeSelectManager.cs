/*
 * Each time it is enabled, resets every ModesEntry in list order and colours it. The entry whose
 * position equals GameScene's current mode gets the selected colour and a looping pulse tween.
 * Entries at position 14 or later get the new-mode colour, and the rest get the default colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModeSelectManager : MonoBehaviour
{
    public Color m_selcetedColor;

    public Color m_defaultColor;

    public Color m_newModeDefaultColor;

    public List<ModesEntry> m_listOfModeEntries = new List<ModesEntry>();

    private int m_idx;

    void OnEnable()
    {
        m_idx = -1;
        int mode = GameScene.instance.GetCurrentMode();

        Debug.Log(m_listOfModeEntries.Count);

        foreach (ModesEntry modeEntry in m_listOfModeEntries)
        {
            m_idx++;

            // Initialize cancels earlier tweens and restores the scale, so repeated enables don't
            // stack pulses.
            modeEntry.Initialize();

            if (m_idx == mode)
            {
                modeEntry.HighlightMode(m_selcetedColor);

                LeanTween.scale(modeEntry.gameObject, modeEntry.transform.localScale + new Vector3(0.03f, 0.03f, 0.03f), 0.7f)
                    .setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
            }
            else if (m_idx >= 14)
            {
                modeEntry.HighlightMode(m_newModeDefaultColor);
            }
            else
            {
                modeEntry.HighlightMode(m_defaultColor);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
