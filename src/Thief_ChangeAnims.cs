/*
 * Plays the PyroRunning state on the attached Animator when the object starts.
 */
using UnityEngine;


public class Thief_ChangeAnims : MonoBehaviour {

    private Animator animator;

	// Use this for initialization
	void Start () {
        animator = gameObject.GetComponent<Animator>();
        animator.Play("PyroRunning");
	}


}
