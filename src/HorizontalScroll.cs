/*
 * Moves a background piece right every physics step and hands over to a fresh copy. Once its local
 * x passes EndX, it spawns one PrefabSprite under the same parent at CreateX with the same y and
 * scale. Once past DestroyX, it removes itself. Created limits the spawn to one copy per piece.
 */
using UnityEngine;

public class HorizontalScroll : MonoBehaviour {

    public float RollSpeed;
    private Transform m_trans;
    public GameObject PrefabSprite;
    public float StartX;
    public float EndX;
    public float CreateX;
    public float DestroyX;
    private bool Created;

    void Start() 
    {
        m_trans = transform;
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        //Di chuyen
        m_trans.Translate(Vector3.right * RollSpeed * Time.deltaTime);


        //Tao
        if (!Created)
        {
            if (m_trans.localPosition.x >EndX)
            {
                GameObject go = Instantiate(PrefabSprite, Vector3.zero, m_trans.rotation) as GameObject;
                go.transform.parent = m_trans.parent;
                go.transform.localScale = m_trans.localScale;
                go.transform.localPosition = new Vector3(CreateX, m_trans.localPosition.y, 0);
                Created = true;
            }
            
        }

        //Huy
        if (m_trans.localPosition.x > DestroyX)
        {
            Destroy(gameObject);
        }
	}
}
