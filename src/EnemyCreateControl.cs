/*
 * Spawns enemies, chests, potions and bubbles for as long as the game stays Playing. After a
 * one-second wait, CreateEnemy runs rounds whenever fewer than four enemies are counted. Each
 * round rolls repeatedly until something is created: a normal enemy with a score-based number of
 * balloons, a dark or big enemy when none of that kind is alive and the score exceeds 20, and by
 * chance a chest, potion or bubble. EnemyControl reports deaths back through _EnemyNum and the
 * alive flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyCreateControl : MonoBehaviour {

	//创建mobs的位置
	public Vector3 CreatePos;

	//生成位置偏移
	public float Xoffset;

	//Mobs数量
	int EnemyNum;

	//三种不同的Mobs
	public GameObject[] NormalEnemys;
	public GameObject BigEnemy;
	/// <summary>
	/// Set on spawn and cleared by EnemyControl on death, so at most one big enemy exists at a
	/// time.
	/// </summary>
	public bool BigEnemyIsAlive;
	public GameObject DarkEnemy;
	public bool DarkEnemyIsAlive;

	//容纳mobs的Gameobject
	GameObject Enemylist;

	/// <summary>
	/// Ends the inner rolling loop of a round.
	/// </summary>
	bool HasCreated;


	public GameObject ItemChest;

	public GameObject Potion;

	public bool PotionOwned;

	public bool CanCreatePotion;

	public GameObject BubblePrefab;

	int BubbleCount;

	public int _EnemyNum{
		get{ return EnemyNum; }
		set{ EnemyNum = value; }
	}

	// Use this for initialization
	void Awake () {
		Enemylist = GameObject.FindGameObjectWithTag("EnemyList");
		BubbleCount = 1;

	}

	void Start () {
		StartCoroutine ("CreateEnemy");

	}

	void CreateNormalEnemy(int index,int score){
		// Example: a score of 30 gives num 2, so Random.Range(1, 3) yields 1 or 2 balloons.
		int num = 1;
		if(score > 40)
			num = 3;
		else if(score >20)
			num = 2;

		int balloonNum = Random.Range (1, num + 1);
		float Xpos = Random.Range (-Xoffset, Xoffset);

		Vector3 pos = CreatePos + Vector3.right * Xpos;
		GameObject Enemy = Instantiate (NormalEnemys [index], pos, Quaternion.identity) as GameObject;
		Enemy.GetComponent<EnemyControl> ().CreateBalloon (balloonNum, false, false);
		Enemy.GetComponent<EnemyControl> ().SetIndex (index);
		Enemy.transform.parent = Enemylist.transform;
		HasCreated = true;
		EnemyNum++;
	}

	void CreateDarkEnemy(int score){
		if (!DarkEnemyIsAlive){
			if(score>20){
				float Xpos = Random.Range (-Xoffset, Xoffset);
				Vector3 pos = CreatePos + Vector3.right * Xpos;
				GameObject Enemy = Instantiate (DarkEnemy, pos, Quaternion.identity) as GameObject;
				Enemy.GetComponent<EnemyControl>().CreateBalloon(1,true,false);
				Enemy.transform.parent = Enemylist.transform;
				DarkEnemyIsAlive = true;
				HasCreated=true;
				EnemyNum++;
			}
		}
	}

	void CreateBigEnemy(int score){
		if(!BigEnemyIsAlive){
			if(score>20){
				// The integer Random.Range excludes its maximum, so this gives 5 or 6 balloons.
				int num = Random.Range(5,7);
				float Xpos = Random.Range (-Xoffset, Xoffset);
				
				Vector3 pos = CreatePos + Vector3.right * Xpos;
				GameObject Enemy = Instantiate (BigEnemy, pos, Quaternion.identity) as GameObject;
				Enemy.GetComponent<EnemyControl>().CreateBalloon(num,false,true);
				Enemy.transform.parent = Enemylist.transform;
				BigEnemyIsAlive = true;
				HasCreated=true;
				EnemyNum++;
			}
		}
	}
	
		
	//创建敌人
	IEnumerator CreateEnemy () {
		yield return new WaitForSeconds(1.0f);
		int currentscore = 0;
		do {
			// With four or more enemies, the count is checked again next frame.
			if(EnemyNum<4){
				currentscore = GameControl.score;
				while(!HasCreated){
					// Rolls of 0 to 2 spawn the normal prefab with that index, 3 to 5 a dark enemy
					// and 6 to 8 a big one. Dark and big rolls do nothing when the score is 20 or
					// less or one is alive, and the loop rolls again.
					int EnemyIndex = Random.Range(0,9);
					if(EnemyIndex<3){	//normal
						CreateNormalEnemy(EnemyIndex,currentscore);
					}else if(EnemyIndex<6){	//dark
						CreateDarkEnemy(currentscore);
					}else{	//big
						CreateBigEnemy(currentscore);
					}
				
					EnemyIndex = Random.Range(0,10);
					// Rolls of 0 to 2 out of 0 to 9 give a 30% chance.
					if(EnemyIndex<=2){
						if(currentscore>20){
							CreateItemChest();
							HasCreated=true;
							yield return new WaitForSeconds(4.5f);
						}
					}

					EnemyIndex = Random.Range(0,10);
					if(EnemyIndex<=2){
						if(currentscore>20&&GameControl.Instance.CanCreateItemIndex.Count>0){
							CreatePotion();
							HasCreated=true;
							yield return new WaitForSeconds(2.5f);
						}
					}
					
					// True at scores 1, 41, 81 and so on. For example, 41 gives 40 % 40 == 0.
					if((currentscore-1)%40==0&&GameControl.Instance.CanCreateItemIndex.Count>0){
						CreateBubble();
						BubbleCount++;
						HasCreated=true;
					}
				}
				// Reset before the three-second pause so the next round rolls again.
				HasCreated=false;
				yield return new WaitForSeconds(3.0f);
			}else{
				yield return null;
			}

		} while(GameControl.gamestate==GameState.Playing);
	}

	void CreateItemChest(){
		// The chest appears on the left or right side, and ChestIndex tells it which.
		int index = Random.Range (0, 2);
		Vector3 createpos = Vector3.zero;
		int ChestIndex = 0;
		if (index == 0) {
			createpos = new Vector3(-0.85f,0.6f,0f);
			ChestIndex = 0;
				} else {
			createpos = new Vector3(0.85f,0.6f,0f);
			ChestIndex=1;
		}
		GameObject chest = Instantiate (ItemChest, createpos, Quaternion.identity) as GameObject;
		chest.GetComponent<ItemChestControl> ().InitValues (ChestIndex);
	}

	void CreatePotion(){
		Vector3 createpos;
		int index = Random.Range (0, 2);
		if (index == 0) {
			createpos = new Vector3(-0.8f,0.5f,0f);
		} else {
			createpos = new Vector3(0.8f,0.5f,0f);
		}
		GameObject potion = Instantiate (Potion, createpos, Quaternion.identity) as GameObject;
		// The potion is told which side it spawned on.
		potion.GetComponent<PotionControl> ().InitValue (index);
	}

	void CreateBubble(){
		Vector3 createpos;
		createpos = new Vector3(-0.8f,0.36f,0f);
		GameObject bubble = Instantiate(BubblePrefab,createpos,Quaternion.identity) as GameObject;
		bubble.GetComponent<BubbleControl>().InitValue();
	}
}
