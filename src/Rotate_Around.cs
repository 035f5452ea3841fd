/*
 * Turns a platform one of two ways each frame. By default it spins this transform steadily at
 * RotateSpeed degrees per second. When isRot_From_To_Enable is set, it instead steps Tran_Target's
 * z angle through the Angles list. In that mode each arrival shows only the matching Obj_Flipflop
 * entry, and finishing the list without isLoop applies the hide/show lists once and stops.
 */
using UnityEngine;

public class Rotate_Around : MonoBehaviour {

    [SerializeField] private bool isRot_From_To_Enable;
    Vector3 Rotate_Vec;

    [Header("Rotate From _ To")]
    [SerializeField] private Transform Tran_Target;
    [SerializeField] private float[] Angles;
    public float currentAngle;
    [SerializeField] private bool isLoop;
    int index = 0;

    [Header ("Show Hide obj When Finish Rot")]
    [SerializeField] GameObject[] Obj_hide;
    [SerializeField] GameObject[] Obj_show;

    [Header("Show Hide obj Flipflop after Next index")]
    [SerializeField] GameObject[] Obj_Flipflop;

    [Header ("Rotate Around")]
    [SerializeField] private float RotateSpeed = 100;

    bool isGo_Enable = true;


	// Use this for initialization
	void Start () {
        if( Tran_Target == null ) {
            Tran_Target = this.transform;
        }

	}
	
	// Update is called once per frame
	void Update () {

        Rotate();

        Rotate_From_To();

        currentAngle = Tran_Target.eulerAngles.z;
	}

    private void Rotate(){
        if(isRot_From_To_Enable) { return; }


        Rotate_Vec = new Vector3 (0, 0, RotateSpeed * Time.deltaTime);
        this.transform.Rotate (Rotate_Vec);
    }

    private void Rotate_From_To(){

        if(!isRot_From_To_Enable || Angles.Length <= 0 || !isGo_Enable) { return; }

        Vector3 EulerAngle_old = Tran_Target.eulerAngles;

        // Arrival means within 2 degrees. At 100 deg/s and 60 fps each frame moves about 1.7
        // degrees, which stays inside that window as long as a step is under about 4 degrees.
        if( Mathf.Abs( EulerAngle_old.z - Angles[index]) < 2 ) {

            Obj_FlipFlop_Work(index);

            if(index >= Angles.Length - 1) {
                index = 0;

                if(!isLoop) {

                    Obj_Work();

                    isGo_Enable = false;
                }
            }
            else {
                index++;
            }
        }

        // eulerAngles.z reads back in the 0–360 range and the direction comes from the sign of the
        // raw difference, so going from 350 to 10 turns down through 180 rather than across 0.
        EulerAngle_old.z += Mathf.Sign (Angles[index] - EulerAngle_old.z) * RotateSpeed * Time.deltaTime;

        Tran_Target.eulerAngles = EulerAngle_old;

    }

    private void Obj_FlipFlop_Work(int _index)
    {
        if (Obj_Flipflop.Length == 0) { return; }

        foreach(GameObject Obj in Obj_Flipflop)
        {
            Obj.SetActive(false);
        }

        // Obj_Flipflop is indexed with the Angles index, so when it is not empty it needs an entry
        // for each angle.
        Obj_Flipflop[_index].SetActive(true);
    }

    private void Obj_Work()
    {
        if(Obj_hide.Length > 0)
        {
            foreach(GameObject Obj in Obj_hide)
            {
                Obj.SetActive(false);
            }
        }

        if(Obj_show.Length > 0)
        {
            foreach(GameObject Obj in Obj_show)
            {
                Obj.SetActive(true);
            }
        }
    }

}
