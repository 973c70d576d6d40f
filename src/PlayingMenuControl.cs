/*
 * Button handlers for the pause, game-over and shop menus. A panel counts as shown when its alpha
 * is exactly 1. Each handler switches panel alphas, the Blend overlay, GameControl.gamestate and
 * Time.timeScale together, so pausing freezes scaled time and resuming restores it.
 */
using UnityEngine;

public class PlayingMenuControl : MonoBehaviour {
    public UIPanel PauseMenuPanel;
    public UIPanel GameOverMenuPanel;
    public UIPanel ShopMenuPanel;

    public GameObject Blend;
    public GameObject ShopKeeper;
    public void MenuDown()
    {
        
        AudioManager.Instance.PlayEffectMusic("menu_down", false, false, 1f);
        // Acts as a toggle: an open pause menu is closed and play resumes; with the game-over or
        // shop panel open the button quits the application; otherwise the game pauses with
        // timeScale 0.
        if (PauseMenuPanel.alpha == 1)
        {
            PauseMenuPanel.alpha = 0;
            Blend.SetActive(false);
            GameControl.gamestate = GameState.Playing;
            Time.timeScale = 1;
        }
        else
            if (GameOverMenuPanel.alpha == 1 || ShopMenuPanel.alpha==1)
            {
                QuitDown();
            }
        else
        {
            PauseMenuPanel.alpha = 1;
            Blend.SetActive(true);
            GameControl.gamestate = GameState.Menu;
            Time.timeScale = 0;
        }
    }

    public void PlayDown()
    {
        AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1f);
        PauseMenuPanel.alpha = 0;
        Blend.SetActive(false);
        GameControl.gamestate = GameState.Playing;
        Time.timeScale = 1;
    }

    public void ReplayDown()
    {
        AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1f);
        // Reloads scene 1; gamestate is static and timeScale is engine-wide, both persist across
        // the load, so they are reset here.
        Application.LoadLevel(1);
        GameControl.gamestate = GameState.Playing;
        Time.timeScale = 1;
    }

    public void QuitDown()
    {
        AudioManager.Instance.PlayEffectMusic("click_end", false, false, 1f);
        Application.Quit();
    }

    public void ShopBtnDown()
    {
        AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1f);
        // Hides the game-over and score panels so only the shop shows, then lets ShopControl start
        // its display.
        GameOverMenuPanel.alpha = 0;
        GameObject.FindGameObjectWithTag("CurrentScore").GetComponent<UIPanel>().alpha = 0;
        GameObject.FindGameObjectWithTag("BestScore").GetComponent<UIPanel>().alpha = 0;
        ShopMenuPanel.alpha = 1;
        ShopMenuPanel.gameObject.GetComponent<ShopControl>().StartShow();
    }

    public void ShopQuitDown()
    {
        AudioManager.Instance.PlayEffectMusic("click_end", false, false, 1f);
        // Saves coins spent or kept in the shop.
        PlayerPrefs.SetInt("Money", GameControl.Money);
        ShopMenuPanel.alpha = 0;
        // Reverses ShopBtnDown and also hides the shop keeper object.
        ShopKeeper.SetActive(false);
        GameOverMenuPanel.alpha = 1;
        GameObject.FindGameObjectWithTag("CurrentScore").GetComponent<UIPanel>().alpha = 1;
        GameObject.FindGameObjectWithTag("BestScore").GetComponent<UIPanel>().alpha = 1;
    }
    public void MoreGameBtnDown()
    {
        AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1f);
        Debug.Log("More Game Playing Menu Control");
        
            // Opens an external page through the system's URL handler.
            Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
      
    }
}
