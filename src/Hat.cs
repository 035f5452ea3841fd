/*
 * When a joint on this object breaks, the object is reparented under the JiangShi controller's
 * Body_out transform.
 */
using UnityEngine;

public class Hat : MonoBehaviour
{
    private bool isBreak = false;
    private void OnJointBreak2D(Joint2D brokenJoint)
    {
        if (isBreak) return;
        After_Break();
    }

    private void After_Break()
    {
        transform.parent = JiangShi_Control.instance.Body_out;
    }
}
