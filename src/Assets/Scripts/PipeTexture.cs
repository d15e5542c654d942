using UnityEngine;

/// <summary>
/// Pipe material, plus the tint score markers take when not the next pipe.
/// </summary>
[System.Serializable]
public struct PipeTexture
{
    [SerializeField] private Color m_PipeColor;
    [SerializeField] private Material m_TexMaterial;
    public Color PipeColor { get { return m_PipeColor; } }
    public Material TexMaterial { get { return m_TexMaterial; } }
}
