/*
 * Sits on each rider body part and passes its physics contacts, keyed by the part's ID, to the
 * WheelChair_Control singleton. Triggers tagged Enemy, Enemy_Drag or Explorer first spawn a blood
 * effect through GameManager, then report the hit. Arrow triggers report a hit without a blood
 * effect. WheelChair_Control in turn calls Cut_Out, which shows the cut visuals once and, two
 * seconds later, moves the part under Body_out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Body_Part_WheelChair : MonoBehaviour {
	[Header("Status")]
	public int ID;	
	/// <summary>
	/// Set by Cut_Out or directly by WheelChair_Control; once true, Cut_Out returns at once, so a
	/// part is never cut twice.
	/// </summary>
	[HideInInspector] public bool isCutted = false;	
	[HideInInspector] public bool isExplorer = false;

	[Header("Cut - Show - Blood streem + 1 2")]
	public GameObject[] objShows;

	[Header("Cut - Show and go to Body_out - Blood ground")]
	[SerializeField] private GameObject[] objShows_out;		

	public HingeJoint2D[] myHingeJoints;
	public SpringJoint2D[] mySpringJoints;
	public DistanceJoint2D[] myDistanceJoints;

	[Header("Explore Apart")]
	[SerializeField] private GameObject Part_Parent;
	[SerializeField] private GameObject[] Gameobject_Show;
	[SerializeField] private GameObject[] Gameobject_Hide;
	[SerializeField] private SpriteRenderer[] SpriteRenders_Hide;
	[SerializeField] private Collider2D[] Collider_Disable;
	[SerializeField] private float Force_Explore_Part_Parent = 200;


	private AudioClip myClip;

	void OnTriggerEnter2D (Collider2D other){
		if(other.tag == "Enemy"){	
			GameManager.instance.ShowBlood_Created(transform.position);
			if(!WheelChair_Control.instance.isBlood) {
				// The ID here only reaches the log, because TouchEnemy_NoBloods always runs
				// TouchEnemy(1) and ends the round.
				WheelChair_Control.instance.TouchEnemy_NoBloods(ID);							
				print ("body part: trigger enter ID = " + ID);
			}
		}

		if (other.tag == "Arrow") {	
			if (!WheelChair_Control.instance.isBlood) {
				// Retagging first stops the same arrow from being counted again when it enters
				// another part's trigger.
				other.tag = "Untagged";
				WheelChair_Control.instance.TouchArrow_NoBloods (ID);
			}
		}

		if(other.tag == "Enemy_Drag"){
			GameManager.instance.ShowBlood_Created(transform.position);
			// isGhim is set inside Ghim_EnemyDrag, so later contacts from other parts skip the
			// drag handling.
			if(WheelChair_Control.instance.isGhim)
				return;
			WheelChair_Control.instance.Ghim_EnemyDrag();	
		}

		if(other.tag == "Explorer") {
			GameManager.instance.ShowBlood_Created (transform.position);
			if (!WheelChair_Control.instance.isBlood) {
				WheelChair_Control.instance.TouchEnemy_NoBloods (ID);
			}
		}
	}

	void OnCollisionEnter2D (Collision2D col){
		if (col.gameObject.tag == "tire") {
		}
		// Only the part with ID 1 reports landings, so each impact on layer 9 is judged once.
		if (ID == 1 && col.gameObject.layer == 9) {
			print ("myVel Collision = " + col.relativeVelocity.magnitude);
			WheelChair_Control.instance.CheckCollision_To_Ground (col.relativeVelocity.magnitude);
		}
	}


	public void Cut_Out() {
		if(isCutted)
			return;
		isCutted = true;

		if (!GameManager.instance.isGameOver && transform.parent.tag != "Finish") {
		}

		if(objShows.Length > 0){
			foreach (GameObject obj in objShows) {
				obj.SetActive (true);
			}
		}

		if(objShows_out.Length > 0){
			foreach (GameObject obj_out in objShows_out) {
				obj_out.SetActive (true);
				// These objects move under Body_out at once, while the part itself waits for
				// Get_Out.
				obj_out.transform.parent = WheelChair_Control.instance.Body_out;
			}
		}

		StartCoroutine (Get_Out ());
	}

	public IEnumerator Get_Out(){
		yield return new WaitForSeconds(2);
		// After the delay, the part also moves under Body_out and drops to layer 0.
		transform.parent = WheelChair_Control.instance.Body_out;
		gameObject.layer = 0;
	}
		
}
