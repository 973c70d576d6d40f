/*
 * Launches a debris sprite upward at Velocity times a random 0.85 to 1, with a random sideways
 * speed of up to half Velocity in either direction and a gravity scale of 0.3. It spins at a
 * random rate and is destroyed once it falls below y = -1.2.
 */
using UnityEngine;
using System.Collections;

public class Enemyparticle : MonoBehaviour {

	Rigidbody2D m_rigid;
	Transform m_trans;
	public float MinAngleSpeed;
	public float MaxAngleSpeed;
	public float Velocity;
	// Use this for initialization
	void Awake () {
		m_trans = transform;
		m_rigid = GetComponent<Rigidbody2D>();
		Init ();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_trans.position.y < -1.2f) {
			Destroy(gameObject);
		}
	}

	void Init(){
		float angleSpeed = Random.Range(MinAngleSpeed,MaxAngleSpeed);
		StartCoroutine(StartRotate(angleSpeed));
		
		int side = Random.Range(0,2);
		float direction = 1;
		if(side==0)
			direction = -1;
		// Random.Range(0, 2) returns 0 or 1, so each side is equally likely.
		float xSpeed = direction*Random.Range(0.0f,0.5f)*Velocity;
		StartCoroutine(StartMove(xSpeed));
		float scale = Random.Range (0.85f, 1.0f);
		m_rigid.velocity = new Vector2 (m_rigid.velocity.x, Velocity*scale);
		m_rigid.gravityScale = 0.3f;


	}

	IEnumerator StartRotate(float speed){
		while(true){
			m_trans.Rotate(Vector3.forward*speed*Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// The x velocity is reapplied every frame, so gravity changes only the vertical part. Both
	/// coroutines run until the object is destroyed.
	/// </summary>
	IEnumerator StartMove(float VelocityX){
		while (true) {
			m_rigid.velocity = new Vector2(VelocityX,m_rigid.velocity.y);
			yield return null;
		}
	}

}
