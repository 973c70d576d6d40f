/*
 * When GameControl's Distinguish reports gesture "02", plays the position tween forward and cycles
 * every child sprite through four firewall frames; after FireDown reverses the tween, the loop
 * waits 1.5 seconds and ends. OnFire blocks a restart while the loop runs.
 */
using UnityEngine;
using System.Collections;

public class fire : MonoBehaviour {

	private TweenPosition postween;

	public int FrameRate;
	
	private float FramePerTime;
	
	private float timer;
	
	private Transform m_trans;

	private int currentindex;

	private bool Down;
	
	private bool OnFire;

	void Start(){

		GameControl.Instance.Distinguish.OnGesturedised += GestureDown;

		m_trans = transform;

		postween = m_trans.GetComponent<TweenPosition>();

	}

	void FireUp()
	{
		if(!OnFire)
		{

			FramePerTime = 1f / FrameRate;
			
			timer = 0;
			
			Down = false;

			OnFire = true;

			postween.PlayForward();

			StartCoroutine("StartFire");
		}
	}

	void FireDown()
	{

		postween.PlayReverse();

		Down = true;

	}


	IEnumerator StartFire()
	{
		currentindex = 0;

		UpdateChildSprite(currentindex);

		while(true)
		{

			if(timer >= FramePerTime)
			{
				timer -= FramePerTime;

				currentindex++;

				// Frames 0 to 3 map to names ending "01" to "04".
				if(currentindex == 4)
				{
					currentindex = 0;
				}

				UpdateChildSprite(currentindex);


			}

			if(Down)
			{
				// Scaled-time wait; OnFire clears only after it.
				yield return new WaitForSeconds(1.5f);

				OnFire = false;

				break;
			}

			timer += Time.deltaTime;

			yield return null;
		}
	}

	void UpdateChildSprite(int index)
	{
		for(int i = 0; i < m_trans.childCount; i++)
		{
			m_trans.GetChild(i).GetComponent<UISprite>().spriteName = "ge_extralife_firewall_0" + (index+1).ToString();
		}
	}

	void GestureDown(string name){

		if (name == "02") {
						FireUp ();
				} 
		
	}
}
