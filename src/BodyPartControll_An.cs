/*
 * Handles hits on one rider body part. Trigger and collision callbacks sort the other object by
 * tag or layer and report this part's ID to the PlayerControll_An singleton, picking the call from
 * its isBlood and isGhim flags and this part's own state. Cut_Out and Part_Explore are the part's
 * responses to being cut or burst. They activate prepared objects and reparent them under
 * Body_out, then a coroutine later detaches or freezes the part. Each runs at most once, guarded
 * by isCutted and isExplorer.
 */
using UnityEngine;
using System.Collections;

public class BodyPartControll_An : MonoBehaviour {

    /// <summary>
    /// One-way flags set by Cut_Out and Part_Explore; nothing shown clears them.
    /// </summary>
    [Header("Status")]
    [HideInInspector] public bool isCutted;
    [HideInInspector] public bool isExplorer;
    public int ID = 0; // 1 = Body , 21 = Tay1 , 31 = Chan1 // 22 = Tay2 , 32 = Chan2
    //  1 = body, 20 = tay phai, 21 = tay phu phai, 22 = ban tay phai... 30 = chan trai, 31 = chan phu trai , 32 = ban chan trai

    [Header("Cut - Show - Blood streem + 1 2")]
    [SerializeField] private GameObject[] objShows;
    // vI for cac obj de show, bat canh tay len
    // vD: bat luon 2 obj blood 1 2 ... show may obj con can tay phu rot xuong

    [Header("Cut - Show and go to Body_out - Blood ground")]
    [SerializeField] private GameObject[] objShows_out;

    // cac khop noi
    public HingeJoint2D[] myHingeJoints;
    public SpringJoint2D[] mySpringJoints;

    [Header("Explore Apart")]
    [SerializeField] private GameObject Part_Parent;
    [SerializeField] private GameObject[] Gameobject_Show;
    [SerializeField] private GameObject[] Gameobject_Hide;

    [SerializeField] private SpriteRenderer[] SpriteRenders_Hide;
    [SerializeField] private Collider2D[] Collider_Disable;

    AudioClip myClip;
    [SerializeField] private float Force_Explore_Part_Parent = 200;

    /// <summary>
    /// With blood on, enemy hits escalate per part: an intact part reports TouchEnemy, a cut part
    /// reports Explore, and an exploded part reports nothing. Blood is spawned on every hit.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            GameManager.instance.ShowBlood_Created(this.transform.position);

            if ( PlayerControll_An.instance.isBlood)
            {
                print("Enemy Name = " + other.name);

                // 2 Truong hop _ 1 la phan tren | 2 la nua vat the
                if ( !isCutted){
                    PlayerControll_An.instance.TouchEnemy(ID);
                }
                else if (!isExplorer){
                    PlayerControll_An.instance.Explore(ID);
                }

            }
            else // Khong Blood
            {
                PlayerControll_An.instance.TouchEnemy_NoBloods(ID);
            }
        }
        else if( other.tag == "Arrow") {
            if (PlayerControll_An.instance.isBlood)
            {
            }
            else // Khong Blood
            {
                // Retagging makes this arrow match no branch on later contacts, so each arrow is
                // reported only once.
                other.tag = "Untagged";
                PlayerControll_An.instance.TouchArrow_NoBloods(ID);
            }
        }
        else if (other.tag == "Enemy_Drag")
        {
            GameManager.instance.ShowBlood_Created(this.transform.position);

            // Blood is still spawned when isGhim is already set; only the Ghim_EnemyDrag call is
            // skipped.
            if (PlayerControll_An.instance.isGhim) { return; }

            PlayerControll_An.instance.Ghim_EnemyDrag();
        }
        else if (other.tag == "Explorer"){

            GameManager.instance.ShowBlood_Created(this.transform.position);

            if ( PlayerControll_An.instance.isBlood )
            {
                PlayerControll_An.instance.Explore(-1);
                print("Explorer name = " + other.name);
            }
            else {
                PlayerControll_An.instance.TouchEnemy_NoBloods(ID);
            }
        }

    }

    void OnCollisionEnter2D(Collision2D col){

        // The tire and ground checks are independent, so one contact can trigger both. Ground
        // impact speed is reported only for ID 1, as the magnitude of the relative velocity.
        if(col.gameObject.tag == "tire")
        {
            PlayerControll_An.instance.Explore(ID);
        }


        if(ID == 1 && col.gameObject.layer == 9)
        {
            PlayerControll_An.instance.CheckCollision_To_Ground(col.relativeVelocity.magnitude);
        }
    }

    // WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------
    // WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------ WHEN CUTTED ------
    public void Cut_Out() {
        if (isCutted) { return; }

        isCutted = true;

        if (!GameManager.instance.isGameOver && this.transform.parent.tag != "Finish")
        {
        }

        if (objShows.Length > 0){
            foreach( GameObject ObjShow in objShows ) {
                ObjShow.SetActive(true);
            }
        }

        if(objShows_out.Length > 0) {
            foreach(GameObject ObjShow in objShows_out) {
                ObjShow.SetActive(true);

                // Reparented under Body_out so these objects no longer move with this part's
                // transform.
                ObjShow.transform.parent = PlayerControll_An.instance.Body_out;
            }
        }

        StartCoroutine(Get_Out());

        //Play Sound
        if (!GameManager.instance.isGameOver)
        {
            PlayerControll_An.instance.Sound_Random_Ahh_Clips();
        }
    }

    /// <summary>
    /// Two seconds later the part itself moves under Body_out and onto layer 0, Unity's Default
    /// layer.
    /// </summary>
    IEnumerator Get_Out() {
        yield return new WaitForSeconds(2.0f);

        this.transform.parent = PlayerControll_An.instance.Body_out;
        this.gameObject.layer = 0;
    }

    // WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------
    // WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ WHEN EXPLORE APART ------ 
    public void Part_Explore(){

        // isExplorer is set before the Part_Parent checks, so a missing or childless Part_Parent
        // still counts as exploded for the enemy check in OnTriggerEnter2D.
        if (isExplorer) { return; }
        isExplorer = true;

        if(Part_Parent == null) { return; }

        if(Part_Parent.transform.childCount == 0) { return; }
   
        Part_Parent.SetActive (true);
        StartCoroutine (Part_Explore_Delay (3));

        if (SpriteRenders_Hide.Length > 0) {
            for (int i = 0; i < SpriteRenders_Hide.Length; i++) {
                SpriteRenders_Hide [i].enabled = false;
            }
        }

        if (Collider_Disable.Length > 0) {
            for (int i = 0; i < Collider_Disable.Length; i++) {
                Collider_Disable [i].enabled = false;
            }
        }

        if(Gameobject_Show.Length > 0) {
            foreach(GameObject Obj in Gameobject_Show) {
                Obj.SetActive(true);
                Obj.transform.parent = PlayerControll_An.instance.Body_out;
            }
        }

        if(Gameobject_Hide.Length > 0) {
            foreach(GameObject Obj in Gameobject_Hide) {
                Obj.SetActive(false);
            }
        }

        Vector3 Force = Vector3.zero;

        for( int i = 0; i < Part_Parent.transform.childCount; i++ ){
            Force.x = Random.Range (-1f, 1f);
            Force.y = Random.Range (0f, 1f); // chi bay len tren
            Force.z = 0;

            // Normalizing gives every child the same force size: a draw of (0.3, 0.4) becomes
            // (0.6, 0.8), which times 200 is (120, 160). Since y is never negative, pieces fly up
            // or sideways. Each child needs a Rigidbody2D.
            Force = Vector3.Normalize (Force);

            Part_Parent.transform.GetChild(i).GetComponent<Rigidbody2D>().AddForce(Force * Force_Explore_Part_Parent);

        }

    }

    IEnumerator Part_Explore_Delay(float _time)
    {
        yield return new WaitForSeconds(_time);

        // Three seconds after the burst, the part's own body turns Static, freezing it where it
        // is.
        if (this.GetComponent<Rigidbody2D> () != null) {
            this.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
        }
    }
}
