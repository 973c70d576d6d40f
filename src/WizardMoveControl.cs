/*
 * On each MouseUp, picks left or right at random, passes the side to the wizard animation, mirrors
 * the body sprite and slides the object by XCastoffset, clamped to MinX..MaxX; MouseDown stops the
 * slide.
 */
using UnityEngine;
using System.Collections;

public class WizardMoveControl : MonoBehaviour {

	public float MaxX;

	public float MinX;

	public float XCastoffset;

	private float TargetX;

	public float CastMoveSpeed;

	private Vector3 MoveDir;

	private Transform m_trans;

	private UISprite BodySprite;

	void Start () {

		m_trans = transform;

		BodySprite = m_trans.FindChild("Body").GetComponent<UISprite>();

		//订阅鼠标事件
		GameControl.Instance.MouseUp += CastMove;

		GameControl.Instance.MouseDown += Idle;

	}

	void Idle()
	{
		StopCoroutine("StartMove");
	}

	/// <summary>
	/// 手指点击时的左右闪躲
	/// </summary>
	void CastMove()
	{
		// The upper bound is exclusive, so i is 0 or 1.
		int i = Random.Range(0,2);

		if(i == 0)
		{
			//开始向右用动作Spellcast，并且CastMoveSpeed为正
			GameControl.Instance.WizardAcon._CastDir = 1;

			BodySprite.flip = UIBasicSprite.Flip.Nothing;

			MoveDir = Vector3.right;

			//0和1判断比较方便
			if(XCastoffset < 0)
			{
				// Only the sign changes, e.g. 50 becomes -50 for a left move, so the magnitude is
				// kept.
				XCastoffset = -XCastoffset;
			}

		}else{

			GameControl.Instance.WizardAcon._CastDir = -1;

			BodySprite.flip = UIBasicSprite.Flip.Horizontally;
			
			MoveDir = Vector3.left;

			if(XCastoffset > 0)
			{
				XCastoffset = -XCastoffset;
			}

		}

		TargetX = m_trans.localPosition.x + XCastoffset;

		if(TargetX > MaxX)
		{
			TargetX = MaxX;
		}else if(TargetX < MinX){
			TargetX = MinX;
		}

		// Moves under one unit are skipped, e.g. when already clamped at the edge.
		if(Mathf.Abs(m_trans.localPosition.x - TargetX) > 1){
			StartCoroutine("StartMove");
		}

	}

	IEnumerator StartMove()
	{

		do
		{

			m_trans.localPosition += MoveDir * CastMoveSpeed * Time.deltaTime;

			yield return null;

		}while(Mathf.Abs(m_trans.localPosition.x - TargetX) > 2 && (TargetX - m_trans.localPosition.x) * MoveDir.x > 0);

		// The loop stops within 2 units of TargetX or once past it, then snaps there exactly and
		// sets z to 0.
		m_trans.localPosition = new Vector3(TargetX, m_trans.localPosition.y, 0);
	}
}
