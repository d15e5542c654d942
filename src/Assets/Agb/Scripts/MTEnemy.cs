using UnityEngine;

/// <summary>
/// Holds only a movement direction value for the component.
/// </summary>
public class MTEnemy : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and shows it in the Inspector.
    /// </summary>
    public float m_moveDirection;
}
