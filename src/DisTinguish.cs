/*
 * Draws a dotted trail of LinePrefab sprites under the held mouse button while the game is
 * Playing, and deletes each finished stroke shortly after release. Update fills the gap between
 * the previous and current pointer positions with dots spaced one sprite width apart, and counts
 * them in currentnum. On GameControl's MouseUp, AddPointNum queues that count in PointNum, and
 * DestroyLine later removes that many of LinePos's oldest children. OnCustomGesture passes a
 * recognized template name on to OnGesturedised subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisTinguish : MonoBehaviour {

	public delegate void EventHandler(string name);

	public event EventHandler OnGesturedised;

	Vector3 CurrentTouchPos;
	Vector3 NextTouchPos;

	float Timer;

	public GameObject LinePrefab;
	Transform LinePos;

	Vector3 CreatePos;

	float Distance;
	Vector3 LineDir;

	float PointWidth;

	List<int> PointNum;
	int currentnum;
	// Use this for initialization
	void Start () {
		Timer = 0;
		LinePos = GameObject.FindGameObjectWithTag ("LinePos").transform;
		PointWidth = LinePrefab.GetComponent<SpriteRenderer> ().bounds.size.x;
		PointNum = new List<int> ();

		// MouseUp calls its handlers in the order they were subscribed. AddPointNum must queue the
		// stroke's dot count before DestroyLine sets currentnum to zero.
		GameControl.Instance.MouseUp+=AddPointNum;
		GameControl.Instance.MouseUp+=DestroyLinePoint;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0)&&GameControl.gamestate==GameState.Playing){
			// Timer is zero only on the first frame of a stroke. That frame records the start
			// point and places no dot.
			if(Timer==0){
				CurrentTouchPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				CurrentTouchPos.z=0;
			}
			else{
				NextTouchPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				NextTouchPos.z=0;
				if(NextTouchPos!=CurrentTouchPos ){
					Distance = Vector3.Distance(NextTouchPos,CurrentTouchPos);
					float Num = Distance/PointWidth;
					// A gap of at most one width gets a single dot at its midpoint.
					if(Num<=1){
						CreatePos = (NextTouchPos+CurrentTouchPos)*0.5f;
						GameObject line = Instantiate(LinePrefab,CreatePos,Quaternion.identity) as GameObject;
						line.transform.parent = LinePos;
						currentnum ++;
					}else{
						LineDir = (NextTouchPos-CurrentTouchPos).normalized;
						Vector3 firstpoint = CurrentTouchPos+LineDir*PointWidth/2;
						// Example: a gap of 3.5 widths puts dots at 0.5, 1.5 and 2.5 widths along, so
						// they touch without overlapping.
						Vector3 lastpoint = CurrentTouchPos+LineDir*((Num-1)*PointWidth+PointWidth/2);
						// Num-1 is a float, so i/(Num-1) is a fractional step and not integer
						// division. The loop places floor(Num) dots.
						for(int i=0;i<=Num-1;i++){
							CreatePos = Vector3.Lerp(firstpoint,lastpoint,i/(Num-1));
							GameObject line = Instantiate(LinePrefab,CreatePos,Quaternion.identity) as GameObject;
							line.transform.parent = LinePos;
							currentnum ++;
						}
					}
				}
				// The next frame's segment starts where this one ended, so the dots form one
				// continuous trail.
				CurrentTouchPos = NextTouchPos;
			}
			Timer=Timer+Time.deltaTime;
		}

	}

	void AddPointNum(){
		PointNum.Add (currentnum);
	}

	void OnCustomGesture(PointCloudGesture gestures){
		Debug.Log (gestures.RecognizedTemplate.name);
		_OnGesturedised (gestures.RecognizedTemplate.name);
	}

	void DestroyLinePoint(){
		StartCoroutine ("DestroyLine");

	}

	/// <summary>
	/// Strokes are queued in draw order, so the oldest stroke owns the first PointNum[0] children
	/// of LinePos.
	/// </summary>
	IEnumerator DestroyLine(){
		currentnum=0;
		Timer=0;
		// currentnum and Timer are reset before the delay, so a new stroke can start counting at
		// once.
		yield return new WaitForSeconds(0.2f);
		int LineNum = PointNum[0];
		for (int i=0;i<LineNum;i++) {
			// Destroy takes effect at the end of the frame, so child indices stay stable during
			// this loop.
			Destroy(LinePos.GetChild(i).gameObject);
		}
		PointNum.RemoveAt(0);
	}

	void _OnGesturedised(string name){
		if(OnGesturedised!=null){
			OnGesturedised(name);
		}
	}

}
