/*
 * Animates a wizard built from a body and a head sprite: each WizardAnimation gives an index range
 * into the body atlas's sprite list, a frame rate, and per-frame local offsets for both parts.
 * GameControl's MouseDown switches to Spellcast and MouseUp to Cast, each restarting at frame 0;
 * StartAnim and Cast drop to Idle when they end, while Idle and Spellcast repeat. _CastDir, set
 * from outside, mirrors Cast's x offsets.
 */
using UnityEngine;
using System;

[Serializable]
public class WizardAnimation{

	public Vector3[] HeadAnimPos;

	public Vector3[] BodyAnimPos;

	public int StartIndex;

	public int EndIndex;

	public int FrameRate;

}

public class WizardAnimControl: MonoBehaviour {

	private Transform m_trans;

	private UISprite WizardHead;

	private UISprite WizardBody;

	public WizardAnimation StartAnim;

	public WizardAnimation Idle;

	public WizardAnimation Cast;

	public WizardAnimation Spellcast;

	private WizardAnimation CurrentAnim;

	private BetterList<string> SpriteNames;

	private int CurrentFrameIndex;

	private Vector3 NextBodyPos;

	private Vector3 NextHeadPos;

	private int CastDir = 1;

	public int _CastDir{
		get{
			return CastDir;
		}
		set{
			CastDir = value;
		}
	}

	//声明main的需要的配置数据
	private int FrameNum;

	private float PerFrameTime;

	private float timer;
	
	private float MoveSpeed;

	private int PathIndex;

	void Awake(){
		m_trans = transform;

		WizardBody = m_trans.FindChild("Body").GetComponent<UISprite>();

		WizardHead = m_trans.FindChild("Head").GetComponent<UISprite>();
	}
	
	void Start () {


		//设置初始动作
		CurrentAnim = StartAnim;

		CurrentFrameIndex = 0;

		// Ranges are inclusive: StartIndex 10 and EndIndex 15 give FrameNum 5, six frames using
		// entries 10 to 15, so both offset arrays need FrameNum + 1 entries.
		FrameNum = CurrentAnim.EndIndex - CurrentAnim.StartIndex;

		SpriteNames = WizardBody.atlas.GetListOfSprites();

		PerFrameTime = 1f / CurrentAnim.FrameRate;

		GameControl.Instance.MouseDown += SetAnimToSpellcast;

		GameControl.Instance.MouseUp += SetAnimToCast;


	}

	void Update () {

		if(timer >= PerFrameTime){

			// The index rises before drawing, so after any switch the first frame drawn is 1;
			// frame 0 appears only after a wrap.
			CurrentFrameIndex++;

			if(CurrentFrameIndex > FrameNum){

				//如果是开始或作死动画，循环结束后切换Idle
				if(CurrentAnim == Cast || CurrentAnim == StartAnim){
					CurrentAnim = Idle;

					FrameNum = CurrentAnim.EndIndex - CurrentAnim.StartIndex;

					PerFrameTime = 1f / CurrentAnim.FrameRate; 
				}

				CurrentFrameIndex = 0;
			}

			WizardBody.spriteName = SpriteNames[CurrentFrameIndex + CurrentAnim.StartIndex];
			
			UISpriteData temp = WizardBody.atlas.GetSprite(WizardBody.spriteName);
			
			WizardBody.width = temp.width;
			
			WizardBody.height = temp.height;

			NextBodyPos = CurrentAnim.BodyAnimPos[CurrentFrameIndex];
			
			NextHeadPos = CurrentAnim.HeadAnimPos[CurrentFrameIndex];

			//如果是做死动画，转换位置的正负，方便左右施法
			if(CurrentAnim == Cast){

				NextBodyPos = new Vector3(NextBodyPos.x * CastDir, NextBodyPos.y, 0);
				
				NextHeadPos = new Vector3(NextHeadPos.x * CastDir, NextHeadPos.y, 0);
			}
            
			// The offsets are the children's local positions, so they follow this object.
			WizardBody.transform.localPosition = NextBodyPos;
			
			WizardHead.transform.localPosition = NextHeadPos;
			
			
			// Keeps the leftover time, but at most one frame advances per Update.
			timer -= PerFrameTime;
		}

		timer += Time.deltaTime;
	}

	/// <summary>
	/// UI手指放下
	/// </summary>
	void SetAnimToSpellcast()
	{
		CurrentAnim = Spellcast;

		FrameNum = CurrentAnim.EndIndex - CurrentAnim.StartIndex;

		PerFrameTime = 1f / CurrentAnim.FrameRate;

		CurrentFrameIndex = 0;

	}

	/// <summary>
	/// UI手抬起，抬起时是闪躲的状态
	/// </summary>
	void SetAnimToCast()
	{
		CurrentAnim = Cast;
		
		FrameNum = CurrentAnim.EndIndex - CurrentAnim.StartIndex;
		
		PerFrameTime = 1f / CurrentAnim.FrameRate;

		CurrentFrameIndex = 0;
	}
}
