/*
 * Reports hits on one JiangShi body part to the JiangShi_Control singleton and handles cutting the
 * part loose. OnTriggerEnter2D reacts to four collider tags: it spawns blood through GameManager
 * and passes this part's ID to the controller, which reads the public joint arrays by fixed index.
 * Cut_Out runs once per part: it shows the part's effect objects and moves the outward ones under
 * the controller's Body_out. It then starts Get_Out, which two seconds later moves the part there
 * too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Body_Part_JiangShi : MonoBehaviour
{
    [Header("Status")]
    [HideInInspector] public bool isCutted = false;
    [HideInInspector] public bool isExplorer = false;

    [Header("Cut - Show - Blood streem + 1 2")]
    [SerializeField] private GameObject[] objShows;

    [Header("Cut - Show and go to Body_out - Blood ground")]
    [SerializeField] private GameObject[] objShows_out;

    /// <summary>
    /// Sent to the controller on every hit; an arrow on ID 1 counts twice.
    /// </summary>
    public int ID = 0;
    /// <summary>
    /// The controller reads these by slot (0, and also 1 on parts 12 and 13), so their order in the
    /// Inspector matters.
    /// </summary>
    public HingeJoint2D[] myHingeJoints;
    public SpringJoint2D[] mySpringJoints;
    public DistanceJoint2D[] myDistanceJoints;

    [Header("Explore Apart")]
    [SerializeField] private float Force_Explore_Part_Parent = 200f;
    [SerializeField] private GameObject Part_Parent;
    [SerializeField] private GameObject[] Gameobject_Show;
    [SerializeField] private GameObject[] Gameobject_Hide;
    [SerializeField] private SpriteRenderer[] SpriteRenders_Hide;
    [SerializeField] private Collider2D[] Collider_Disable;
    private AudioClip myClip;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            GameManager.instance.ShowBlood_Created(transform.position);
            if(!JiangShi_Control.instance.isBlood)
            {
                print("TouchEnemy ID = " + ID);
                JiangShi_Control.instance.TouchEnemy_NoBloods(ID);
            }
        }

        if (other.tag == "Arrow")
        {
            if (!JiangShi_Control.instance.isBlood)
            {
                // The arrow is retagged only in the no-blood mode. The same arrow then no longer
                // matches when it enters another part, so it is counted once.
                other.tag = "Untagged";
                JiangShi_Control.instance.TouchArrow_NoBloods(ID);
            }
        }

        if (other.tag == "Enemy_Drag")
        {
            GameManager.instance.ShowBlood_Created(transform.position);
            // Once pinned, later drag hits only show blood.
            if (JiangShi_Control.instance.isGhim) return;
            JiangShi_Control.instance.Ghim_EnemyDrag();
        }
        if (other.tag == "Explorer")
        {
            GameManager.instance.ShowBlood_Created(transform.position);
            if (!JiangShi_Control.instance.isBlood)
            {
                JiangShi_Control.instance.TouchEnemy_NoBloods(ID);
            }
        }
    }

    public void Cut_Out()
    {
        // Guards against a second cut, so the effects and the coroutine run at most once per part.
        if (isCutted) return;
        isCutted = true;
      
        if (objShows.Length > 0)
        {
            foreach (var item in objShows)
            {
                item.SetActive(true);
            }
        }
        if(objShows_out.Length > 0)
        {
            foreach (var item in objShows_out)
            {
                item.SetActive(true);
                item.transform.parent = JiangShi_Control.instance.Body_out;
            }
        }

        StartCoroutine(Get_Out());
    }

    public IEnumerator Get_Out()
    {
        yield return new WaitForSeconds(2.0f);
        // Layer 0 is Unity's Default layer.
        transform.parent = JiangShi_Control.instance.Body_out;
        gameObject.layer = 0;
    }
}
