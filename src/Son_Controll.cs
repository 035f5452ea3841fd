/*
 * Handles an object held by a HingeJoint2D, released when a joint breaks, when an Enemy, Explorer
 * or Enemy_Drag trigger touches it, or through BabyOut. After_Break then plays a scream, sets mass
 * 5 and gravity 1, and moves the object and its direct children to layer 0. Three seconds later it
 * plays clip 6 from PlayerControll_An unless the game is over. A second after that, part 12 of
 * that controller loses its first hinge and spring and goes to layer 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Son_Controll : MonoBehaviour
{
    [SerializeField] private AudioClip[] Ahh_Clips;
    private bool isBreak = false;
    private void OnJointBreak2D(Joint2D brokenJoint)
    {
        // After_Break sets isBreak, so the child is released only once.
        if (isBreak) return;

        print("SonControl _ Breaked");
        After_Break();


    }

    void After_Break()
    {
        print("SonControll _ after break");
        isBreak = true;
        Sound_Random_Ahh_Clips();
        StartCoroutine(Delay_After_Break(3));
        GetComponent<Rigidbody2D>().mass =5;
        GetComponent<Rigidbody2D>().gravityScale = 1;

        Baby_ChangeLayer();
        
    }

    IEnumerator Delay_After_Break(float _timer)
    {
        yield return new WaitForSeconds(_timer);
        gameObject.layer = 0;
        if (!GameManager.instance.isGameOver){
            SoundManager.instance.sound(PlayerControll_An.instance.Ahh_Clips[6]);
        }
        StartCoroutine(Ghe_roi());
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "tire")
        {
            Sound_Random_Ahh_Clips();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isBreak) return;

        if (other.tag == "Enemy" || other.tag == "Explorer" || other.tag == "Enemy_Drag")
        {
            print("son die");
            // The hinge is disabled by hand here and in BabyOut, since no joint break has released
            // it.
            GetComponent<HingeJoint2D>().enabled = false;
            After_Break();
        }
    }

    void Sound_Random_Ahh_Clips()
    {
        // Needs at least one clip; the upper bound is exclusive, so every clip can be picked.
        int _ranNum = Random.Range(0, Ahh_Clips.Length);
        SoundManager.instance.sound(Ahh_Clips[_ranNum]);
    }


    public void BabyOut()
    {
        if (isBreak) return;
        GetComponent<HingeJoint2D>().enabled = false;
        After_Break();
    }



    private void Baby_ChangeLayer()
    {
        gameObject.layer = 0;
        // Iterating a Transform visits only its direct children, not deeper ones.
        foreach (Transform _skin in transform)
        {
            _skin.gameObject.layer = 0;
        }
    }

    public IEnumerator Ghe_roi()
    {
        yield return new WaitForSeconds(1.0f);
        PlayerControll_An.instance.bodyList[12].myHingeJoints[0].enabled = false;
        PlayerControll_An.instance.bodyList[12].mySpringJoints[0].enabled = false;
        PlayerControll_An.instance.bodyList[12].gameObject.layer = 0;
        foreach (Transform _skin in PlayerControll_An.instance.bodyList[12].transform)
        {
            _skin.gameObject.layer = 0;
        }
    }
}
