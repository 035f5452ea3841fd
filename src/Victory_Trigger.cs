/*
 * Calls GameManager's Victory when a collider on layer 8 enters this trigger.
 */
using UnityEngine;

public class Victory_Trigger : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == 8) {
            GameManager.instance.Victory();
        }
    }
}
