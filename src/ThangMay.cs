/*
 * Moves bodyPos through the target waypoints in FixedUpdate, in a straight line per leg, and wraps
 * back to target[0] after the last one. Reaching the last waypoint applies the hide/show lists
 * and, without isLoop, stops the platform; leaving target[0] again undoes them.
 */
using UnityEngine;

public class ThangMay : MonoBehaviour {

    [Header ("Basic Parameter")]
    public Transform[] target;
    public float speed = 1.5f;
    [SerializeField] private float speed_Back;
    public Transform bodyPos;
    [SerializeField] private bool isLoop = true;

    private Vector3 Move_direction;
    private int index = 0;


    [Header ("Show hide Obj _ when Finish")]
    [SerializeField] GameObject[] Obj_hide;
    [SerializeField] GameObject[] Obj_show;


    private bool isGo_Enable = true;


    // Use this for initialization
    void Start () {

        Move_direction = Vector3.Normalize(target[0].position - bodyPos.position);

        // A zero or negative speed_Back falls back to speed, so the return leg toward target[0]
        // uses its own speed only when one is set.
        if (speed_Back <= 0){
            speed_Back = speed;
        }

	}
	
	// Update is called once per frame
	void FixedUpdate()
    {

        goToTarget();
	}

    private void goToTarget()
    {
        if (bodyPos == null || !isGo_Enable) { return; }

        // Arrival is within 0.4 units; at speed 1.5 and a 0.02 s fixed step each move is 0.03
        // units, well inside that. Direction is computed only here and in Start, so a waypoint
        // that moves mid-leg is not followed.
        if( Vector3.Distance(bodyPos.position, target[index].position) < 0.4f) {

            if (index >= target.Length - 1){

                index = 0;

                if (!isLoop) { isGo_Enable = false; }

                Action_After_Finish();

            }
            else {
                // This also runs on the first arrival at target[0], resetting the lists before the
                // first cycle.
                if (index == 0) { UnAction_After_Finish(); }
                index++; 
            }

            Move_direction = Vector3.Normalize(target[index].position - bodyPos.position);
        }

        // bien tran
        if(index == 0) {
            bodyPos.position += Move_direction * Time.deltaTime * speed_Back;
        }
        else {
            bodyPos.position += Move_direction * Time.deltaTime * speed;
        }
    }


    private void Action_After_Finish()
    {
        if (Obj_hide.Length > 0){
            foreach( GameObject Obj in Obj_hide) {
                Obj.SetActive(false);
            }
        }

        if (Obj_show.Length > 0)
        {
            foreach (GameObject Obj in Obj_show)
            {
                Obj.SetActive(true);
            }
        }
    }

    private void UnAction_After_Finish()
    {
        if (Obj_hide.Length > 0)
        {
            foreach (GameObject Obj in Obj_hide)
            {
                Obj.SetActive(true);
            }
        }

        if (Obj_show.Length > 0)
        {
            foreach (GameObject Obj in Obj_show)
            {
                Obj.SetActive(false);
            }
        }
    }


}
