/*
 * Drives the rider's wheelchair as a singleton. It fires the rocket from the Space key or from the
 * public doRocket and stopRocket, and turns hits reported by Body_Part_WheelChair into cut limbs,
 * released joints, screams and game over. Update reads keys only while the round runs, and
 * FixedUpdate applies the thrust. Hits arrive through TouchEnemy_NoBloods, TouchArrow_NoBloods,
 * Ghim_EnemyDrag and CheckCollision_To_Ground, and all of them funnel into TouchEnemy's index
 * switch and Get_Man_Alone. bodyList must be filled in the Inspector in the fixed order these
 * indexes assume, up to index 15, and Ahh_Clips needs at least five clips.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelChair_Control : MonoBehaviour {

	// Singleton
	public static WheelChair_Control instance { get; set;}

	[Header("Player Status")]
	[HideInInspector]public bool isBlood; 
	[SerializeField]private GameObject Total_Blood_Effect;
	[HideInInspector]public bool isGhim;

	[Header("Rocket")]
	[SerializeField]private GameObject objRocket;
	[SerializeField]private float force_Rocket = 5f;
	/// <summary>
	/// Remembers that the flame was shown, so the else branch in RocketFunction turns it off once
	/// the key is released.
	/// </summary>
	private bool rocketOn;
	private bool rocket;

	[Header("Screem Sound")]
	public AudioClip[] Ahh_Clips;

	[Header("Arrow Attack")]
	[SerializeField]private int ArrowToDie = 5;
	private int ArrowCount;

	[Header("Player Body Status")]
	private bool isArm_out_L;
	private bool isArm_out_R;
	private bool isLeg_out_L;
	private bool isLeg_out_R;

	[Header("Body Part")]
	public List<Body_Part_WheelChair> bodyList = new List<Body_Part_WheelChair> ();
	public Transform Body_out;

	void Awake(){
		// Set in Awake so body parts can reach the instance before any Start or trigger runs.
		instance = this;
	}

	void Start () {		
		isBlood = GlobalValue.isBlood;		
	}

	void Update () {
		if (GameManager.instance.isGameOver || GameManager.instance.isVictory)
			return;

		keyInput ();
	}

	void FixedUpdate () {
		RocketFunction ();
	}


	/// <summary>
	/// Touch arrow no bloods.
	/// </summary>
	public void TouchArrow_NoBloods (int _id){		
		// A hit on part 1 counts double: with ArrowToDie at 5, three such hits reach 6 and kill,
		// while hits elsewhere need six.
		if (_id == 1) {
			ArrowCount += 2;
		} else {
			ArrowCount += 1;
		}

		if (ArrowCount > ArrowToDie && !GameManager.instance.isGameOver) {
			SoundManager.instance.sound (Ahh_Clips[3]);	

			if (!isBlood) {
				print ("Arrow killed me");
				GameManager.instance.ShowBlood_Created (bodyList [1].transform.position);
				// The argument is ignored, because TouchEnemy_NoBloods always runs TouchEnemy(1).
				TouchEnemy_NoBloods (0);
			}
				
			GameManager.instance.Gameover ();
		} else if(!GameManager.instance.isGameOver){
			SoundManager.instance.sound (Ahh_Clips[0]);	
		}
	}


	/// <summary>
	/// Touch to enemy (no bloods).
	/// </summary>
	public void TouchEnemy_NoBloods (int _id){	//Body_Part_WheelChair.cs		
		if (GameManager.instance.isGameOver)
			return;
		print ("Wheelchair control_ TouchEnemy Nobloods + ID = " + _id);

		// Whatever _id is, this cuts part 1, frees the rider and ends the round before the effect
		// shows.
		TouchEnemy (1);

		Total_Blood_Effect.SetActive (true);
		SoundManager.instance.sound (Ahh_Clips[3]);	
	}

	public void TouchEnemy (int _id){//Body_Part_WheelChair.cs
		// Even cases only mark the part cut and scream. Cases 3, 5, 7 and 9 detach a limb by
		// calling Cut_Out and disabling the joints that hold it.
		switch(_id){
			case 0:
				print ("body break");
				bodyList [0].isCutted = true;
				Sound_Random_Ahh_Clips ();
				GameManager.instance.Gameover ();
				break;
			case 1:
				bodyList [1].Cut_Out ();
				bodyList [1].myHingeJoints [0].enabled = false;
				Get_Man_Alone ();
				GameManager.instance.Gameover ();
				break;
			case 2:
				bodyList [2].isCutted = true;
				Sound_Random_Ahh_Clips ();
				break;
			case 3:
				bodyList [3].Cut_Out ();
				bodyList [3].myHingeJoints [0].enabled = false;
				bodyList [3].myHingeJoints [1].enabled = false;
				bodyList [3].mySpringJoints [0].enabled = false;
				// Only the two leg flags are read by checkCut_All_Arm_Leg to end the round.
				isArm_out_L = true;	
				checkCut_All_Arm_Leg ();
				break;
			case 4:
				bodyList [4].isCutted = true;
				Sound_Random_Ahh_Clips ();
				break;
			case 5:
				bodyList [5].Cut_Out ();
				bodyList [5].myHingeJoints [0].enabled = false;
				bodyList [5].myHingeJoints [1].enabled = false;
				bodyList [5].mySpringJoints [0].enabled = false;
				isArm_out_R = true;	
				checkCut_All_Arm_Leg ();
				break;
			case 6:
				bodyList [6].isCutted = true;
				Sound_Random_Ahh_Clips ();
				break;
			case 7:
				bodyList [7].Cut_Out ();
				bodyList [7].myHingeJoints [0].enabled = false;
				bodyList [7].myHingeJoints [1].enabled = false;
				bodyList [11].mySpringJoints [0].enabled = false;
				isLeg_out_L = true;	
				checkCut_All_Arm_Leg ();
				break;
			case 8:
				bodyList [8].isCutted = true;
				Sound_Random_Ahh_Clips ();
				break;
			case 9:
				bodyList [9].Cut_Out ();
				bodyList [9].myHingeJoints [0].enabled = false;
				bodyList [9].myHingeJoints [1].enabled = false;
				bodyList [11].mySpringJoints [1].enabled = false;
				isLeg_out_R = true;	
				checkCut_All_Arm_Leg ();
				break;
		}
	}

	private void checkCut_All_Arm_Leg(){
		if (isLeg_out_L && isLeg_out_R) {	
			Get_Man_Alone ();
			GameManager.instance.Gameover ();
		}	
	}

	public void Sound_Random_Ahh_Clips (){		
		// Integer Random.Range excludes its upper bound, so _ind is 0 to 4.
		int _ind = Random.Range (0, 5);	
		if (!GameManager.instance.isGameOver) {
			SoundManager.instance.sound (Ahh_Clips[_ind]);	
		}
	}


	/// <summary>
	/// Ghims the enemy drag.
	/// </summary>
	public void Ghim_EnemyDrag(){//Body_Part_WheelChair.cs, 
		isGhim = true;
		GameManager.instance.Gameover ();

		Get_Man_Alone ();			

		SoundManager.instance.sound (Ahh_Clips[1]);	
	}


	/// <summary>
	/// khi có trường hợp: nạn nhân thoát khỏi wheelchair
	/// </summary>
	private void Get_Man_Alone(){
		print ("get man alone");
		bodyList [14].myHingeJoints [1].enabled = false;		
		bodyList [15].mySpringJoints [0].enabled = false;
		bodyList [15].mySpringJoints [1].enabled = false;
		bodyList [15].mySpringJoints [2].enabled = false;
		print ("get man alone- disable SpringJoint");

		// A diagonal push of 2000 on part 0 throws the body up and forward out of the chair.
		bodyList [0].GetComponent<Rigidbody2D> ().AddForce ((Vector3.up + Vector3.right) * 2000f);		

		// Widens the hinge limits so the freed body flops loosely.
		GameManager.Change_HingeJoint_AngleLimits (bodyList [14].myHingeJoints [0], 20, 100);
		GameManager.Change_HingeJoint_AngleLimits (bodyList [8].myHingeJoints [0], -20, 90);	
		GameManager.Change_HingeJoint_AngleLimits (bodyList [11].myHingeJoints [0], -20, 90);
		GameManager.Change_HingeJoint_AngleLimits (bodyList [2].myHingeJoints [0], -60, 40);
		GameManager.Change_HingeJoint_AngleLimits (bodyList [5].myHingeJoints [0], -60, 40);
		bodyList [1].Cut_Out ();
	}


	/// <summary>
	/// Checks the collision to ground.
	/// </summary>
	public void CheckCollision_To_Ground (float _myCoVel){
		// For example, a speed of 50 takes this branch, 35 takes the next one, and 25 cuts a
		// random limb only when isBlood is set. At 20 or below nothing happens. With isBlood set,
		// both upper branches cut part 1.
		if(_myCoVel > 45){ // rơi xuống có vận tốc lớn hơn 
			if (!isBlood) {
				TouchEnemy_NoBloods (0);
				GameManager.instance.ShowBlood_Created (bodyList [0].transform.position);
			} else {
				TouchEnemy (1);
			}
		}else if(_myCoVel > 30) {
			if (isBlood) {
				TouchEnemy (1);
			} else {
				TouchEnemy_NoBloods (0);
				GameManager.instance.ShowBlood_Created (bodyList [0].transform.position);
			}
		}else if(_myCoVel > 20f && isBlood){
			Random_TouchEnemy ();
		}
	}


	/// <summary>
	/// Randoms the touch enemy. (cho râm).cắt ngẫu nhiên tay hoặc chân
	/// </summary>
	private void Random_TouchEnemy(){ 
		// Values 0 to 3 map to the four detachable limbs.
		int _ind = Random.Range (0, 4);
		switch (_ind) {
		case 0:
			TouchEnemy (3);
			break;
		case 1:
			TouchEnemy (5);
			break;
		case 2:
			TouchEnemy (7);
			break;
		case 3:
			TouchEnemy (9);
			break;
		}
	}


	//Keyboard Input -----------------

	private void keyInput(){		
		// The rocket stays on from key press to key release, so holding Space keeps it firing.
		if(Input.GetKeyDown(KeyCode.Space))
			doRocket();
		else if(Input.GetKeyUp(KeyCode.Space))
			stopRocket();
	}
	
	public void doRocket(){		
			rocket = true;
	}

	public void stopRocket(){	
			rocket = false;
	}
	//------------ ROCKET WHEELCHAIR---------
	private void RocketFunction(){		
		if (rocket && !GameManager.instance.isGameOver && !GameManager.instance.isVictory) {
			rocketOn = true;
			objRocket.SetActive (true);				
			// An impulse applied every physics step in the chair's own frame, so the thrust
			// follows its tilt.
			GetComponent<Rigidbody2D> ().AddRelativeForce (Vector2.right * force_Rocket, ForceMode2D.Impulse);
		} else {
			// When the rocket is idle during play, nothing happens. After game over or victory,
			// the flame is always switched off.
			if(!rocketOn && !GameManager.instance.isGameOver && !GameManager.instance.isVictory)
				return;
			
			rocketOn = false;
			objRocket.SetActive (false);
		}
	}

}
