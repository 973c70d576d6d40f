/*
 * Gives a spawned object a random launch and keeps it bouncing inside a fixed box until it fades
 * out. Start picks a velocity with x between -VelocityX and VelocityX and y between 0 and
 * VelocityY. FixedUpdate reverses the x speed beyond x ±0.66 and the y speed below y -0.83. After
 * 2 seconds the Destroy animation plays, and the object is removed once that animation is 95
 * percent done.
 */
using UnityEngine;
using System.Collections;

public class GoldControl : MonoBehaviour {

    //组件
    private Animator m_anim;
    public float VelocityX;
    public float VelocityY;
    private Transform m_trans;
    private Rigidbody2D m_rigid;
    private float Xrate;
    private float Yrate;


    void Awake()
    {
        m_anim = GetComponent<Animator>();
        m_trans = transform;
        m_rigid = GetComponent<Rigidbody2D>();
    }

	// Use this for initialization
	void Start () {
        Invoke("StartDestroy", 2f);
        Xrate = UnityEngine.Random.Range(-1f, 1f);
        Yrate = UnityEngine.Random.Range(0f, 1f);
        m_rigid.velocity = new Vector2(Xrate * VelocityX, Yrate * VelocityY);
        
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (m_trans.position.x <= -0.66f || m_trans.position.x >= 0.66f)
        {
            m_rigid.velocity = new Vector2(-m_rigid.velocity.x, m_rigid.velocity.y);
        }
        if (m_trans.position.y <=  -0.83f)
        {
            m_rigid.velocity = new Vector2(m_rigid.velocity.x, -m_rigid.velocity.y);
        }
	}

    private void StartDestroy()
    {
        m_anim.SetBool("Destroy", true);
        StartCoroutine("_Destroy");
    }
    IEnumerator _Destroy()
    {
        AnimatorStateInfo anim;
        do
        {
            yield return null;
            anim = m_anim.GetCurrentAnimatorStateInfo(0);
        } while (anim.normalizedTime < 0.95f);

        Destroy(gameObject);
    }
}
