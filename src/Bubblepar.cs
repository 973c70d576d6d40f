/*
 * Moves a bubble left at 0.8 times the given horizontal speed while it rises at Vspeed, enables
 * its animator after 1.5 seconds, and destroys it once that animation is 95% through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bubblepar : MonoBehaviour {

	public float Vspeed;

	private float timer;
	private Animator m_anim;
	private Transform m_trans;
	private Vector3 MoveSpeed;
	

	// Use this for initialization
	public void InitValue(float parentspeed){
		m_anim = GetComponent<Animator>();
		m_trans = transform;
		timer = 0;
		// Example: parentspeed 2 gives -1.6 units per second on x. InitValue must run first, since
		// StartMove needs m_anim and m_trans.
		MoveSpeed = new Vector3(-parentspeed*0.8f,Vspeed,0);
		StartCoroutine("StartMove");
	}

	IEnumerator StartMove(){
		do{
			m_trans.Translate(MoveSpeed*Time.deltaTime);
			yield return null;
			timer+=Time.deltaTime;
			if(timer>1.5f)
				m_anim.enabled = true;
		}while(m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime<0.95f);
		Destroy(gameObject);
	}
}
