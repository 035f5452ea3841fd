/*
 * Drives the JiangShi ragdoll as a singleton. Update turns arrow, Z, C and up-arrow presses into
 * flags, and FixedUpdate turns those flags into walking force, lean torque, an upright-restoring
 * torque and a shrinking leg joint until the game ends. Body parts in bodyList call the hit
 * methods, which count arrows or free the body through Get_Man_Alone and then call
 * GameManager.Gameover. Steps index bodyList and each part's joint arrays by fixed position, so
 * the list needs at least 15 parts in a set order, and Ahh_Clips needs at least four clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class JiangShi_Control : MonoBehaviour
{
    [HideInInspector] public bool isBlood;
    [Header("Player Status")]
    [SerializeField] private GameObject Total_Blood_Effect;
    [HideInInspector] public bool isGhim = false;

    [Header("Waking")]
    [SerializeField] private Vector3 forceVector;
    [SerializeField] private float forceMag;
    private Vector3 forceJump;
    private Vector3 forceJumpBack;
    private bool goRight = false, goLeft = false, goRightOn=false, goLeftOn = false;

    [Header("Rotate")]
    [SerializeField] private float Speed_rot;
    private bool leanBack = false, leanForward = false, leanBackOn = false, leanForwardOn = false;
    private bool autoStandOn = false;
    private Vector3 Vector3_tam;

    [Header("Ground check")]
    [SerializeField] private  CheckForGround groundChecker;

    [Header("Change Leg Length")]
    [SerializeField] private float[] leng_min_max;
    [SerializeField] private float speed_change_leng;
    private float leng_current = 0;
    private bool Leg_short = false, Leg_short_on = false;


    [Header("Screem Sound")]
    public AudioClip[] Ahh_Clips;
    private int ArrowCount;

    [Header("Body Part")]
    public Transform Body_out;

    [Header("Auto Stand")]
    [SerializeField] private float Speed_AutoStand = 5;
    private bool autoStand = true;

    [Header("Arrow Attack")]
    [SerializeField] private int ArrowToDie = 5;

    public List<Body_Part_JiangShi> bodyList = new List<Body_Part_JiangShi>();

    public static JiangShi_Control instance { get; set; }
  
    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        // The walking force is forceVector's direction scaled to forceMag: (1,1,0) with forceMag
        // 10 gives about (7.07,7.07,0), and the backward force mirrors x to (-7.07,7.07,0).
        forceJump = forceVector.normalized * forceMag;
        forceJumpBack = forceJump;
        forceJumpBack.x *= -1;
        isBlood = GlobalValue.isBlood;

    }

    // Update is called once per frame
    void Update()
    {
        // Key down and up events are read here, once per frame, because they can be missed in
        // FixedUpdate; physics work stays in FixedUpdate.
        keyInput();
    }
    private void FixedUpdate()
    {
        // Nothing moves after game over or victory, though keyInput still updates the flags. Move
        // and lean set the flags that AutoStanFunction reads in the same step, but Leg_short_on is
        // updated after it, so auto-stand sees the previous step's value.
        if (GameManager.instance.isGameOver || GameManager.instance.isVictory) return;
        MoveFunction();
        leanBackFunction();
        leanForwardFunction();
        AutoStanFunction();
        OnUpdate_PlaySound();
        Change_Leg_Leng_Function();
        
    }

    public void TouchArrow_NoBloods(int _id)
    {
        // Part ID 1 counts double, and the count must exceed ArrowToDie. With 5, six hits on other
        // parts end the game, and so do three hits on part 1 (2+2+2 = 6).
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

            // In the no-blood mode, blood is shown at part 1 and the body is freed before
            // Gameover.
            if (!isBlood)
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
        // Frees the body, shows the full-body blood effect, plays scream clip 3 and ends the game.
        // It is skipped if isGameOver is already set, and the ID is not used.
        if (GameManager.instance.isGameOver) return;
        print("body break");
        Get_Man_Alone();
         Total_Blood_Effect.SetActive(true);
         SoundManager.instance.sound(Ahh_Clips[3]);
         GameManager.instance.Gameover(); 
    }

    public void TouchEnemy_noBloods()
    {
      if (GameManager.instance.isGameOver) return;

      if (Total_Blood_Effect != null)
      {
          print("my blood = " + Total_Blood_Effect.name);
      }
      GameManager.instance.Gameover(); 
    }

    private void BuongTay(bool isBuong)
    {
        bodyList[2].mySpringJoints[0].enabled = !isBuong;
        bodyList[3].mySpringJoints[0].enabled = !isBuong;
     
    }

    private void Rot_2_Chan()
    {
        bodyList[8].myHingeJoints[0].enabled = false;
        bodyList[11].myHingeJoints[0].enabled = false;

        bodyList[8].Cut_Out();
        bodyList[11].Cut_Out();
        StartCoroutine(bodyList[10].Get_Out());
        StartCoroutine(bodyList[12].Get_Out());
        StartCoroutine(bodyList[13].Get_Out());
    }

    public void Ghim_EnemyDrag()
    {
        // isGhim is set first so Body_Part_JiangShi ignores later drag hits; Gameover is called
        // before the body is freed.
        isGhim = true;
        GameManager.instance.Gameover();
        Get_Man_Alone();
        SoundManager.instance.sound(Ahh_Clips[1]);
    }

    /// <summary>
    /// BuongTay(true) drops the springs on parts 2 and 3; then the slider on part 0 and the springs
    /// on parts 0, 10, 11 and 14 are disabled. Parts 12 and 13 lose their first hinge and distance
    /// joint while their second hinge gets limits, and new hinge ranges go to parts 2–5, 8 and 9.
    /// Clearing autoStand stops auto-stand torque for good, as nothing in this class sets it back.
    /// </summary>
    public void Get_Man_Alone()
    {
        BuongTay(true);
        bodyList[0].mySpringJoints[0].enabled = false;
        bodyList[0].GetComponent<SliderJoint2D>().enabled = false;
        bodyList[10].mySpringJoints[0].enabled = false;
        bodyList[11].mySpringJoints[0].enabled = false;
        bodyList[14].mySpringJoints[0].enabled = false;

        bodyList[12].myHingeJoints[0].enabled = false;
        bodyList[13].myHingeJoints[0].enabled = false;
        bodyList[12].myDistanceJoints[0].enabled = false;
        bodyList[13].myDistanceJoints[0].enabled = false;
        bodyList[12].myHingeJoints[1].useLimits = true;
        bodyList[13].myHingeJoints[1].useLimits = true;

        GameManager.Change_HingeJoint_AngleLimits(bodyList[2].myHingeJoints[0], -90, 90);
        GameManager.Change_HingeJoint_AngleLimits(bodyList[3].myHingeJoints[0], -90, 90);
        GameManager.Change_HingeJoint_AngleLimits(bodyList[4].myHingeJoints[0], -180, 180);
        GameManager.Change_HingeJoint_AngleLimits(bodyList[5].myHingeJoints[0], -180, 180);

        GameManager.Change_HingeJoint_AngleLimits(bodyList[8].myHingeJoints[0], -120, 0);
        GameManager.Change_HingeJoint_AngleLimits(bodyList[9].myHingeJoints[0], -120, 0);

        autoStand = false;
    }

    private void AutoStanFunction()
    {
        // Runs only on the ground with no walk, lean or leg input active; otherwise the flag is
        // cleared.
        if (autoStand && !leanBackOn && !leanForwardOn && groundChecker.isOnGroundCheck() && !Leg_short_on && !goRightOn && !goLeftOn)
        {
            autoStandOn = true;
            // eulerAngles.z lies in [0, 360). A tilt in [260, 355) gets positive torque scaled by
            // its distance to 355: at z = 310 with Speed_AutoStand 5 the impulse is 5 * 45 / 90 =
            // 2.5.
            if (transform.eulerAngles.z >= 260 && transform.eulerAngles.z < 355)
            {
                float _speed_plus = Speed_AutoStand * (355 - transform.eulerAngles.z) / 90;
                GetComponent<Rigidbody2D>().AddTorque(_speed_plus ,ForceMode2D.Impulse);
            }
            else if (transform.eulerAngles.z < 190 && transform.eulerAngles.z > 5)
            {
                // Tilts in (5, 190) get negative torque that grows with z: at z = 95 it is 5 * 95
                // / 190 = 2.5. Angles in [190, 260], [355, 358] and [2, 5] get no torque.
                float _speed_plus = Speed_AutoStand * transform.eulerAngles.z / 190;
                GetComponent<Rigidbody2D>().AddTorque(-_speed_plus, ForceMode2D.Impulse);
            } else if (transform.eulerAngles.z > 358 || transform.eulerAngles.z < 2)
            {
                // Near upright, rotation is frozen; a lean unfreezes it again.
                GetComponent<Rigidbody2D>().freezeRotation = true;
            }
        }
        else
        {
            autoStandOn = false;
        }
    }
#region Move - lean - LenghtRotate
    private void MoveFunction()
    {
        // Right wins when both keys are held unless a left walk is already running, and left works
        // the same way; both need the ground check. Rotation is frozen while walking so the force
        // does not turn the body.
        if (goRight && !goLeftOn && groundChecker.isOnGroundCheck())
        {
            goRightOn = true;
            GetComponent<Rigidbody2D>().freezeRotation = true;
            GetComponent<Rigidbody2D>().AddForce(forceJump, ForceMode2D.Force);
        }
        else if (goLeft && !goRightOn && groundChecker.isOnGroundCheck())
        {
            goLeftOn = true;
            GetComponent<Rigidbody2D>().freezeRotation = true;
            GetComponent<Rigidbody2D>().AddForce(forceJumpBack, ForceMode2D.Force);
        }
        else
        {
            goRightOn = false;
            goLeftOn = false;
        }
    }
    private void leanBackFunction()
    {
        if (leanBack)
        {
            leanBackOn = true;
            // This runs after MoveFunction, so leaning while walking unfreezes rotation in the
            // same step.
            GetComponent<Rigidbody2D>().freezeRotation = false;
            GetComponent<Rigidbody2D>().AddTorque(Speed_rot);
        }
        else
        {
            leanBackOn = false;
        }
    }
    private void leanForwardFunction()
    {
        if (leanForward)
        {
            leanForwardOn = true;
            GetComponent<Rigidbody2D>().freezeRotation = false;
            GetComponent<Rigidbody2D>().AddTorque(-Speed_rot);
        }
        else
        {
            leanForwardOn = false;
        }
    }

    private void Change_Leg_Leng_Function()
    {
        if(Leg_short)
        {
            // On the first step of a press, the distance joints on parts 12 and 13 are enabled and
            // the length starts at full (1).
            if(!Leg_short_on)
            {
                Leg_short_on = true;
                bodyList[12].myDistanceJoints[0].enabled = true;
                bodyList[13].myDistanceJoints[0].enabled = true;
                leng_current = 1;
            }
            if(leng_current >0)
            {
                // Falls by speed_change_leng per second and stops once it reaches 0 or below. With
                // speed 2 and a 0.02 s step it drops 0.04 a step and reaches 0 after about 25
                // steps.
                leng_current -= speed_change_leng*Time.deltaTime;
            }

            Change_Leg_Leng_Percent(leng_current);
        }
        else
        {
            Leg_short_on = false;
        }
    }
    private void Change_Leg_Leng_Percent(float _percent)
    {
        // Maps 0..1 onto leng_min_max[0]..[1]: with [1, 2], a value of 0.25 gives 1 + 0.25 * 1 =
        // 1.25.
        float _plus = _percent * (leng_min_max[1] - leng_min_max[0]);
        bodyList[12].myDistanceJoints[0].distance = _plus + leng_min_max[0];
        bodyList[13].myDistanceJoints[0].distance = _plus + leng_min_max[0];
    }
    private void UnChange_Leg_Leng_Function()
    {
        bodyList[12].myDistanceJoints[0].enabled = false;
        bodyList[13].myDistanceJoints[0].enabled = false;
    }
    #endregion

    private void OnUpdate_PlaySound()
    {
    }


    public void keyInput()
    {
#region Press keyboard
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            doGoRight();
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            stopGoRight();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            doGoLeft();
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            stopGoLeft();
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            doLeanBack();
        }
        else if (Input.GetKeyUp(KeyCode.Z))
        {
            // Releasing either Z or C clears both lean flags.
            stopLean();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            doLeanForward();
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            stopLean();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            doShort_leg();
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            stopShort_Leg();
        }
        #endregion
    }

    public void doGoRight()
    {
        goRight = true;
    }
    public void stopGoRight()
    {
        goRight = false;
    }
    public void doGoLeft()
    {
        goLeft = true;
    }
    public void stopGoLeft()
    {
        goLeft = false;
    }
    public void doLeanBack()
    {
        leanBack = true;
    }
    public void stopLean()
    {
        leanBack = false;
        leanForward = false;
    }
    public void doLeanForward()
    {
        leanForward = true;
    }

    public void doShort_leg()
    {
        Leg_short = true;
    }

    public void stopShort_Leg()
    {
        // Disables the distance joints at once. Leg_short_on is cleared on the next physics step,
        // so the next press starts again from full length.
        Leg_short = false;
        UnChange_Leg_Leng_Function();
    }
}
