/*
 * Drives a ragdoll rider on a two-wheeled vehicle: it reads arrow keys and space, checks ground
 * contact, and turns the input into wheel-motor speed, jump force or mid-air impulses. Hits from
 * outside come in through TouchEnemy, TouchEnemy_NoBloods and TouchArrow_NoBloods. These disable
 * hinge joints and re-parent limbs under Body_out, and the arm and leg flags written by the cut
 * helpers set off chained reactions. Once both arms are gone with blood on, or after
 * TouchEnemy_NoBloods, GetMan_Alone detaches the rider. From then on, jump runs a timed get-up
 * coroutine chain and arrows make him crawl. Awake publishes the static instance that the other
 * scripts use.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour {



	[Header ("Player Status")]
	[HideInInspector]
	public bool isBlood;
	[SerializeField]
	private GameObject Total_Blood_Effect;
	private bool isJumping;
	private float time_After_Jumping;
	[HideInInspector]
	public bool isGhim;
	[Header ("Screem Sound")]
	public AudioClip[] Ahh_Clips;
	
	[SerializeField]
	private WheelJoint2D myWheel;
	/// <summary>
	/// Copy of the wheel joint's motor struct. setSpeed edits it and assigns it back, because
	/// changing the copy alone does not reach the joint.
	/// </summary>
	private JointMotor2D myMotor;
	/// <summary>
	/// Shared scratch struct for Change_JointAngleLimits and Co_LegLower. It is filled and then
	/// assigned whole to a joint's limits.
	/// </summary>
	private JointAngleLimits2D myJointAngleLimits;
	private bool isForce_Impulse_Not_Grounded_Enable;
	private bool isLeft_Not_Grounded;

	[Header ("Body Part setup")]
	public Transform Body_out;
	[SerializeField]
	private GameObject SegwayBody;
	[SerializeField]
	private GameObject SegwayWheels;
	[SerializeField]
	private GameObject objHead;
	[SerializeField]
	private GameObject objBody;
	[SerializeField]
	private GameObject objArmUpper_R;
	[SerializeField]
	private GameObject objArmLower_R;
	[SerializeField]
	private GameObject objHand_R;
	[SerializeField]
	private GameObject objArmUpper_L;
	[SerializeField]
	private GameObject objArmLower_L;
	[SerializeField]
	private GameObject objHand_L;
	[SerializeField]
	private GameObject objLegUpper_R;
	[SerializeField]
	private GameObject objLegLower_R;
	[SerializeField]
	private GameObject objFoot_R;
	[SerializeField]
	private GameObject objLegUpper_L;
	[SerializeField]
	private GameObject objLegLower_L;
	[SerializeField]
	private GameObject objFoot_L;
	[SerializeField]
	private GameObject objHeart;

	[Header ("Player Body Status")]
	private bool isArm_out_L;
	private bool isArm_out_R;
	private bool isLeg_out_L;
	private bool isLeg_out_R;

	[Header ("Alone")]
	private bool isMan_Alone;
	private bool isGet_UpsideDown_Alone;
	/// <summary>
	/// Step of the get-up sequence: 1 and 2 fold the legs, 3 sets the crawl pose, and 4 means it
	/// has finished. Crawling only runs at 4.
	/// </summary>
	private int Get_UpsideDown_Alone_Count;
	private int Step_Go_Alone;
	private bool isCreep_Alone;
	private bool isLeft_Creep_Alone;
	private float Creep_Ani_Timer;

	[Header ("Check Ground")]
	[SerializeField]
	private Transform[] groundPoints;
	[SerializeField]
	private Transform[] groundHand_Creep_Points;				
	[SerializeField]
	private float groundRadius;					
	[SerializeField]
	private LayerMask whatIsGround;	
	private bool isGrounded;						

	/// <summary>
	/// Time of the last TouchEnemy case that stamps it. Hits within Time_When_Accident_Delay of it
	/// are ignored.
	/// </summary>
	private float Time_When_Accident;

	/// <summary>
	/// Arrow hits so far, weighted by TouchArrow_NoBloods.
	/// </summary>
	private int ArrowCount;

	[Header ("Force and Wheels")]
	[SerializeField]
	private float Force_jump = 200;
	[SerializeField]
	private float Speed_wheel = 1500;
	[SerializeField]
	private float Force_Impulse_Not_Grounded = 10;
	[SerializeField]
	private float Force_Go_Alone = 100;
	
	[Header ("Creep Alone")]
	[SerializeField]
	private float Speed_Creep_Alone = 50;
	[SerializeField]
	private float Creep_Ani_Delay = 1;

	/// <summary>
	/// Downward landing speed at or beyond which a landing cuts a leg. With 18, landing at
	/// velocity.y -20 cuts one, while -10 does not.
	/// </summary>
	public float Force_Break_When_Grounded = 18;
	[Header ("Accident")]
	public List<BodyPartController> bodyList = new List<BodyPartController>();
	private float Time_When_Accident_Delay = 0.2f;
	[Header ("Arrow Attack")]
	[SerializeField]
	private int ArrowToDie = 5;
	
	public static PlayerController instance
	{
		get;
		set;
	}

	void Awake()
	{
		PlayerController.instance = this;
	}

	void Start () {
		// Needs myWheel assigned in the inspector.
		myMotor = myWheel.motor;

		isBlood = GlobalValue.isBlood;
	}
	
	/// <summary>
	/// Creeping moves the transform by Time.deltaTime, which inside FixedUpdate is the fixed step.
	/// At 50 units per second and a 0.02 step, that is 1 unit per call.
	/// </summary>
	void FixedUpdate () {
		OnUpdate_Creep ();
		OnUpdate_Sound ();

	}
	
	void Update () {
	
		// Input, ground sensing, landing checks and air impulses all stop once the round has
		// ended. Physics and sound in FixedUpdate keep running.
		if (GameManager.instance.isGameOver
			|| GameManager.instance.isVictory)
			return;
		
		Keyboard ();

		OnUpdate_CheckGround ();
		OnUpdate_Check_Touch_TheGround ();
		OnUpdate_Force_Impulse_Not_Grounded ();
	}

	/// <summary>
	/// id 1 counts as two hits and anything else as one. Death needs the count to go above
	/// ArrowToDie: with 5 that is six single hits, or three id-1 hits (2, 4, 6).
	/// </summary>
	public void TouchArrow_NoBloods (int _id) {

		if (_id == 1)
			ArrowCount += 2;
		else
			ArrowCount += 1;

		if (ArrowCount > ArrowToDie && !GameManager.instance.isGameOver) {
			SoundManager.instance.sound (Ahh_Clips [3]);
			// Without blood, the body still breaks apart through TouchEnemy_NoBloods. That call
			// comes before the Gameover below, so its isGameOver guard does not stop it.
			if (!isBlood) {
				print ("Arrow killed me");
				GameManager.instance.ShowBlood_Created (bodyList [1].transform.position);
				TouchEnemy_NoBloods (0);
			}
			
			GameManager.instance.Gameover ();
		}
		
		else if (!GameManager.instance.isGameOver)
			SoundManager.instance.sound (Ahh_Clips [0]);


	}

	/// <summary>
	/// Full breakdown used when blood is off. It detaches the rider first, then frees every hand
	/// and foot from the vehicle and loosens the torso and legs. The coroutines then freeze the
	/// body after 3 seconds and show the blood effect after 1 second.
	/// </summary>
	public void TouchEnemy_NoBloods (int _id) {
		if (GameManager.instance.isGameOver)
			return;
		
		print ("body break");
		

		
		GetMan_Alone ();
		
		cut_Hand_Segway_L ();
		cut_Hand_Segway_R ();
		cut_Foot_Segway_L ();
		cut_Foot_Segway_R ();
		
		Free_Body ();
		StartCoroutine (Delay_Body_Kinematic ());
		StartCoroutine (Delay_Blooding ());
		
		SoundManager.instance.sound (Ahh_Clips [5]);
		GameManager.instance.Gameover ();
	}

	/// <summary>
	/// Drops the spring on entry 1 and the angle limits on entries 8 and 11, so those parts can
	/// swing freely.
	/// </summary>
	private void Free_Body() {
		
		bodyList [1].GetComponent<SpringJoint2D> ().enabled = false;

		bodyList [8].myHingeJoints [0].useLimits = false;
		
		bodyList [11].myHingeJoints [0].useLimits = false;
		
	}

	IEnumerator Delay_Body_Kinematic() {
		
		yield return new WaitForSeconds (3);
		// Static stops all further physics on the root, so the pile stays put.
		GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
		Total_Blood_Effect.SetActive (true);
		
	}

	IEnumerator Delay_Blooding() {
		yield return new WaitForSeconds (1);
		Total_Blood_Effect.SetActive (true);
	}

	/// <summary>
	/// Entry point for enemy hits on body part _id. Only cases 1, 3, 4, 6, 7, 9, 10, 12 and 13
	/// stamp the time. For example, a case-3 hit at 5.0 s makes a case-4 hit at 5.1 s return here,
	/// since 0.1 is under 0.2.
	/// </summary>
	public void TouchEnemy (int _id) {
		
		if (Time.time - Time_When_Accident < Time_When_Accident_Delay)
			return;
		
		switch (_id) {

		// Total break: every vehicle link, the head and joint 0 of entries 2, 5, 8 and 11 are
		// released, and entry 0 explodes.
		case 0 :
			cut_Hand_Segway_L ();
			cut_Hand_Segway_R ();
			cut_Foot_Segway_L ();
			cut_Foot_Segway_R ();
			
			cut_Head ();
			
			bodyList [2].Cut_Out ();
			bodyList [2].myHingeJoints [0].enabled = false;		
			bodyList [5].Cut_Out ();
			bodyList [5].myHingeJoints [0].enabled = false;		
			bodyList [8].Cut_Out ();
			bodyList [8].myHingeJoints [0].enabled = false;	
			bodyList [11].Cut_Out ();
			bodyList [11].myHingeJoints [0].enabled = false;		

			bodyList [0].Part_Explore ();
			
			if (!GameManager.instance.isGameOver) 
				SoundManager.instance.sound (Ahh_Clips [5]);
			GameManager.instance.Gameover ();

			
			break;
		// The first hit removes the head and vehicle links. A later hit, once entry 1 is cut and
		// not yet exploded, explodes it once.
		case 1 :
			if (!bodyList[1].isCutted) {
				cut_Head ();
				cut_Hand_Segway_L ();
				cut_Hand_Segway_R ();
				cut_Foot_Segway_L ();
				cut_Foot_Segway_R ();
				GameManager.instance.Gameover ();
				Time_When_Accident = Time.time;
			} else if (!bodyList[1].isExplorer) {
				bodyList[1].Part_Explore();
			}
					
			break;
		// Entry 2 only explodes after game over, but its children 3 and 4 are re-parented either
		// way.
		case 2 :
			if (GameManager.instance.isGameOver)
			bodyList[2].Part_Explore ();


			bodyList [3].transform.parent = Body_out;
			bodyList [4].transform.parent = Body_out;
			
			break;
		case 3 :
			cut_ArmLower_ArmUpper_R ();
			Time_When_Accident = Time.time;
			
			bodyList [4].transform.parent = Body_out;	

			break;
		case 4 :
			cut_Hand_ArmLower_R ();
			Time_When_Accident = Time.time;

			break;
		// Same as case 2 for the left side: entry 5, and children 6 and 7.
		case 5 :
			if (GameManager.instance.isGameOver)
			bodyList[5].Part_Explore ();
			

			bodyList [6].transform.parent = Body_out;
			bodyList [7].transform.parent = Body_out;	
				
			break;
		case 6 :
			cut_ArmLower_ArmUpper_L ();
			Time_When_Accident = Time.time;
			
			bodyList [7].transform.parent = Body_out;	

			break;
		case 7 :
			cut_Hand_ArmLower_L ();
			Time_When_Accident = Time.time;

			break;
		// Case 0 does not stamp the time, so the call below is not stopped by the guard this call
		// already passed. The full break runs first, then entry 8 explodes and its children are
		// moved out.
		case 8 :
			TouchEnemy (0);
			
			bodyList [8].Part_Explore ();
			bodyList [9].transform.parent = Body_out;
			bodyList [10].transform.parent = Body_out;
			
			break;
		case 9 :
			cut_LegLower_legUpper_R ();
			Time_When_Accident = Time.time;
			
			bodyList [10].transform.parent = Body_out;	

			break;
		case 10 :
			cut_Foot_legLower_R ();
			Time_When_Accident = Time.time;
		
			break;
		// Unlike case 8, this does not run the full break before exploding entry 11.
		case 11 :
			
			if (!GameManager.instance.isGameOver) 
				SoundManager.instance.sound (Ahh_Clips [0]);

			bodyList [11].Part_Explore ();
			bodyList [12].transform.parent = Body_out;
			bodyList [13].transform.parent = Body_out;
			
			break;
		case 12 :
			cut_LegLower_legUpper_L ();
			Time_When_Accident = Time.time;
			
			bodyList [13].transform.parent = Body_out;	

			break;
		case 13 :
			cut_Foot_legLower_L ();
			Time_When_Accident = Time.time;
		
			break;
		}
	}

	/// <summary>
	/// Breaks the right leg if it is still attached, otherwise the left. Random.Range with ints
	/// excludes the upper bound, so the choice is 0 or 1: the foot-to-lower-leg joint or the
	/// lower-to-upper-leg joint.
	/// </summary>
	private void Cut_Foot_When_Grounded () {
		
		if (!isLeg_out_R)
		switch (Random.Range (0, 2)) {
			case 0 :
				cut_Foot_legLower_R ();
				SoundManager.instance.sound (Ahh_Clips [1]);
				break;
			case 1 :
				cut_LegLower_legUpper_R ();
				SoundManager.instance.sound (Ahh_Clips [2]);
				break;
		}
		else if (!isLeg_out_L)
			switch (Random.Range (0, 2)) {
			case 0 :
				cut_Foot_legLower_L ();
			SoundManager.instance.sound (Ahh_Clips [3]);
				break;
			case 1 :
				cut_LegLower_legUpper_L ();
			SoundManager.instance.sound (Ahh_Clips [4]);
				break;
		}
	}

	//-----------------------------------------------Update Logic------------------------------------------------------//

	private void OnUpdate_CheckGround () {

		// The rider on the vehicle is sensed at groundPoints. Alone, he is sensed at the hand
		// points he crawls on.
		if (!isMan_Alone)
			isGrounded = CheckGrounded (groundPoints);
		else
			isGrounded = CheckGrounded (groundHand_Creep_Points);
	}

	private void OnUpdate_Creep () {
		
		// Runs only while an arrow is held, contact is found and the get-up sequence has reached
		// step 4.
		if (!isCreep_Alone || !isGrounded || Get_UpsideDown_Alone_Count!=4)
			return;

		Creep_Ani_Timer += Time.deltaTime;
		// Every Creep_Ani_Delay seconds the arm pose flips, which gives a two-step crawl. The
		// translation below is applied directly to the transform, not through forces.
		if (Creep_Ani_Timer > Creep_Ani_Delay) {
			Creep_Ani_Timer = 0;
			Creep_Ani ();
		}

		float _dir = isLeft_Creep_Alone ? -1 : 1;
		Vector3 _pos = transform.position;
		_pos.x += _dir * Speed_Creep_Alone * Time.deltaTime;
		transform.position = _pos;

	}

	private void OnUpdate_Sound () {
		
		// Alone there is no wheel, so the audio is silenced by setting pitch to 0.
		if (isMan_Alone) {
			if (GetComponent<AudioSource> ().pitch != 0)
				GetComponent<AudioSource> ().pitch = 0;
		} else {
			
			
			float _angleRotation = SegwayWheels.GetComponent<Rigidbody2D> ().angularVelocity;
			
			// Pitch rises with wheel spin, reaching full scale at 700 degrees per second. For
			// example, 350 gives 1.5, and 1400 gives 6, clamped to 3.
			float _pitch = Mathf.Abs (_angleRotation) / 700 * 3;
			_pitch = Mathf.Clamp (_pitch, 0, 3);
			
			GetComponent<AudioSource> ().pitch = _pitch;
		}
	}

	private void OnUpdate_Check_Touch_TheGround () {
		
		// Losing contact counts as the start of a jump and stamps the time.
		if (!isJumping && !isGrounded) {
			isJumping = true;
			time_After_Jumping = Time.time;
		}
		
		
		
		if (isJumping && isGrounded)
			if (GetComponent<Rigidbody2D> ().velocity.y <= 0 && Time.time - time_After_Jumping > 0.3f) {
				isJumping = false;
				SoundManager.instance.soundTouch ();
				
				if (GetComponent<Rigidbody2D> ().velocity.y <= -Force_Break_When_Grounded && isBlood) {
					Cut_Foot_When_Grounded ();
				}
			}
	}

	/// <summary>
	/// Applied every Update frame while enabled; only keyOff turns it off. Left sets _dir to 1, so
	/// Vector3.left pushes left; right gives -1, which pushes right.
	/// </summary>
	private void OnUpdate_Force_Impulse_Not_Grounded () {
		
		if (!isForce_Impulse_Not_Grounded_Enable)
			return;

		float _dir = isLeft_Not_Grounded ? 1 : -1;

		GetComponent<Rigidbody2D> ().AddForce (Vector3.left * Force_Impulse_Not_Grounded * _dir, ForceMode2D.Impulse);
		
	}

	//-----------------------------------------------Function logic---------------------------------------------------//

	private void Creep_Ani () {
		// Arm poses are only changed once the get-up sequence is done.
		if (Get_UpsideDown_Alone_Count != 4)
			return;
		
		// Setting min equal to max pins each upper arm at one angle, and swapping -50 and -100
		// between the sides each call makes the arms alternate.
		switch (Step_Go_Alone) {
		case 0 :
			Change_JointAngleLimits (objArmUpper_L.GetComponent<BodyPartController> ().myHingeJoints [0], -50, -50);
			Change_JointAngleLimits (objArmUpper_R.GetComponent<BodyPartController> ().myHingeJoints [0], -100, -100);
			Step_Go_Alone = 1;
			break;
		case 1 :
			Change_JointAngleLimits (objArmUpper_R.GetComponent<BodyPartController> ().myHingeJoints [0], -50, -50);
			Change_JointAngleLimits (objArmUpper_L.GetComponent<BodyPartController> ().myHingeJoints [0], -100, -100);
			Step_Go_Alone = 0;
			break;
		}
	}

	public void cut_Head () {
		objHead.GetComponent<BodyPartController> ().Cut_Out ();
		objHead.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		objHead.GetComponent<SpringJoint2D> ().enabled = false;		
	}
	/// <summary>
	/// Each cut helper disables the named hinge joints, sets the side's arm or leg flag and then
	/// runs the matching chain check. The order matters, since the checks read every flag.
	/// </summary>
	public void cut_ArmLower_ArmUpper_R () {
		objArmLower_R.GetComponent<BodyPartController> ().Cut_Out ();
		objArmLower_R.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		cut_Hand_Segway_R ();
		
		isArm_out_R = true;
		checkCut_All_Arm ();
	}

	/// <summary>
	/// Uses hinge joint 1 here, while cut_Hand_Segway_R uses joint 0 of the same hand.
	/// </summary>
	public void cut_Hand_ArmLower_R () {
		objHand_R.GetComponent<BodyPartController> ().Cut_Out ();
		objHand_R.GetComponent<BodyPartController> ().myHingeJoints [1].enabled = false;	
		
		isArm_out_R = true;
		checkCut_All_Arm ();
	}

	public void cut_Hand_Segway_R () {

		objHand_R.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		objHand_R.transform.parent = Body_out;
		isArm_out_R = true;
		checkCut_All_Arm ();
	}




	public void cut_ArmLower_ArmUpper_L () {
		objArmLower_L.GetComponent<BodyPartController> ().Cut_Out ();
		objArmLower_L.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		cut_Hand_Segway_L ();
		isArm_out_L = true;
		checkCut_All_Arm ();
	}

	public void cut_Hand_ArmLower_L () {
		objHand_L.GetComponent<BodyPartController> ().Cut_Out ();
		objHand_L.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		objHand_L.GetComponent<BodyPartController> ().myHingeJoints [1].enabled = false;	
		
		isArm_out_L = true;
		checkCut_All_Arm ();
	}

	public void cut_Hand_Segway_L () {
		
		objHand_L.GetComponent<BodyPartController> ().myHingeJoints [1].enabled = false;	
		objHand_L.transform.parent = Body_out;
		isArm_out_L = true;
		checkCut_All_Arm ();
	}


	public void cut_LegLower_legUpper_R () {
		objLegLower_R.GetComponent<BodyPartController> ().Cut_Out ();
		objLegLower_R.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		cut_Foot_Segway_R ();
		isLeg_out_R = true;
		checkCut_All_leg ();
	}

	/// <summary>
	/// Co_LegLower only takes effect once both legs are out and the rider is still on the vehicle.
	/// It then sets both lower legs to a 40 to 90 degree range.
	/// </summary>
	public void cut_Foot_legLower_R () {
		objFoot_R.GetComponent<BodyPartController> ().Cut_Out ();
		objFoot_R.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		objFoot_R.GetComponent<BodyPartController> ().myHingeJoints [1].enabled = false;	
		isLeg_out_R = true;
		checkCut_All_leg ();
		
		Co_LegLower (40, 90);
	}

	public void cut_Foot_Segway_R () {
		objFoot_R.GetComponent<BodyPartController> ().myHingeJoints [1].enabled = false;	
		isLeg_out_R = true;
		checkCut_All_leg ();
		
		Co_LegLower (40, 90);
	}





	public void cut_LegLower_legUpper_L () {
		objLegLower_L.GetComponent<BodyPartController> ().Cut_Out ();
		objLegLower_L.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		cut_Foot_Segway_L ();
		isLeg_out_L = true;
		checkCut_All_leg ();
	}

	public void cut_Foot_legLower_L () {
		objFoot_L.GetComponent<BodyPartController> ().Cut_Out ();
		objFoot_L.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;	
		objFoot_L.GetComponent<BodyPartController> ().myHingeJoints [1].enabled = false;
		isLeg_out_L = true;
		checkCut_All_leg ();
		
		Co_LegLower (40, 90);
	}

	public void cut_Foot_Segway_L () {
		objFoot_L.GetComponent<BodyPartController> ().myHingeJoints [1].enabled = false;
		isLeg_out_L = true;
		checkCut_All_leg ();
		
		Co_LegLower (40, 90);
	}

	//-----------------------------------------------Cheact Condition-----------------------------------------------//

	private void checkCut_All_leg () {
		// With both legs gone but at least one arm still on, the torso hinge is switched back on.
		if (isLeg_out_L && isLeg_out_R && (!isArm_out_L || !isArm_out_R) && isBlood) {
			
			objBody.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = true;
		}
	}

	private void Co_LegLower (float _min, float _max) {
		// Both legs must be out and the rider not alone; otherwise the lower-leg limits are left
		// unchanged.
		if (!isLeg_out_L || !isLeg_out_R || isMan_Alone)
			return;

		myJointAngleLimits.min = _min;
		myJointAngleLimits.max = _max;
		objLegLower_R.GetComponent<BodyPartController> ().myHingeJoints [0].limits = myJointAngleLimits; 
		objLegLower_L.GetComponent<BodyPartController> ().myHingeJoints [0].limits = myJointAngleLimits; 
	}

	/// <summary>
	/// When both arms are lost, both feet are cut. Each foot cut runs Co_LegLower(40, 90) while not
	/// yet alone, and checkCut_All_leg does nothing because both arms are out. The torso hinge is
	/// then disabled, Co_LegLower(5, 50) overrides the limits, and GetMan_Alone makes later
	/// Co_LegLower calls return early.
	/// </summary>
	private void checkCut_All_Arm () {
		if (isArm_out_R && isArm_out_L && isBlood) {
			cut_Foot_legLower_L ();
			cut_Foot_legLower_R ();
			objBody.GetComponent<BodyPartController> ().myHingeJoints [0].enabled = false;

			Co_LegLower (5, 50);
			GetMan_Alone ();
		}
	}

	//-------------------------------Man Alone--------------------------------//

	public void GetMan_Alone () {
		
		// The camera follows the torso, and the motor is stopped before the vehicle is detached.
		// This flag then redirects ground checks, keys and sound.
		isMan_Alone = true;
		CameraFollow1.instance.Update_Target (objBody.transform);
		setSpeed (0);
		
		GetComponent<Rigidbody2D> ().freezeRotation = false;
		SegwayBody.GetComponent<Rigidbody2D> ().freezeRotation = false;
		
		SegwayBody.transform.parent = Body_out;
		SegwayWheels.transform.parent = Body_out;
		
		// Disabling both joints cuts the vehicle from the wheels and from this body.
		SegwayWheels.GetComponent<DistanceJoint2D> ().enabled = false;
		GetComponent<WheelJoint2D> ().enabled = false;
	}

	private void Get_UpsideDown_Alone () {
		
		// Ignored while a sequence is running. The flag is cleared only at step 3, so a new jump
		// after step 4 restarts the sequence.
		if (!isMan_Alone || isGet_UpsideDown_Alone)
			return;


		// On the ground the leg-folding steps are skipped and step 3 runs after 0.1 s. In the air,
		// steps 1, 2 and 3 run at 0.1 s, 1.1 s and 2.6 s.
		if (isGrounded) {
			isGet_UpsideDown_Alone = true;
			Get_UpsideDown_Alone_Count = 3;
			StartCoroutine (Continues_Get_UpsideDown_Alone (0.1f));
		} else {
			isGet_UpsideDown_Alone = true;
			Get_UpsideDown_Alone_Count = 1;
			StartCoroutine (Continues_Get_UpsideDown_Alone (0.1f));
		}
	}

	IEnumerator Continues_Get_UpsideDown_Alone (float _time) {
		
		yield return new WaitForSeconds (_time);
		
		switch (Get_UpsideDown_Alone_Count) {
			
		case 1 :
			print ("upside down Count = 1");
			// Lower-leg limits are switched on while the upper legs are swung to -200 and then
			// -360 degrees, and switched off again at step 3.
			objLegLower_L.GetComponent<BodyPartController> ().myHingeJoints [0].useLimits = true;
			objLegLower_R.GetComponent<BodyPartController> ().myHingeJoints [0].useLimits = true;
			
			Change_JointAngleLimits (objLegUpper_R.GetComponent<BodyPartController> ().myHingeJoints [0], -200, -200);
			Change_JointAngleLimits (objLegUpper_L.GetComponent<BodyPartController> ().myHingeJoints [0], -200, -200);
			
			Get_UpsideDown_Alone_Count = 2;
			StartCoroutine (Continues_Get_UpsideDown_Alone (1f));
			print ("upside down Count = 1");
			break;
		case 2 :
			print ("upside down Count = 2");
			Change_JointAngleLimits (objLegUpper_R.GetComponent<BodyPartController> ().myHingeJoints [0], -360, -360);
			Change_JointAngleLimits (objLegUpper_L.GetComponent<BodyPartController> ().myHingeJoints [0], -360, -360);
			
			Get_UpsideDown_Alone_Count = 3;
			StartCoroutine (Continues_Get_UpsideDown_Alone (1.5f));
			
			break;
		case 3 :
			print ("upside down Count = 3");
			objLegLower_L.GetComponent<BodyPartController> ().myHingeJoints [0].useLimits = false;
			objLegLower_R.GetComponent<BodyPartController> ().myHingeJoints [0].useLimits = false;
			
			Change_JointAngleLimits (objHead.GetComponent<BodyPartController> ().myHingeJoints [0], -70, -70);
			Change_JointAngleLimits (objArmUpper_R.GetComponent<BodyPartController> ().myHingeJoints [0], -50, -50);
			Change_JointAngleLimits (objArmUpper_L.GetComponent<BodyPartController> ().myHingeJoints [0], -100, -100);
			
			// Step 4 enables crawling in OnUpdate_Creep and Creep_Ani.
			Get_UpsideDown_Alone_Count = 4;
			isGet_UpsideDown_Alone = false;
			break;
		}
	}

	//-------------------------------Extra Function------------------------------//

	private void Change_JointAngleLimits (HingeJoint2D _objHingeJoint2D, float _min, float _max) {
		
		myJointAngleLimits.min = _min;
		myJointAngleLimits.max = _max;
		_objHingeJoint2D.limits = myJointAngleLimits; 
	}

	/// <summary>
	/// Any collider on the ground layers within groundRadius of any point counts, except one on
	/// this GameObject itself. An empty array gives false.
	/// </summary>
	private bool CheckGrounded (Transform[] _groundPoints) {
		
		foreach(Transform _tranformGround in _groundPoints)
		{
			Collider2D[] _colliders = Physics2D.OverlapCircleAll (_tranformGround.position, groundRadius, whatIsGround);
			foreach(Collider2D _collider in _colliders)
			{
				if (_collider.gameObject != gameObject)
					return true;
			}
		}


		return  false;
	}

	/// <summary>
	/// Zeroing the delay makes the guard in TouchEnemy never return, since elapsed time is never
	/// negative. All fourteen cases then run in one call. The delay is not restored afterwards.
	/// </summary>
	public void Explorer_BigBang () {
		Time_When_Accident_Delay = 0;
		for (int i=0; i<=13; i++)
			TouchEnemy (i);
	}

	//-------------------------------Keyboard logic------------------------------//

	private void Keyboard () {
		
		// The else-if chain handles one key event per frame, and key presses win. A release in the
		// same frame as any listed press does not reach keyOff.
		if (Input.GetKeyDown (KeyCode.LeftArrow))
			keyLeft ();
		else if (Input.GetKeyDown (KeyCode.RightArrow))
			keyRight ();
		else if (Input.GetKeyDown (KeyCode.Space))
			keyJump ();
		
		else if (Input.GetKeyUp (KeyCode.LeftArrow) || Input.GetKeyUp (KeyCode.RightArrow))
			keyOff ();
	}
	
	public void keyLeft () {
		
		if (!isMan_Alone) {
			// On the ground this drives the wheel motor. In the air it starts the per-frame
			// impulse, which keeps running after landing until keyOff.
			if (isGrounded)
				setSpeed (Speed_wheel);
			else {
				isForce_Impulse_Not_Grounded_Enable = true;
				isLeft_Not_Grounded = true;
			}
		} else {
			isCreep_Alone = true;
			isLeft_Creep_Alone = true;
		}
	}

	public void keyRight () {
		
		if (!isMan_Alone) {
			if (isGrounded)
				setSpeed (-Speed_wheel);
			else {
				isForce_Impulse_Not_Grounded_Enable = true;
				isLeft_Not_Grounded = false;
			}
		} else { 
			
			isCreep_Alone = true;
			isLeft_Creep_Alone = false;
		}
	}

	public void keyJump () {
		
		if (!isMan_Alone) {
			if (isGrounded) {
				// Clearing isGrounded and stamping the time right away makes the landing check
				// wait its 0.3 s. ForceMode2D.Force is applied only this once.
				isGrounded = false;
				isJumping = true;
				time_After_Jumping = Time.time;
				GetComponent<Rigidbody2D> ().AddForce (Vector3.up * Force_jump, ForceMode2D.Force);
				SoundManager.instance.soundTach ();
				
			}
		} else {

			Get_UpsideDown_Alone ();
		}
	}

	public void keyOff () {
		
		if (!isMan_Alone) {
			setSpeed (0);
			isForce_Impulse_Not_Grounded_Enable = false;
		} else {
			
			isCreep_Alone = false;
		}

	}

	private void setSpeed (float _speed) {
		
		// Zero speed also freezes wheel rotation, which holds the wheel still. Any other speed
		// unfreezes it first, so the motor can turn it.
		if (_speed == 0) {
			myMotor.motorSpeed = 0;
			myWheel.motor = myMotor;
			SegwayWheels.GetComponent<Rigidbody2D> ().freezeRotation = true;

		} else {
			SegwayWheels.GetComponent<Rigidbody2D> ().freezeRotation = false;
			myMotor.motorSpeed = _speed;
			myWheel.motor = myMotor;
		}
	}
}
