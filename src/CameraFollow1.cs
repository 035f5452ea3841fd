/*
 * Keeps the camera over its target on x and y.
 */
using UnityEngine;

public class CameraFollow1 : MonoBehaviour
{
    public static CameraFollow1 instance { get; set; }

    [SerializeField] private Transform target;

    void Awake()
    {
        instance = this;
    }

    void LateUpdate()
    {
        if (target == null)
            return;

        Vector3 _pos = transform.position;
        _pos.x = target.position.x;
        _pos.y = target.position.y;
        transform.position = _pos;
    }

    public void Update_Target(Transform _target)
    {
        target = _target;
    }
}
