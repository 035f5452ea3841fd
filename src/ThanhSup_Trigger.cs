/*
 * When a collider on layer 8 enters this trigger, deactivates Objects_Hide and activates
 * Objects_Show; it does so on every entry.
 */
using UnityEngine;

public class ThanhSup_Trigger : MonoBehaviour {

    [SerializeField] GameObject[] Objects_Hide;
    [SerializeField] GameObject[] Objects_Show;


	// Use this for initialization
	void Start () {
	
	}
	

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == 8) {
            Go();
        }
    }

    void Go()
    {
        // Hiding runs before showing, so an object placed in both lists ends up active.
        if(Objects_Hide.Length > 0) {
            foreach(GameObject Obj in Objects_Hide) {
                Obj.SetActive(false);
            }
        }        
        
        if(Objects_Show.Length > 0) {
            foreach(GameObject Obj in Objects_Show) {
                Obj.SetActive(true);
            }
        }

    }
}
