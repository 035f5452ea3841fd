/*
 * Holds the round's state for every level: game over or victory, whichever comes first. Also
 * spawns blood where a part is hit and sets hinge limits for the controllers.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance { get; set; }

    [HideInInspector] public bool isGameOver;
    [HideInInspector] public bool isVictory;

    [Header("Blood")]
    [SerializeField] private GameObject Blood;

    void Awake()
    {
        instance = this;
    }

    public void Gameover()
    {
        // A round that has already ended, either way, stays as it is.
        if (isGameOver || isVictory)
            return;

        isGameOver = true;
        print("Game over");
    }

    public void Victory()
    {
        if (isGameOver || isVictory)
            return;

        isVictory = true;
        print("Victory");
    }

    public void ShowBlood_Created(Vector3 _pos)
    {
        Instantiate(Blood, _pos, Quaternion.identity);
    }

    /// <summary>
    /// JointAngleLimits2D is a struct, so the limits are set on a copy that is assigned whole.
    /// </summary>
    public static void Change_HingeJoint_AngleLimits(HingeJoint2D _hingeJoint, float _min, float _max)
    {
        JointAngleLimits2D _limits = _hingeJoint.limits;
        _limits.min = _min;
        _limits.max = _max;
        _hingeJoint.limits = _limits;
    }
}
