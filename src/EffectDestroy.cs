/*
 * Waits each frame until the animator on the first child is 95% through its current state, then
 * destroys this object.
 */
using UnityEngine;
using System.Collections;

public class EffectDestroy : MonoBehaviour {

	Animator m_anim;
	// Use this for initialization
	void Start () {
		m_anim = transform.GetChild (0).GetComponent<Animator> ();
		StartCoroutine ("TimeToDestroy");
	}
	
	IEnumerator TimeToDestroy(){
		do{
			yield return null;
		}while(m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime<0.95f);
		Destroy (gameObject);
	}
}
