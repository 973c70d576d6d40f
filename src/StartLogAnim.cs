/*
 * Plays a sprite animation by stepping through a range of names in its atlas's sprite list after a
 * delay, once or in a loop, and per frame can resize to the sprite's native size, rotate by the
 * gap between two Dir values and move to a listed position. It also plays a sound two seconds
 * after Start, independent of Delaytime.
 */
using UnityEngine;
using System.Collections;

/*
 * 以int值记录方向的枚举
 */
public enum Dir{
	
	Up = 0,
	
	Right = 90,
	
	Down = 180,
	
	Left = 270
	
}

public enum AnimType{
	
	Once,
	
	Loop
}

/// <summary>
/// 用于开始界面，实现开始界面的大多数动画
/// 原理是在控制tileset的前后算Index，
/// </summary>
public class StartLogAnim : MonoBehaviour {

	//设置sprite的属性
	private UIAtlas startatlas;
	
	public AnimType type;
	/*延迟播放开始时间*/
	public float Delaytime;
	/*每秒刷新次数*/
	public int FrameRate;
	/*帧刷新时间*/
	private float timeperframe;
	/*纹理起始下标*/
	public int startindex;
	/*纹理终止下标*/
	public int endindex;

	/*纹理总帧数*/
	private int FrameNum;
	/*当前使用纹理的编号*/
	private int currentframe;

	private UISprite m_sprite;

	/*纹理list*/
	private BetterList<string> spritenames;

	/*是否需要旋转*/
	public bool NeedRotate;

	/*是否需要调整图片大小*/
	public bool NeedSnap;

	/*是否需要切换位置*/
	public bool NeedTranslate;

	/*需要转向的方向*/
	public Dir targettdir;

	/*当前物体方向*/
	public Dir[] currentdir;

	private Transform m_trans;

	/*目标位置*/
	public Vector3[] TranPos;

	void Awake(){
		m_sprite = GetComponent<UISprite>();
		
		startatlas = m_sprite.atlas;
		
		spritenames = startatlas.GetListOfSprites();

		m_trans = transform;
	}

	void Start () {
		//帧编号初始化
		currentframe = 0;
		//纹理帧数计算
		FrameNum = endindex - startindex;
		//帧刷新时间计算
		timeperframe = 1f / FrameRate;
		//动画刷新开始
		StartCoroutine("StartAnim");

		Invoke("PlayAudioRalnozo",2);

	}

	void PlayAudioRalnozo()
	{
		AudioManager.Instance.PlayEffectMusic("ralnozo",false,false,1);
	}

	/*
	 * 动画更新
	 */
	IEnumerator StartAnim()
	{
		//延迟时间
		yield return new WaitForSeconds(Delaytime);

		//如果是只播放一次
		if(type == AnimType.Once){

			do{
					
					yield return new WaitForSeconds(timeperframe);
					
					currentframe++;

					m_sprite.spriteName = spritenames[currentframe + startindex];

					if(NeedSnap){
						UISpriteData temp = startatlas.GetSprite(m_sprite.spriteName);
						
						m_sprite.width = temp.width;
						
						m_sprite.height = temp.height;
					}

					/*方向修正。
					 * 目标方向为9.30阶段的方向，所以设为90度。
					 * 当前图片编号的方向-目标方向即为应该旋转的角度*/
					if(NeedRotate){
						// Dir values are degrees and their difference is an int: currentdir Down
						// (180) minus target Right (90) turns the sprite 90 degrees about z.
						m_trans.rotation = Quaternion.Euler(Vector3.forward * (currentdir[currentframe] - targettdir));
					}

					if(NeedTranslate){
						m_trans.localPosition = TranPos[currentframe];
					}

			}while(currentframe < FrameNum);


		}else{

			while(true)
			{
				yield return new WaitForSeconds(timeperframe);
				
				currentframe++;
				
				// Loop mode wraps before drawing, so it shows entries startindex+1 to endindex-1
				// then startindex; for 2 and 5 that is 3, 4, 2, 3, 4 and so on.
				if(currentframe == FrameNum){
					currentframe = 0;
				}

				m_sprite.spriteName = spritenames[currentframe + startindex];

				if(NeedSnap){
					UISpriteData temp = startatlas.GetSprite(m_sprite.spriteName);
					
					m_sprite.width = temp.width;
					
					m_sprite.height = temp.height;
				}

				if(NeedRotate){
					m_trans.rotation = Quaternion.Euler(Vector3.forward * (currentdir[currentframe] - targettdir));
				}

				if(NeedTranslate){
					m_trans.localPosition = TranPos[currentframe];
				}
			}

		}


	}

	void EndAnim()
	{
		// Stopping by name only works because StartAnim was started with the same string.
		StopCoroutine("StartAnim");
	}

}
