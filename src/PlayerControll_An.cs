/*
 * Singleton that turns damage on a second ragdoll into cut parts and game over; the ragdoll is
 * made of BodyPartControll_An parts held in bodyList by fixed index. TouchEnemy cuts one part by
 * ID, Explore calls a part's Part_Explore and for some IDs also cuts a part, and
 * CheckCollision_To_Ground picks among these by impact value. Cutting both legs or a heavy hit
 * reaches Get_Man_Alone, which disables the joints holding the body and calls Gameover. Ahh_Clips
 * needs at least six clips here and seven for Son_Controll.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerControll_An : MonoBehaviour
{
    [Header("Player Status")]
    [HideInInspector] public bool isBlood;
    [SerializeField] private GameObject Total_Blood_Effect;
    [HideInInspector] public bool isGhim = false;

    [Header("Accident")]
    public Transform Body_out;
    private float Time_When_Accident;

    [Header("Screem Sound")]
    public AudioClip[] Ahh_Clips;
    private int ArrowCount;

    private float Time_When_Accident_Delay = 0.2f;

    [Header("Arrow Attack")]
    [SerializeField] private int ArrowToDie = 5;

    public static PlayerControll_An instance { get; set; }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        isBlood = GlobalValue.isBlood;
    }

    /// <summary>
    /// Counts the same way as the JiangShi controller: part ID 1 adds two, other parts add one, and
    /// the game ends when the count exceeds ArrowToDie.
    /// </summary>
    public void TouchArrow_NoBloods(int _id)
    {
        if (_id == 1)
        {
            ArrowCount += 2;
        }
        else
        {
            ArrowCount++;
        }
      
        if (ArrowCount > ArrowToDie && !GameManager.instance.isGameOver)
        {
            SoundManager.instance.sound(Ahh_Clips[3]);

            if(!isBlood)
            {
                print("Arrow killed me");
                GameManager.instance.ShowBlood_Created(bodyList[1].transform.position);
                TouchEnemy_NoBloods(0);
            }
            GameManager.instance.Gameover();
        }
        else if (!GameManager.instance.isGameOver)
        {
            SoundManager.instance.sound(Ahh_Clips[0]);
        }
    }

    public void TouchEnemy_NoBloods(int _id)
    {
        // Skipped once the game is over; it uses scream clip 5, and the ID is not used.
        if (GameManager.instance.isGameOver) return;
        print("body break");
        Get_Man_Alone();
        Total_Blood_Effect.SetActive(true);

        SoundManager.instance.sound(Ahh_Clips[5]);

        GameManager.instance.Gameover();
    }

    // Player touchEnemy cho AN
    public void TouchEnemy(int _id)
    {
        // Even IDs only mark the part as cut and scream, and ID 0 also ends the game. Odd IDs cut
        // the part out, drop its joints and, for limbs, set an arm or leg flag. IDs outside 0–9 do
        // nothing.
        switch (_id)
        {
            case 0:
                print("body break");
                bodyList[0].isCutted = true;
                Sound_Random_Ahh_Clips();
                GameManager.instance.Gameover();
                break;
            case 1:
                bodyList[1].Cut_Out();
                bodyList[1].myHingeJoints[0].enabled = false;
                Get_Man_Alone();
               
                GameManager.instance.Gameover();
                break;
            case 2:
                bodyList[2].isCutted = true;
                Sound_Random_Ahh_Clips();
                break;
            case 3:
                bodyList[3].Cut_Out();
                bodyList[3].myHingeJoints[0].enabled = false;
                bodyList[3].myHingeJoints[1].enabled = false;
                bodyList[3].mySpringJoints[0].enabled = false;
                isArm_out_L = true;
                checkCut_All_Arm_Leg();
                break;
            case 4:
                bodyList[4].isCutted = true;
                Sound_Random_Ahh_Clips();
                break;
            case 5:
                bodyList[5].Cut_Out();
                bodyList[5].myHingeJoints[0].enabled = false;
                bodyList[5].myHingeJoints[1].enabled = false;
                bodyList[5].mySpringJoints[0].enabled = false;
                isArm_out_R = true;
                checkCut_All_Arm_Leg();
                break;
            case 6:
                bodyList[6].isCutted = true;
                Sound_Random_Ahh_Clips();
                break;
            case 7:
                bodyList[7].Cut_Out();
                bodyList[7].myHingeJoints[0].enabled = false;
                bodyList[7].myHingeJoints[1].enabled = false;
                // The legs are also held by the two springs on part 11: ID 7 drops the first and
                // ID 9 the second.
                bodyList[11].mySpringJoints[0].enabled = false;
                isLeg_out_L = true;
                checkCut_All_Arm_Leg();
                break;
            case 8:
                bodyList[8].isCutted = true;
                Sound_Random_Ahh_Clips();
                break;
            case 9:
                bodyList[9].Cut_Out();
                bodyList[9].myHingeJoints[0].enabled = false;
                bodyList[10].myHingeJoints[1].enabled = false;
                bodyList[11].mySpringJoints[1].enabled = false;
                isLeg_out_R = true;
                checkCut_All_Arm_Leg();
                break;
            
        }
    }

    [Header("Player Body Status")]
    bool isArm_out_L = false;
    bool isArm_out_R = false;
    bool isLeg_out_L = false;
    bool isLeg_out_R = false;
    private void checkCut_All_Arm_Leg()
    {
        // Only the leg flags end the game: cutting ID 7 and then ID 9 frees the body on the second
        // cut.
        if ( isLeg_out_L && isLeg_out_R)
        {
            Get_Man_Alone();
            GameManager.instance.Gameover();
        }
    }

    public void Sound_Random_Ahh_Clips()
    {
        // Random.Range with ints excludes the upper bound, so clips 0–4 are picked; nothing plays
        // after game over.
        int _ranNum = Random.Range(0, 5);
        if (!GameManager.instance.isGameOver)
        {
            SoundManager.instance.sound(Ahh_Clips[_ranNum]);
        }
    }

    public void Ghim_EnemyDrag()
    {
        isGhim =true;
        GameManager.instance.Gameover();
        Get_Man_Alone();
        SoundManager.instance.sound(Ahh_Clips[5]);
    }

    private void Get_Man_Alone()
    {
        // Gameover is called first. The joint steps still run if the game was already over, and
        // repeating them leaves the joints as they were.
        GameManager.instance.Gameover();
        bodyList[3].myHingeJoints[1].enabled = false;
        bodyList[5].myHingeJoints[1].enabled = false;
        bodyList[7].myHingeJoints[1].enabled = false;
        bodyList[10].myHingeJoints[1].enabled = false;
        bodyList[11].mySpringJoints[0].enabled = false;
        bodyList[11].mySpringJoints[1].enabled = false;

        bodyList[0].mySpringJoints[0].enabled = false;
        bodyList[3].mySpringJoints[0].enabled = false;
        bodyList[5].mySpringJoints[0].enabled = false;
        bodyList[0].myHingeJoints[0].enabled = false;

        Duoi_Chan_When_Alone();
    }


    private void Duoi_Chan_When_Alone()
    {
        // Removes the angle limits from the first hinge of parts 2, 4, 6, 7, 8 and 9.
        bodyList[2].myHingeJoints[0].useLimits = false;
        bodyList[4].myHingeJoints[0].useLimits = false;

        bodyList[6].myHingeJoints[0].useLimits = false;
        bodyList[7].myHingeJoints[0].useLimits = false;

        bodyList[8].myHingeJoints[0].useLimits = false;
        bodyList[9].myHingeJoints[0].useLimits = false;
    }



    public void Explore(int _id)
    {
        print("PlayerControll explore ID = " + _id);
        switch (_id)
        {
            // After Part_Explore on part 0, parts 1, 2, 4, 6 and 8 lose their first hinge before
            // the body is freed.
            case 0:
                bodyList[0].Part_Explore();
                bodyList[1].myHingeJoints[0].enabled = false;
                bodyList[2].myHingeJoints[0].enabled = false;
                bodyList[4].myHingeJoints[0].enabled = false;
                bodyList[6].myHingeJoints[0].enabled = false;
                bodyList[8].myHingeJoints[0].enabled = false;
                Get_Man_Alone();
                break;
            case 1:
                bodyList[1].Part_Explore();
                TouchEnemy(1);
                break;
            // Even IDs 2–8 call Part_Explore and then cut the next odd part through TouchEnemy;
            // odd IDs 3–9 only call Part_Explore and set the flag.
            case 2:
                bodyList[2].Part_Explore();
                bodyList[2].myHingeJoints[0].enabled = false;
                TouchEnemy(3);
                isArm_out_L = true;
                checkCut_All_Arm_Leg();
                break;
            case 3:
                bodyList[3].Part_Explore();
                isArm_out_L = true;
                break;
            case 4:
                bodyList[4].Part_Explore();
                TouchEnemy(5);
                isArm_out_R = true;
                checkCut_All_Arm_Leg();
                break;
            case 5:
                bodyList[5].Part_Explore();
                isArm_out_R = true;
                break;
            case 6:
                bodyList[6].Part_Explore();
                TouchEnemy(7);
                isLeg_out_L = true;
                checkCut_All_Arm_Leg();
                break;
            case 7:
                bodyList[7].Part_Explore();
                isLeg_out_L = true;
                break;
            case 8:
                bodyList[8].Part_Explore();
                TouchEnemy(9);
                isLeg_out_R = true;
                checkCut_All_Arm_Leg();
                break;
            case 9:
                bodyList[9].Part_Explore();
                isLeg_out_R = true;
                break;




            // Frees the body, runs Explore for parts 1–9 and then for part 0. Along the way
            // Explore(6) and Explore(8) set both leg flags, so the leg check frees the body and
            // calls Gameover again before the final call.
            case -1:
                Get_Man_Alone();
                for (int i = 1; i <= 9; i++)
                {
                    Explore(i);
                }
                Explore(0);
                GameManager.instance.Gameover();
                break;
        }
    }

    /// <summary>
    /// Indexed from 0 to 12 here and in Son_Controll, so the list needs at least 13 parts in a
    /// fixed order.
    /// </summary>
    public List<BodyPartControll_An> bodyList = new List<BodyPartControll_An>();

    public void CheckCollision_To_Ground(float _myCoVel)
    {
        // The thresholds are strict. With blood on, 50 calls Explore(1), 35 cuts part 1 and 25
        // cuts a random limb. Without blood, values above 30 take the no-blood path with blood
        // shown at part 0, and anything lower does nothing.
        if (_myCoVel > 45)
        {
            if (isBlood)
            {
                Explore(1);
            }
            else
            {
                TouchEnemy_NoBloods(0);
                GameManager.instance.ShowBlood_Created(bodyList[0].transform.position);
            }
        }
        else if (_myCoVel > 30)
        {
            if (isBlood)
            {
                TouchEnemy(1);
            }
            else
            {
                TouchEnemy_NoBloods(0);
                GameManager.instance.ShowBlood_Created(bodyList[0].transform.position);
            }
        }
        else if (_myCoVel > 20)
        {
            if(isBlood)
            {
                Random_TouchEnemy();
            }
        }
    }

    void Random_TouchEnemy()
    {
        // Picks 0–3 with equal odds, each mapped to a limb cut with ID 3, 5, 7 or 9.
        int _rand = Random.Range(0, 4);
        switch (_rand)
        {
            case 0:
                TouchEnemy(3);
                break;
            case 1:
                TouchEnemy(5);
                break;
            case 2:
                TouchEnemy(7);
                break;
            case 3:
                TouchEnemy(9);
                break;
        }
    }
}
