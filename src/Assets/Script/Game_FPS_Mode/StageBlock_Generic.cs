/*
 * Refresh gives the house a random material from the base class array if a house renderer is set.
 * It then places the right bush, left bush and trash at fixed X and Y with a random Z.
 */
using UnityEngine;

public class StageBlock_Generic : StageBlock
{
    [Space]
    [SerializeField] private Transform[] m_BlockObjects;

    [SerializeField] private Renderer m_HouseObjectRenderer;

    /// <summary>
    /// The enum order maps to m_BlockObjects slots: 0 is the right bush, 1 the left bush and 2 the
    /// trash.
    /// </summary>
    enum BlockObj
    {
        BushRight, BushLeft, Trash
    }

    public override void RefreshStageBlock()
    {
        if (m_HouseObjectRenderer != null)
        {
            m_HouseObjectRenderer.material = HouseMaterials[UnityEngine.Random.Range(0, HouseMaterials.Length)];
        }

        RandomizePosition(BlockObj.BushRight, 38.2f);
        RandomizePosition(BlockObj.BushLeft, -32.2f);
        RandomizePosition(BlockObj.Trash, 19.2f);
    }

    private void RandomizePosition(BlockObj _WhichObject, float _xPos)
    {
        Transform _blockObj = m_BlockObjects[(int)_WhichObject];

        // Z is random between the house's Z minus 30 and -92.
        _blockObj.localPosition = new Vector3(_xPos, -42, UnityEngine.Random.Range(m_HouseObjectRenderer.transform.localPosition.z - 30, -92f));
    }
}
