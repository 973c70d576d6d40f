/*
 * Controls one balloon-borne enemy. It sinks at DownSpeed until LandPosY. There it either lands
 * and ends the game, or burns and dies when GameControl reports Burned. When its last balloon
 * pops, or a Bolt event strikes, it drops at FallSpeed instead. On reaching LandPosY it is
 * destroyed, playing a sound by EnemyIndex, spawning head, body-part, explosion and money objects,
 * and updating score, money and the creator's counters. The spawner must call CreateBalloon after
 * instantiating it, since that sets the dark and big flags and fills Balloonobj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyControl : MonoBehaviour {

	public float DownSpeed;
	/// <summary>
	/// When true, Start replaces DownSpeed with a random value from 0.3 to 0.7.
	/// </summary>
	public  bool RangeSpeed;
	float FallSpeed;

	bool IsFalling;

	public float LandPosY;

	/// <summary>
	/// Once set, FixedUpdate moves the enemy no further.
	/// </summary>
	bool Landed;

	Transform m_trans;
	Animator m_anim;

	public GameObject columnprefab;
	public float columnY = 0.0f;

	public GameObject fireprefab;
	public float fireY = 0.0f;

	public float cfsizeX;

	public GameObject exploedprefab;

	public GameObject balloonprefab;

	public GameObject Headpos;

	/// <summary>
	/// Indexed by i/3, so balloons share a base offset in groups of three.
	/// </summary>
	public Vector3[] BalloonStartPos;

	List<GameObject> Balloonobj;

	int balloonNum;
	GameObject BalloonList;

	bool Isdarkenemy;

	bool Isbigenemy;

	/// <summary>
	/// Sprite indices already given to this enemy's balloons, cleared after each CreateBalloon.
	/// </summary>
	List<int> SpriteIndexs;

	public GameObject EnemyParticle;

	int EnemyIndex;

	public GameObject MoneyPrefab;
	// Use this for initialization
	void Awake () {
		m_trans = transform;
		m_anim = GetComponent<Animator> ();
		BalloonList = GameObject.FindGameObjectWithTag ("BalloonList");
		IsFalling = false;
		SpriteIndexs = new List<int> ();

		// Unsubscribed again in Thunderstruck and EnemyDestroy.
		GameControl.Instance.Bolt+=Thunderstruck;
	}

	void Start(){
		FallSpeed = 2;
		if (RangeSpeed) {
			DownSpeed = Random.Range (0.3f, 0.7f);
		}

	}

	void FixedUpdate () {
		if (!Landed) {
			if (!IsFalling) {
					m_trans.Translate (Vector3.down * DownSpeed * Time.deltaTime);
			// EnemyBurn sets Landed on its first step, so this check cannot start it twice.
			if (m_trans.position.y <= LandPosY) {
					if (!GameControl.Instance.Burned)
							EnemyLand ();
					else 
						StartCoroutine("EnemyBurn");
				}
			} else {
				m_trans.Translate (Vector3.down * FallSpeed * Time.deltaTime);
				if(m_trans.position.y<=LandPosY)
					EnemyDestroy();
			}
		}
	}

	void EnemyLand(){
		m_anim.SetBool ("Land", true);
		Landed = true;
		// The column and fire appear only if the game is not already over. GameOver is called
		// either way.
		if (GameControl.gamestate != GameState.GameOver) {
				GameObject column = Instantiate(columnprefab,new Vector3(m_trans.position.x,columnY,0f) , Quaternion.identity) as GameObject;
		column.transform.localScale = new Vector3(cfsizeX,column.transform.localScale.y ,1);
				GameObject fire = Instantiate(fireprefab,new Vector3(m_trans.position.x,fireY,0f) , Quaternion.identity) as GameObject;
				fire.transform.localScale = new Vector3(cfsizeX,fire.transform.localScale.y,1);
		}
				GameControl.Instance.GameOver ();
		}


	public void SetIndex(int index){
		EnemyIndex = index;
	}

	void EnemyDestroy(){
		// EnemyIndex values outside 0 to 9 play no sound. Enemies never given SetIndex keep 0.
		if(EnemyIndex==0){
			AudioManager.Instance.PlayEffectMusic("golden_knight_grunt0",false,false,1.0f);
		}else if(EnemyIndex==1){
			AudioManager.Instance.PlayEffectMusic("golden_knight_grunt1",false,false,1.0f);
		}else if(EnemyIndex==2){
			AudioManager.Instance.PlayEffectMusic("impact",false,false,1.0f);
		}else if(EnemyIndex==3){
			AudioManager.Instance.PlayEffectMusic("impact2",false,false,1.0f);
		}else if(EnemyIndex==4){
			AudioManager.Instance.PlayEffectMusic("impact3",false,false,1.0f);
		}else if(EnemyIndex==5){
			AudioManager.Instance.PlayEffectMusic("impact4",false,false,1.0f);
		}else if(EnemyIndex==6){
			AudioManager.Instance.PlayEffectMusic("impact5",false,false,1.0f);
		}else if(EnemyIndex==7){
			AudioManager.Instance.PlayEffectMusic("knight_cheer",false,false,1.0f);
		}else if(EnemyIndex==8){
			AudioManager.Instance.PlayEffectMusic("knight_landed",false,false,1.0f);
		}else if(EnemyIndex==9){
			AudioManager.Instance.PlayEffectMusic("knight_landed2",false,false,1.0f);
		}

		Sprite[] LeftParts;

		// Clearing the alive flag lets the creator spawn another enemy of this kind.
		if(Isdarkenemy){
			GameControl.Instance.EnemyCreator.DarkEnemyIsAlive = false;
			LeftParts = GameControl.Instance.DarkEnemyBody;
		}else if(Isbigenemy){
			GameControl.Instance.EnemyCreator.BigEnemyIsAlive = false;
			LeftParts = GameControl.Instance.BigEnemyBody;
		}else{
			Sprite[] NormalHead = GameControl.Instance.NormalEnemyHead;
			LeftParts = GameControl.Instance.NormalEnemyBody;
			//head
			GameObject head = Instantiate (EnemyParticle, m_trans.position, Quaternion.identity) as GameObject;
			// Only normal enemies get a head. Their EnemyIndex must index NormalEnemyHead.
			head.GetComponent<SpriteRenderer>().sprite = NormalHead[EnemyIndex];
		}

		// Lowering the creator's count frees a slot below its limit of four.
		GameControl.Instance.EnemyCreator._EnemyNum--;
		GameControl.score++;
		GameControl.Instance.ShowScore ();
		GameControl.Money+=4;
		
		//effect
		Instantiate(exploedprefab,m_trans.position+Vector3.down*0.02f,Quaternion.identity);

		for(int i=0;i<LeftParts.Length;i++){
			GameObject part = Instantiate(EnemyParticle ,m_trans.position, Quaternion.identity) as GameObject;
			part.GetComponent<SpriteRenderer>().sprite = LeftParts[i];
		}

		for(int i=0;i<4;i++){
			Instantiate(MoneyPrefab,m_trans.position,Quaternion.identity);
		}

		// Unsubscribing first keeps Bolt from calling into a destroyed enemy.
		GameControl.Instance.Bolt-=Thunderstruck;
		Destroy (gameObject);
	}


	public void CreateBalloon(int num ,bool IsDark,bool IsBig){
		Balloonobj = new List<GameObject>();
		Isdarkenemy = IsDark;
		Isbigenemy = IsBig;
		Vector3 balloonpos = Vector3.zero;
		balloonNum = num ;
		// Non-dark balloons draw sprites from index 3 upward; dark ones use 0 to 2.
		int originindex = 3;
		int endindex = GameControl.Instance.BalloonSprites.Length;
		if(Isdarkenemy){
			originindex = 0;
			endindex = 3;
		}
		int index = 0;
		for(int i =0;i<num;i++){
			// Example: i = 4 gives BalloonStartPos[1] plus 0.1 to the right.
			balloonpos = m_trans.position+BalloonStartPos[i/3]+i%3*Vector3.right*0.1f;
			// The prefab is edited before Instantiate, so each copy is jointed to this enemy's
			// body.
			balloonprefab.GetComponent<DistanceJoint2D> ().connectedBody = m_trans.rigidbody2D;
			GameObject Balloon = Instantiate(balloonprefab,balloonpos,Quaternion.identity) as GameObject;
			Balloonobj.Add(Balloon);
			index = Random.Range(originindex,endindex);
			// This only ends on an unused index, so num must not exceed the number of sprites in
			// the range.
			while(IndexRepeat(SpriteIndexs,index)){
				index = Random.Range(originindex,endindex);
			}
			SpriteIndexs.Add(index);
			Balloon.GetComponent<SpriteRenderer>().sprite = GameControl.Instance.BalloonSprites[index];
			Balloon.GetComponent<Balloon>().BalloonInit(m_trans,index);
			Balloon.transform.parent = BalloonList.transform;
		}
		SpriteIndexs.Clear ();
	}

	bool IndexRepeat(List<int> indexs ,int currentindex){
		for(int i=0;i<indexs.Count;i++){
			if(currentindex==indexs[i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// Each popped balloon calls this once. The enemy starts falling when the count reaches zero.
	/// </summary>
	public void BallPop(){
		balloonNum--;
		if(balloonNum==0){
			IsFalling = true;
			m_anim.SetBool("Pop",true);
		}
	}


	void Thunderstruck(){
		m_anim.SetBool ("Thunder", true);
		// Popping every balloon here makes the enemy fall, whatever the balloon count.
		IsFalling = true;
		GameControl.Instance.Bolt-=Thunderstruck;
		for(int i=0;i<Balloonobj.Count;i++){
			Balloonobj[i].GetComponent<Balloon>().Pop();
		}
	}

	/// <summary>
	/// Landed stops FixedUpdate. The 0.75 second wait lets the burn play before BurnEnd and
	/// destruction.
	/// </summary>
	IEnumerator EnemyBurn(){
		m_anim.SetBool("Burn",true);
		Landed=true;
		for(int i=0;i<Balloonobj.Count;i++){
			Balloonobj[i].GetComponent<Balloon>().Pop();		
		}
		yield return new WaitForSeconds(0.75f);
		GameControl.Instance.BurnEnd ();
		EnemyDestroy();
	}
}
