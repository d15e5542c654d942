/*
 * Base for stage blocks: enabling one re-randomizes it through the subclass's RefreshStageBlock.
 */
using UnityEngine;

public abstract class StageBlock : MonoBehaviour
{
    [SerializeField] private Material[] m_HouseMaterials;
    public Material[] HouseMaterials { get { return m_HouseMaterials; } }

    private void OnEnable()
    {
        RefreshStageBlock();
    }

    public abstract void RefreshStageBlock();
}
