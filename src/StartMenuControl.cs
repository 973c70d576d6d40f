/*
 * Runs the title menu. Start calls Config.Init, sets the sound and music buttons from Config, then
 * hides and disables the menu for five seconds before removing the "StartLog" object and showing
 * it with an intro sound. The options panel pauses the game through Time.timeScale and dims a
 * mask; its sound and music buttons flip Config values between 0 and 1, switch the button sprites
 * and save the value to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Sprite names for a button's normal, hover and pressed states.
/// </summary>
[System.Serializable]
public class BtnStateSprite{
	public string normal;

	public string hover;

	public string press;
}

public class StartMenuControl : MonoBehaviour {

	private UISprite BodySprite;

	public string BodySpriteSpecial;

	private Transform m_trans;

	/// <summary>
	/// 设置菜单
	/// </summary>
	private GameObject optionmenu;

	/// <summary>
	/// 声音控制
	/// </summary>
	private UIButton AudioBtn;

	/// <summary>
	/// 音乐控制
	/// </summary>
	private UIButton MusicBtn;


	private UISprite Mask;


	void Start () {

		Config.Init();

		m_trans = transform;

		BodySprite = m_trans.FindChild("Body").GetComponent<UISprite>();

		optionmenu = m_trans.FindChild("OptionMenu").gameObject;

		AudioBtn = optionmenu.transform.FindChild("Audio").GetComponent<UIButton>();

		MusicBtn = optionmenu.transform.FindChild("Music").GetComponent<UIButton>();

		Mask = m_trans.FindChild("Mask").GetComponent<UISprite>();

		// The coroutine runs to its first yield at once, so the menu is hidden before this method
		// returns.
		StartCoroutine("WaitForStart");

		// Any value above zero counts as on; in that case only the shown sprite changes and the
		// button keeps its scene state sprites.
		if(Config.__SOUND__ > 0){
			optionmenu.transform.FindChild("Audio").GetComponent<UISprite>().spriteName = "credits_sfx_on_button";
		}else{
			optionmenu.transform.FindChild("Audio").GetComponent<UISprite>().spriteName = "credits_sfx_off_button";

			// The button states follow the saved setting, as AudioBtnDown sets them.
			AudioBtn.normalSprite = "credits_sfx_off_button";

			AudioBtn.hoverSprite = "credits_sfx_off_button";

			AudioBtn.pressedSprite = "credits_sfx_off_button_pressed";
		}

		if(Config.__MUSIC__ > 0){
			optionmenu.transform.FindChild("Music").GetComponent<UISprite>().spriteName = "credits_music_on_button";
		}else{
			optionmenu.transform.FindChild("Music").GetComponent<UISprite>().spriteName = "credits_music_off_button";

			MusicBtn.normalSprite = "credits_music_off_button";

			MusicBtn.hoverSprite = "credits_music_off_button";

			MusicBtn.pressedSprite = "credits_music_off_button_pressed";
		}
	}

	IEnumerator WaitForStart()
	{

		//关闭所有菜单操作
		m_trans.GetComponent<UIWidget>().alpha = 0;

		// Disabling the component does not stop this coroutine, so it still resumes to re-enable
		// it.
		m_trans.GetComponent<StartMenuControl>().enabled = false;

		// Scaled time, so the wait stalls while Time.timeScale is 0.
		yield return new WaitForSeconds(5);


		/*销毁开始动画*/
		Object.Destroy(GameObject.Find("StartLog"));



		/*启用所有菜单控*/
		m_trans.GetComponent<UIWidget>().alpha = 1;

		m_trans.GetComponent<StartMenuControl>().enabled = true;

		AudioManager.Instance.PlayEffectMusic("title_intro", false, false, 1);

		Debug.Log("play sound title_intro: "+ Config.__SOUND__);

	}

	public void StartBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		BodySprite.spriteName = BodySpriteSpecial;

		Application.LoadLevel(1);
	}

	public void OptionBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		// Opening freezes scaled time and shows the mask at alpha 140/255, about 0.55; closing
		// restores time scale 1 and a clear mask, as MenuQuit also does.
		if(optionmenu.activeSelf)
		{
			optionmenu.SetActive(false);

			Time.timeScale = 1;

			Mask.color = new Color(0,0,0,0);

		}else{

			optionmenu.SetActive(true);

			Time.timeScale = 0;

			Mask.color = new Color(0,0,0,140f / 255f);
		}
	}

	public void AudioBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		// Flips between 0 and 1; the new value is saved as a float under "sound" after either
		// branch.
		if(Config.__SOUND__ > 0)
		{
			Debug.Log(" Audio Off");

			Config.__SOUND__ = 0;

			AudioBtn.normalSprite = "credits_sfx_off_button";

			AudioBtn.hoverSprite = "credits_sfx_off_button";

			AudioBtn.pressedSprite = "credits_sfx_off_button_pressed";

		}else{

			Debug.Log(" Audio On");

			Config.__SOUND__ = 1;

			AudioBtn.normalSprite = "credits_sfx_on_button";
			
			AudioBtn.hoverSprite = "credits_sfx_on_button";
			
			AudioBtn.pressedSprite = "credits_sfx_on_button_pressed";

		}
		
		PlayerPrefs.SetFloat("sound", Config.__SOUND__);
	}

	public void MusicBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		// Same toggle as AudioBtnDown, saved under "music".
		if(Config.__MUSIC__ > 0)
		{
			Debug.Log(" Music Off");

			Config.__MUSIC__ = 0;

			MusicBtn.normalSprite = "credits_music_off_button";
			
			MusicBtn.hoverSprite = "credits_music_off_button";
			
			MusicBtn.pressedSprite = "credits_music_off_button_pressed";
			
		}else{
			
			Debug.Log(" Music On");
			
			Config.__MUSIC__ = 1;
			
			MusicBtn.normalSprite = "credits_music_on_button";
			
			MusicBtn.hoverSprite = "credits_music_on_button";
			
			MusicBtn.pressedSprite = "credits_music_on_button_pressed";
			
		}

		PlayerPrefs.SetFloat("music", Config.__MUSIC__);

	}

	public void MenuQuit(){
		
		AudioManager.Instance.PlayEffectMusic("click_end", false, false, 1);
		
		optionmenu.SetActive(false);
		
		Time.timeScale=1;

		Mask.color = new Color(0,0,0,0);
	}

}
