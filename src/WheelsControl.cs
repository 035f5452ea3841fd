/*
 * Drives the bike from keyboard input or public calls. Update turns arrow keys and Z/C into
 * private go and lean flags, and FixedUpdate turns those flags into physics each step. The back
 * tire gets torque only on the ground and is slowed toward zero in the air. The body gets lean
 * torque capped by its angular velocity, an optional second hinge is motored from the back tire's
 * spin, and the AudioSource pitch follows back-tire speed. Everything stops once GameManager
 * reports game over or victory.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelsControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake with no duplicate check, so with several copies the last one to wake wins.
    /// </summary>
    public static WheelsControl instance { get; set; }

    [Header ("Wheels speed")]
    [SerializeField] private HingeJoint2D backTireHinge;
    /// <summary>
    /// This is an angular-velocity limit in degrees per second, not a torque; it is negative
    /// because driving right spins the tire clockwise, which Unity 2D reports as negative.
    /// </summary>
    [SerializeField] private float maxBackTireTorque = -500;
    [SerializeField] private float WheelsRight_TorqueStep = -700;
    [SerializeField] private float WheelsLeft_TorqueStep = 700;
    [SerializeField] private float brakeStep = 10;

    [Header ("Lean left or right")]
    [SerializeField] private Rigidbody2D bikeBody;
    [SerializeField] private float torqueForce_Left = 4680;
    [SerializeField] private float torqueForce_Right = 2600;
    [SerializeField] private float bikeBody_AngularVel_Max = 600;

    [Header ("Pider")]
    [SerializeField] private bool isPiderEnable = false;
    [SerializeField] private HingeJoint2D piderHinge;
    [SerializeField] private float speed_Ratio = 3;
    [SerializeField] private float maxPiderSpeed = 400;
    [SerializeField] private float piderSpeedStepPlus = 800;
    [SerializeField] private float piderSpeedStepMinus = -320;

    [Header ("other")]
    [SerializeField] private CheckForGround groundChecker;

    [Header ("Status")]
    private bool goRightOn;
    private bool goLeftOn;
    private bool brakeOn;
    private bool leanBackOn;
    private bool leanForwardOn;
    private bool crashed;
    private bool playerStarted;

    private bool freeSpinSoundIsPlaying;
    private bool ridingSoundIsPlaying;
    private bool crashedSoundPlaying;
    private bool levelFinished;

    private void Awake (){
        instance = this;
    }

    // Use this for initialization
    void Start () {
	
	}
    /// <summary>
    /// Input flags written by keyInput or the public do/stop methods and read in FixedUpdate, so a
    /// press lasts until its matching stop call.
    /// </summary>
    private bool leanBack;
    private bool leanForward;
    private bool goRight;
    private bool goLeft;
	
	// Update is called once per frame
	void Update () {
        // Keys are read in Update because GetKeyDown and GetKeyUp are true only for the frame the
        // key changes, and a fixed step could miss that frame.
        if(GameManager.instance.isGameOver || GameManager.instance.isVictory) { return; }

        keyInput();
    }

    private void FixedUpdate() {
        if(GameManager.instance.isGameOver || GameManager.instance.isVictory)
        {
            if (GetComponent<AudioSource>().enabled)
            {
                GetComponent<AudioSource>().enabled = false;
            }

            return;
        }
  
        accelerateFunction();

        brake_backTire_When_Not_Ground();

        pider_rotate();

        leanBackFunction();

        leanForwardFunction();

        OnUpdate_PlaySound();

    }

    private void accelerateFunction(){
        
        // Torque is added only while the spin is under the limit in that direction: at -300 deg/s
        // the test -300 > -500 passes and -700 is added, while at -520 it fails and nothing is
        // added that step. Being airborne or pressing neither direction falls to the else branch.
        if (goRight && !goLeftOn && groundChecker.isOnGroundCheck()){

            if( backTireHinge.GetComponent<Rigidbody2D> ().angularVelocity > maxBackTireTorque)
            {
                backTireHinge.GetComponent<Rigidbody2D> ().AddTorque (WheelsRight_TorqueStep);
            }

        } else if( goLeft && !goRightOn && groundChecker.isOnGroundCheck() ) {

            if (backTireHinge.GetComponent<Rigidbody2D>().angularVelocity < -maxBackTireTorque)
            {
                backTireHinge.GetComponent<Rigidbody2D> ().AddTorque (WheelsLeft_TorqueStep);
            }
       
        } else {
            
            goRightOn = false;
            goLeftOn = false;
            backTireHinge.useMotor = false;

        }
    }

    private void brake_backTire_When_Not_Ground()
    {
        if (GameManager.instance.isGameOver)
        {
            backTireHinge.GetComponent<Rigidbody2D>().angularVelocity = 0;
        }

        if (groundChecker.isOnGroundCheck())
        {
            return;
        }
        else
        {
            // Runs only in the air and moves the spin toward zero by brakeStep deg/s per second.
            // With a 0.02 s fixed step and brakeStep 10, that is 0.2 deg/s per step, and any spin
            // under 10 in magnitude snaps to 0, so the sign never flips.
            if (Mathf.Abs (backTireHinge.GetComponent<Rigidbody2D>().angularVelocity) < brakeStep)
            {
                backTireHinge.GetComponent<Rigidbody2D>().angularVelocity = 0;
            }
            else if( backTireHinge.GetComponent<Rigidbody2D> ().angularVelocity > 0 )
            {
                backTireHinge.GetComponent<Rigidbody2D> ().angularVelocity -= brakeStep * Time.deltaTime;
            }
            else if( backTireHinge.GetComponent<Rigidbody2D> ().angularVelocity < 0 )
            {
                backTireHinge.GetComponent<Rigidbody2D> ().angularVelocity += brakeStep * Time.deltaTime;
            }

        }
    }

    private void pider_rotate()
    {
        if (!isPiderEnable)
        {
            return;
        }

        if (!groundChecker.isOnGroundCheck() || GameManager.instance.isGameOver)
        {
            piderHinge.useMotor = false;
            piderHinge.GetComponent<Rigidbody2D>().angularVelocity = 0;
            return;
        }

        // JointMotor2D is a struct, so this copy is edited and written back on the last line;
        // changing it in place would not reach the joint.
        JointMotor2D motor = piderHinge.motor;
        piderHinge.useMotor = true;

        // Couples the hinge to the back tire in the opposite sense: a back tire at -200 deg/s with
        // speed_Ratio 3 gives motorSpeed 600.
        motor.motorSpeed = -backTireHinge.GetComponent<Rigidbody2D>().angularVelocity * speed_Ratio;

        piderHinge.motor = motor;
    }

    private void leanBackFunction(){

        if (leanBack)
        {
            leanBackOn = true;

            // Positive torque tilts the body counter-clockwise and is applied only while its
            // angular velocity is below bikeBody_AngularVel_Max, 600 deg/s by default;
            // leanForwardFunction mirrors this with negative torque and the negated limit.
            if (bikeBody.angularVelocity < bikeBody_AngularVel_Max)
            {
                bikeBody.AddTorque(torqueForce_Left);
            }
        }
        else
        {
            leanBackOn = false;
        }
    }

    private void leanForwardFunction(){

        if (leanForward)
        {
            leanForwardOn = true;
            if (bikeBody.angularVelocity > -bikeBody_AngularVel_Max)
            {
                bikeBody.AddTorque(-torqueForce_Right);
            }
        }
        else
        {
            leanForwardOn = false;
        }
    }


    /// <summary>
    /// Zeroes body spin once neither lean is held; stopLean clears both before it calls this.
    /// </summary>
    private void stopRotate_after_Lean(){
        if (leanForward || leanBack)
        {
            return;
        }
        bikeBody.angularVelocity = 0;
    }

    private void OnUpdate_PlaySound()
    {
        if (GameManager.instance.isGameOver)
        {
            return;
        }

        //action phat am cua banh xe

        float currenAngularVel = backTireHinge.GetComponent<Rigidbody2D>().angularVelocity;

        // Maps 0–500 deg/s linearly to a pitch of 0–3: 250 deg/s gives 1.5, 600 gives 3.6, which
        // the clamp cuts to 3, and a stopped tire gives 0.
        float pitchRatio = Mathf.Abs(currenAngularVel) / 500.0f * 3.0f;

        pitchRatio = Mathf.Clamp(pitchRatio, 0, 3);

        GetComponent<AudioSource>().pitch = pitchRatio;
    }

    public void Wheels_Sound_enable(bool _isEnable)
    {
        GetComponent<AudioSource>().enabled = _isEnable;
    }

    /// <summary>
    /// Z and C both release through stopLean, which clears both lean directions, so letting go of
    /// either key ends any lean.
    /// </summary>
    public void keyInput()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow)){

            doGoRight ();

        }else if( Input.GetKeyUp (KeyCode.RightArrow) ){

            stopGoRight ();

        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {

            doGoLeft ();

        }else if( Input.GetKeyUp (KeyCode.LeftArrow) ){

            stopGoLeft ();

        }

        if (Input.GetKeyDown(KeyCode.Z)) {
            
            doLeanBack ();

        }else if( Input.GetKeyUp (KeyCode.Z) ){

            stopLean ();

        }

        if (Input.GetKeyDown(KeyCode.C))
        {

            doLeanForward();

        }else if( Input.GetKeyUp (KeyCode.C) ){

            stopLean ();

        }
    }

    public void doLeanBack(){
        leanBack = true;
    }

    public void stopLean(){
        leanBack = false;
        leanForward = false;

        stopRotate_after_Lean ();
    }

    public void doLeanForward(){
        leanForward = true;
    }

    public void doGoRight(){
        goRight = true;
    }

    public void stopGoRight(){
        goRight = false;
    }

    public void doGoLeft(){
        goLeft = true;
    }

    public void stopGoLeft(){
        goLeft = false;
    }

}
