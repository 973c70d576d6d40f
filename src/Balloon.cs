using UnityEngine;
using System.Collections;

/// <summary>
/// Balloon that holds an enemy up; the gesture named like its sprite pops it once.
/// </summary>
public class Balloon : MonoBehaviour {

	Transform Enemy;

	int SpriteIndex;

	bool Popped;

	public void BalloonInit(Transform enemy, int index){
		Enemy = enemy;
		SpriteIndex = index;
		GameControl.Instance.Distinguish.OnGesturedised += GestureDown;
	}

	void GestureDown(string name){
		if(name == GetComponent<SpriteRenderer>().sprite.name)
			Pop();
	}

	public void Pop(){
		if(Popped)
			return;
		Popped = true;
		GameControl.Instance.Distinguish.OnGesturedised -= GestureDown;
		Enemy.GetComponent<EnemyControl>().BallPop();
		StartCoroutine("PopAnim");
	}

	IEnumerator PopAnim(){
		Animator anim = GetComponent<Animator>();
		anim.Play(Animator.StringToHash("BallPop"));
		GetComponent<SpriteRenderer>().color = GameControl.Instance.BalloonColors[SpriteIndex];
		anim.enabled = true;
		do{
			yield return null;
		}while(anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f);
		Destroy(gameObject);
	}
}
