/*
 * Reacts to trigger contacts on one ragdoll body part and carries out its two destructive
 * outcomes. OnTriggerEnter2D checks the other collider's tag, spawns blood through GameManager and
 * forwards this part's ID, or a cut or blast request, to PlayerController, with the player's
 * isBlood flag choosing which call. Cut_Out and Part_Explore each act only once, guarded by
 * isCutted and isExplorer. Both reveal configured objects and reparent them under
 * PlayerController.instance.Body_out. PlayerController.instance must already exist when Start
 * runs, since Get_myClip reads its clip array there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BodyPartController : MonoBehaviour
{
    [HideInInspector]
    public bool isCutted = false;

    /// <summary>
    /// Passed to every PlayerController touch call and used by Get_myClip to pick a clip index.
    /// </summary>
    public int ID;

    [Header("Cut - Show")]
    [SerializeField] private GameObject[] objShows;

    [Header("Cut - Show and go to Body_out")]
    [SerializeField] private GameObject[] objShows_out;

    public HingeJoint2D[] myHingeJoints;

    [Header("Explore Apart")]
    [SerializeField] private GameObject Part_Parent;
    [SerializeField] private GameObject[] Gameobject_Show;
    [SerializeField] private SpriteRenderer[] SpriteRenders_Hide;
    [SerializeField] private Collider2D[] Collider_Disable;
    private AudioClip myClip;

    [SerializeField] private float Force_Explore_Part_Parent = 200f;
    [HideInInspector]
    public bool isExplorer = false;

    // Start is called before the first frame update
    void Start()
    {
        Get_myClip();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Once a part is cut it ignores every trigger, so a detached limb no longer reports hits.
        if (isCutted)
            return;

        // Chém tên
        if(other.tag == "Enemy")
        {
            // Sinh ra hạt máu trước
            GameManager.instance.ShowBlood_Created(transform.position);

            if (PlayerController.instance.isBlood)
            {
                PlayerController.instance.TouchEnemy(ID);
            }
            else
            {
                PlayerController.instance.TouchEnemy_NoBloods(ID);
            }
        }

        // chém tên
        if(other.tag == "Arrow")
        {
            if (PlayerController.instance.isBlood)
            {

            }
            else
            {

                // Retagging the arrow makes it register only once, because later contacts with the
                // same collider no longer match "Arrow".
                other.tag = "Untagged";
                PlayerController.instance.TouchArrow_NoBloods(ID);
            }
        }

        // Tóm tên
        if (other.tag == "Enemy_Drag")
        {
            // Sinh ra hạt máu trước
            GameManager.instance.ShowBlood_Created(transform.position);

            // isGhim is set at the end of this branch, so after the first grab, further Enemy_Drag
            // contacts still spawn blood but skip the cut and touch calls.
            if (PlayerController.instance.isGhim)
                return;

            if(PlayerController.instance.isBlood)
            {
                PlayerController.instance.cut_Hand_Segway_L();
                PlayerController.instance.cut_Hand_Segway_R();
            }
            else
            {
                PlayerController.instance.TouchEnemy_NoBloods(ID);
            }  

            PlayerController.instance.isGhim = true;
        }

        // Tóm và ném
        if (other.tag == "Explorer")
        {
            // Sinh ra hạt máu trước
            GameManager.instance.ShowBlood_Created(transform.position);

            if (PlayerController.instance.isBlood)
            {
                PlayerController.instance.Explorer_BigBang();
            }
            else
            {
                PlayerController.instance.TouchEnemy_NoBloods(ID);
            }
               
        }
    }

    public void Cut_Out()
    {
        if (isCutted)
            return;

        isCutted = true;

        // The cry is skipped once the game is over or when the current parent is tagged "Finish".
        if(!GameManager.instance.isGameOver)
        {
            if (transform.parent.tag != "Finish")
            {
                SoundManager.instance.sound(myClip);
            }
        }

        // Hiện hình ảnh nếu cần 
        if(objShows.Length > 0)
        {
            foreach(GameObject obj in objShows)
            {
                obj.SetActive(true);
            }
        }

        if(objShows_out.Length > 0)
        {
            foreach(GameObject obj in objShows_out)
            {
                obj.SetActive(true);
                // These objects move to Body_out at once, while the part itself follows only after
                // the two-second delay in Get_Out.
                obj.transform.parent = PlayerController.instance.Body_out;
            }
        }

        // The coroutine runs on this component, so the reparenting only happens if this object
        // stays active for the full two seconds.
        StartCoroutine(Get_Out());
    }

    IEnumerator Get_Out()
    {
        yield return new WaitForSeconds(2f);
        transform.parent = PlayerController.instance.Body_out;
    }

    void Get_myClip()
    {
        // For example, ID 8 gets Ahh_Clips[4] and ID 7 gets Ahh_Clips[1], while any unlisted ID
        // such as 10 or 13 falls through to Ahh_Clips[0].
        if (ID == 0 || ID == 1)
        {
            myClip = PlayerController.instance.Ahh_Clips[5];
        }
        else if (ID == 2 || ID == 5 || ID == 8 || ID == 11)
        {
            myClip = PlayerController.instance.Ahh_Clips[4];
        }
        else if (ID == 3 || ID == 6)
        {
            myClip = PlayerController.instance.Ahh_Clips[3];
        }
        else if (ID == 9 || ID == 12)
        {
            myClip = PlayerController.instance.Ahh_Clips[2];
        }
        else if (ID == 4 || ID == 7)
        {
            myClip = PlayerController.instance.Ahh_Clips[1];
        }
        else
        {
            myClip = PlayerController.instance.Ahh_Clips[0];
        }
    }


    public void Part_Explore()
    {
        if (isExplorer)
            return;

        // The flag is set before the null and empty checks, so a part with no Part_Parent or no
        // children is still marked as exploded, and later calls do nothing.
        isExplorer = true;

        if (Part_Parent == null)
            return;

        if (Part_Parent.transform.childCount == 0)
            return;

        // active obj
        Part_Parent.SetActive(true);
        StartCoroutine(Part_Explore_Delay(3));
       
        // Hide
        if (SpriteRenders_Hide.Length > 0)
        {
            for (int i = 0; i < SpriteRenders_Hide.Length; i++)
            {
                SpriteRenders_Hide[i].enabled = false;
            }
        }

        if (Collider_Disable.Length > 0)
        {
            for (int i = 0; i < Collider_Disable.Length; i++)
            {
                Collider_Disable[i].enabled = false;
            }
        }

        if (Gameobject_Show.Length > 0)
        {
            foreach (GameObject obj in Gameobject_Show)
            {
                obj.SetActive(true);
                obj.transform.parent = PlayerController.instance.Body_out;
            }
        }

        Vector3 vecDir = Vector3.zero;
        // Fire all children
        for (int i = 0; i < Part_Parent.transform.childCount; i++)
        {
            // A y value in 0..1 keeps each push sideways or upward. Normalizing makes the force
            // size always equal Force_Explore_Part_Parent, except when both random values are near
            // zero, in which case Vector3.Normalize returns zero.
            vecDir = new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1f), 0f);
            vecDir = Vector3.Normalize(vecDir);

            // Every child of Part_Parent must carry a Rigidbody2D, or GetComponent returns null
            // and AddForce throws.
            Part_Parent.transform.GetChild(i).GetComponent<Rigidbody2D>().AddForce(vecDir * Force_Explore_Part_Parent, ForceMode2D.Force);
        }
    }

    IEnumerator Part_Explore_Delay(float _time)
    {
        yield return new WaitForSeconds(_time);
        // After _time seconds, this part's Rigidbody2D, if it has one, is made Static so it stops
        // moving.
        if (GetComponent<Rigidbody2D>() != null)
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
        
    }

}
