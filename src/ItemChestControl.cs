/*
 * Moves a chest sideways showing one item icon and reacts to recognized gestures. InitValues sets
 * the direction and first icon, and Start subscribes GestureDown to the gesture event. Drawing the
 * shown icon's name, or the bolt gesture, breaks the chest: it scatters particles and money
 * pieces, adds 21 to the score and removes itself. The subscription is dropped when the chest
 * breaks or nears the screen edge, before the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemChestControl : MonoBehaviour {

    private Transform m_trans;
    private Animator m_anim;
    private Vector3 Dir;
    public float MoveSpeed;
    private int Life;

    //ItemIcon
    public GameObject Item_Icon;
    private List<int> IconIndexs;
    private int CurrentIndex;

    //Dong Chuyen dong
    public GameObject Particles;
    public GameObject MoneyPrefab;
    private bool Dead;

    void Awake()
    {
        m_trans = transform;
        m_anim = GetComponent<Animator>();
    }

    void Start()
    {
        GameControl.Instance.Distinguish.OnGesturedised += new DisTinguish.EventHandler(GestureDown);
    }
    
    //Init Value
    public void InitValues(int dir)
    {
        IconIndexs = new List<int>();
        // A Life of 1 means the first correct gesture breaks the chest; a larger value would show
        // a new, not yet used icon after each hit.
        Life = 1;
        if (dir == 0)
        {
            Dir = Vector3.right;
        }
        else
        {
            Dir = Vector3.left;
        }
        //Init icon
        CurrentIndex = Random.Range(0, GameControl.Instance.Icons.Length);
        Item_Icon.GetComponent<SpriteRenderer>().sprite = GameControl.Instance.Icons[CurrentIndex];
        IconIndexs.Add(CurrentIndex);
    }
	// Update is called once per frame
	void FixedUpdate () {
        if (!Dead)
        {
            m_trans.Translate(Dir * MoveSpeed * Time.deltaTime);

            //Item out of scene
            if ((Dir.x == 1 && m_trans.position.x >= 0.72f) || (Dir.x == -1 && m_trans.position.x <= -0.72f))
            {
                GameControl.Instance.Distinguish.OnGesturedised -= GestureDown;
            }
            if (Mathf.Abs(m_trans.position.x) >= 1.0f)
            {
                Destroy(gameObject);
            }
        }
	}
    //响应绘制
    void GestureDown(string name)
    {
        // IconNames holds the capitalized names built by GameControl.InitItemIcon, so the gesture
        // name must match that form.
        if (name == GameControl.Instance.IconNames[CurrentIndex])
        {
            Life--;
            if (Life != 0)
            {
                CurrentIndex = Random.Range(0, GameControl.Instance.Icons.Length);
                // Redraws until the index is not in IconIndexs, so an icon not yet shown must
                // remain.
                while (IndexRepeat())
                {
                    CurrentIndex = Random.Range(0, GameControl.Instance.Icons.Length);

                }
                IconIndexs.Add(CurrentIndex);
                Item_Icon.GetComponent<SpriteRenderer>().sprite = GameControl.Instance.Icons[CurrentIndex];
            }
            else
            {
                StartCoroutine("StartDestroy");
            }
        }
        else
            if (name == "01")//bolt
            {
                // The bolt gesture breaks the chest whatever its icon, after a thunder sound and
                // 0.5 seconds.
                StartCoroutine("bolt");
            }
    }
    private bool IndexRepeat()
    {
        for (int i = 0; i < IconIndexs.Count; i++)
        {
            if (IconIndexs[i] == CurrentIndex)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator StartDestroy()
    {
        m_anim.SetBool("Dead",true);
        // Unsubscribing first keeps a later gesture from starting a second destroy while this one
        // waits.
        GameControl.Instance.Distinguish.OnGesturedised -= GestureDown;

        for (int i = 0; i < GameControl.Instance.ItemChestBody.Length; i++)
        {
            GameObject go = Instantiate(Particles, m_trans.position, Quaternion.identity) as GameObject;
            go.GetComponent<SpriteRenderer>().sprite = GameControl.Instance.ItemChestBody[i];
        }

        for (int i = 0; i < 8; i++)
        {
            Instantiate(MoneyPrefab, m_trans.position, Quaternion.identity);
        }

        // Dead stops FixedUpdate from moving the chest or destroying it early during the
        // 0.64-second wait.
        Dead = true;
        m_trans.position = m_trans.position + Vector3.up * 0.1f;
        Destroy(m_trans.GetChild(0).gameObject);
        //加分数
        GameControl.score++;
        GameControl.score += 20;
        GameControl.Instance.ShowScore();
        yield return new WaitForSeconds(0.64f);
        Destroy(gameObject);

    }

    IEnumerator bolt()
    {
        GameControl.Instance.Distinguish.OnGesturedised -= GestureDown;
        AudioManager.Instance.PlayEffectMusic("thunder", false, false, 1f);
        m_anim.SetBool("Thunder",true);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("StartDestroy");
    }
}
