/*
 * Tells whether ground lies under this point, for the controllers that have no ground points of
 * their own.
 */
using UnityEngine;

public class CheckForGround : MonoBehaviour
{
    [SerializeField] private float groundRadius = 0.2f;
    [SerializeField] private LayerMask whatIsGround;

    /// <summary>
    /// True while any collider on whatIsGround lies within groundRadius of this point.
    /// </summary>
    public bool isOnGroundCheck()
    {
        return Physics2D.OverlapCircleAll(transform.position, groundRadius, whatIsGround).Length > 0;
    }
}
