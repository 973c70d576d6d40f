/*
 * Runs one round of play as a scene singleton: it loads the sprite sets other scripts index into,
 * restores the saved best score, coins and owned items, and turns left mouse presses into
 * MouseDown and MouseUp events. Chest and balloon scripts read its arrays and raise the score,
 * then call ShowScore to redraw the in-play digits. GameOver saves progress, builds the final
 * score and coin digits from sprites, and may show an ad. UseItem applies the three item effects,
 * one of which raises Bolt for subscribers. score, BestScore, Money and gamestate are static, so
 * they outlive a scene reload and change only where the code sets them.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

public class GameControl : MonoBehaviour {

    /// <summary>
    /// Shared no-argument signature for the three events below; each is raised only after a null
    /// check, so having no subscribers is fine.
    /// </summary>
    public delegate void EventHandler();

    public event EventHandler MouseDown;
    public event EventHandler MouseUp;
    /// <summary>
    /// Raised by _Bolt when item 1 is used, right after the background flash coroutine starts.
    /// </summary>
    public event EventHandler Bolt;

    

    /// <summary>
    /// Set to this component in Awake; the Instance getter falls back to creating a bare
    /// GameControl when it is still null.
    /// </summary>
    public static GameControl _Instance;
    public WizardAnimControl WizardAcon;
    public DisTinguish Distinguish;
    public EnemyCreateControl EnemyCreator;
    //Game State
    public static GameState gamestate = GameState.Playing;

    /// <summary>
    /// Loaded from Resources in Start, replacing any Inspector value; PotionControl draws indexes
    /// from 3 up into this array and matches gestures against the chosen sprite's name.
    /// </summary>
    public Sprite[] BalloonSprites;
    /// <summary>
    /// Indexed with the same number as BalloonSprites to tint a popping balloon, so it needs one
    /// entry per balloon sprite; the first three share one purple and are never picked by
    /// PotionControl's random range.
    /// </summary>
    public Color[] BalloonColors;

    //Score
    public static int score;
    /// <summary>
    /// Loaded from the PlayerPrefs key Score in InitValue and written back only when a round beats
    /// it.
    /// </summary>
    public static int BestScore;
    /// <summary>
    /// Coin total loaded from PlayerPrefs in InitValue and drawn digit by digit by
    /// TotalMoneyUpdate.
    /// </summary>
    public static int Money;
    private int HistoryBestScore;
    //blend
    public GameObject Blend;
    //Enemy Sprites
    public Sprite[] NormalEnemyHead;
    public Sprite[] NormalEnemyBody;
    public Sprite[] BigEnemyBody;
    public Sprite[] DarkEnemyBody;

    //ItemChest
    public Sprite[] ItemChestBody; 
    //Itme Icon
    public Sprite[] Icons;

    /// <summary>
    /// Filled in Start from the BubbleIcons sprite names, so index i of BubbleIcons and ItemNames
    /// refers to the same item; InitValue uses each name as a PlayerPrefs key.
    /// </summary>
    public Sprite[] BubbleIcons;

    public string[] ItemNames;

    /// <summary>
    /// Built by InitItemIcon from the Icons sprite names and compared by ItemChestControl against
    /// recognized gesture names, index for index with Icons.
    /// </summary>
    public string[] IconNames;

    //menu
    public ShopControl m_shop;
    /// <summary>
    /// Indexes into ItemNames of items whose saved flag is the string true; recreated empty in
    /// Start before InitValue fills it.
    /// </summary>
    public List<int> CanCreateItemIndex;

    //Award Score
    private int ScoreCount;
    /// <summary>
    /// Positions and digit values for the in-play score sprites; ShowScore replaces them when the
    /// digit count grows and otherwise rewrites only element 0.
    /// </summary>
    private Vector3[] ScorePos;
    private int[] ScoreValues;
   
    /// <summary>
    /// Lazily creates a GameObject named GameController with this component if none has registered
    /// yet; AddComponent runs that component's Awake, which also sets _Instance.
    /// </summary>
    public static GameControl Instance
    {
        get {
            if (_Instance == null)
            {
                _Instance =  new GameObject("GameController").AddComponent<GameControl>();
            }
            return _Instance;
        }
   }

    /// <summary>
    /// Three pooled digit objects for the in-play score, leftmost digit first; their shared parent
    /// is hidden at game over.
    /// </summary>
    public GameObject[] PlayingScoreshow;

    /// <summary>
    /// Set true by UseItem(2) and reset to false by InitValue and _BurnEnd.
    /// </summary>
    public bool Burned;

    void Awake() 
    {
        // Registers the scene instance before any Start runs, so scripts reaching Instance in
        // their Start find this object rather than creating a new one.
        _Instance = GetComponent<GameControl>();
        
    }

	// Use this for initialization
	void Start () 
    {
        Debug.Log("Initialize Unity ADS");
        // Advertising is initialized only where Unity Ads reports support; GameOver repeats the
        // same check before showing an ad.
        if (Advertisement.isSupported) 
        {
            string gameID = "YOUR_UNITY_ADS_GAME_ID";
            Advertisement.Initialize(gameID, false);
        }
       

        // These lookups need objects tagged Wizard, GestureDis, EnemyCreator and ShopMenu in the
        // scene; a missing tag makes FindGameObjectWithTag return null and the GetComponent call
        // throw.
        WizardAcon = GameObject.FindGameObjectWithTag("Wizard").GetComponent<WizardAnimControl>();
        Distinguish = GameObject.FindGameObjectWithTag("GestureDis").GetComponent<DisTinguish>();
        EnemyCreator = GameObject.FindGameObjectWithTag("EnemyCreator").GetComponent<EnemyCreateControl>();
        
        BalloonSprites = Resources.LoadAll<Sprite>("balloons");
        m_shop = GameObject.FindGameObjectWithTag("ShopMenu").GetComponent<ShopControl>();

        // Components are divided by 255 because Color takes values from 0 to 1.
        Color purple = new Color(232f / 255f, 129f / 255f, 1f);
        BalloonColors = new Color[]
        {
            purple,purple,purple,
            new Color(146f/255f,246f/255f, 1f),
            new Color(1f,211/255f,66f/255f),
            new Color(0f,191f/255f,160f/255f),
            new Color(174f/255f,164f/255f,141f/255f),
            new Color(255f/255f,211/255f,66f/255f),
            new Color(1f,88f/255f,168/255f),
            new Color(236f/255f,54f/255f,54f/255f)
        };

        // Sprite sets for enemy and chest pieces; ItemChestControl spawns one particle for each
        // ItemChestBody sprite.
        NormalEnemyHead = Resources.LoadAll<Sprite>("EnemyParticle/Normal/Head");
        NormalEnemyBody = Resources.LoadAll<Sprite>("EnemyParticle/Normal/Other");
        BigEnemyBody = Resources.LoadAll<Sprite>("EnemyParticle/Big");
        DarkEnemyBody = Resources.LoadAll<Sprite>("EnemyParticle/Dark");

        ItemChestBody = Resources.LoadAll<Sprite>("EnemyParticle/Item");
        // Icons supplies both the icon a chest displays and, through InitItemIcon, the gesture
        // name that breaks it, so the two stay aligned by index.
        Icons = Resources.LoadAll<Sprite>("Item_chesticon");

        BubbleIcons = Resources.LoadAll<Sprite>("Item");
        ItemNames = new string[BubbleIcons.Length];
        for (int i = 0; i < BubbleIcons.Length; i++)
        {
            ItemNames[i] = BubbleIcons[i].name;
            
        }
        CanCreateItemIndex = new List<int>();
        // Order matters: InitValue needs ItemNames, CanCreateItemIndex and m_shop set above, and
        // InitItemIcon needs Icons loaded.
        InitValue();
        InitItemIcon();
        
	}

    /// <summary>
    /// Result callback passed to Advertisement.Show in GameOver; each outcome is only logged and no
    /// game state changes here.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {

            case ShowResult.Finished:
                {
                    Debug.Log("Xem Video quảng cáo thành công bạn được cộng 2.000  chúc bạn chơi game vui vẻ !!");
                    break;
                }

            case ShowResult.Skipped:
                {
                    Debug.Log("Bạn đã bỏ qua video quảng cáo này, vì vậy bạn chưa được cộng VÀNG");
                    break;
                }

            case ShowResult.Failed:
                {
                    Debug.Log("Hiện tại chưa có video để xem, xin vui lòng quay lại sau ít phút.");
                    break;
                }
        }
    }
    void InitValue()
    {
        // Both default to 0 on a first run, when the keys have never been written.
        BestScore = PlayerPrefs.GetInt("Score", 0);
        Money = PlayerPrefs.GetInt("Money", 0);
        // An item counts as owned only when its saved string is exactly true; its index is added
        // to CanCreateItemIndex and flagged in the shop's Owned array, which must be at least as
        // long as ItemNames.
        for (int i = 0; i < ItemNames.Length; i++)
        {
            if (PlayerPrefs.GetString(ItemNames[i]) == "true")
            {
                CanCreateItemIndex.Add(i);
                m_shop.Owned[i] = true;
            }
        }
        score = 0;

        //Add award showing
        ScoreCount = 1;
        Burned = false;
        ScorePos = new Vector3[] { new Vector3(0f, 100f, 0f) };
        ScoreValues = new int[] { score };
        // Only the first digit object is activated here; ShowScore activates the second and third
        // once the score reaches 10 and 100.
        PlayingScoreshow[0].SetActive(true);
        PlayingScoreshow[0].transform.localPosition = ScorePos[0];
    }
    //Update Each Item Icons
    void InitItemIcon()
   {
       // Number of characters cut from the front of each icon sprite name; every name must be
       // longer than this, or Remove and name[0] throw.
       int length = "item_chesticon_".Length;
       IconNames = new string[Icons.Length];
       for (int i = 0; i < Icons.Length; i++)
       {
           string name = Icons[i].name;
           name = name.Remove(0, length);
           string upper = name[0].ToString().ToUpper();
           // Only the first character is upper-cased; "abca" gives "Abca".
           name = upper + name.Substring(1);
           IconNames[i] = name;
       }
   }
   
    
	
	// Update is called once per frame
	void Update () 
    {
        if (Time.frameCount >= 30)
        {
            //GC
            System.GC.Collect();
        }

       
        // Down and up are checked in an else chain, so if both happen in one frame only MouseDown
        // is raised.
        if (Input.GetMouseButtonDown(0))
        {
            _OnMouseDown();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _OnMouseUp();
        }
	}

    private void _OnMouseDown()
    {
        if (MouseDown != null)
        {
            MouseDown();
        }
    }

    private void _OnMouseUp()
    {
        if (MouseUp != null)
        {
            MouseUp();
        }
    }


    

    /// <summary>
    /// Only the first call in a round saves, draws the results and considers an ad; later calls
    /// just reassign the GameOver state.
    /// </summary>
    public void GameOver()
    {
        if (gamestate!=GameState.GameOver)
        {
            Debug.Log("Score: " + score + "  Best Score:" + BestScore);
            // Coins are saved on every game over; the shop's quit button saves them again after
            // purchases.
            PlayerPrefs.SetInt("Money", Money);
            if (score > BestScore)
            {
                BestScore = score;
                PlayerPrefs.SetInt("Score", BestScore);

                // Random.Range with int arguments excludes the maximum, so this is 0 or 1 and each
                // sound plays about half the time.
                int newbestsound = Random.Range(0, 2);
                if (newbestsound==0)
                {
                    AudioManager.Instance.PlayEffectMusic("new_best_score", false, false, 1f);
                }
                else
                {
                    AudioManager.Instance.PlayEffectMusic("new_best_score2", false, false, 1f);
                }
                

                
            }

             // Hides the in-play digits by deactivating their common parent before the final score
             // is drawn.
             PlayingScoreshow[0].transform.parent.gameObject.SetActive(false);

            Blend.SetActive(true);

            // Both methods add new sprite objects under tagged parents and need the ButtonAtlas
            // tag, so those objects must exist in the scene.
            ScoreUpdate();
            TotalMoneyUpdate();

            // Setting alpha to 1 shows the game-over panel; PlayingMenuControl.MenuDown checks
            // this exact value.
            GameObject.FindGameObjectWithTag("GameOverMenu").GetComponent<UIPanel>().alpha = 1f;

            //Advertising

            Debug.Log("Game Over Show Ads");
            if (Advertisement.isSupported)
            {

                string gameID = "YOUR_UNITY_ADS_GAME_ID";
                Advertisement.Initialize(gameID, false);
            }

            // Game-over counter kept across sessions: the value read is stored plus one, and an ad
            // plays only when the value read is even. From a fresh install it reads 1 (no ad),
            // then 2 (ad), then 3, so at most every second game over shows one, and none while
            // REMOVE_ADS is nonzero or no video is ready.
            int COUNT_SHOW_ADS = PlayerPrefs.GetInt("COUNT_SHOW_ADS",1);
            PlayerPrefs.SetInt("COUNT_SHOW_ADS",COUNT_SHOW_ADS + 1);
            int remove_advertising =  PlayerPrefs.GetInt("REMOVE_ADS", 0);
            if ( Advertisement.IsReady("video") && remove_advertising == 0 && COUNT_SHOW_ADS%2 == 0)
            {
                ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("video", options);
                Debug.Log("Show Ads ....");
            }
            
        }

        // Set on every call, including repeated ones.
        gamestate = GameState.GameOver;

    }
    //Update score
    static void ScoreUpdate()
    {
       // Builds the final score in large digits and the best score in medium digits, one new
       // sprite object per digit, centred on x 0. Example: score 347 splits into 3, 4 and 7 at x
       // -54, 0 and 54 and y 33; 42 gives 4 and 2 at x -30 and 30.
       Vector3[] Pos;
       int[] Values;
        
       //Current Score
       int ScoreCount=0;
       if (score >= 100)
       {
           ScoreCount = 3;
           Pos = new Vector3[]{
            new Vector3(-54f,33f,0f),
            new Vector3(0f,33f,0f),
            new Vector3(54f, 33f, 0f)
            };

           Values = new int[]{
            score / 100,
            (score / 10) % 10,
            score % 10
            };
       }
       else
            if (score >= 10)
            {
                ScoreCount = 2;

                Pos = new Vector3[]{
                new Vector3(-30f,33f,0f),
                new Vector3(30f,33f,0f)};

                Values = new int[]{
                score / 10,
                score % 10};
            }
            else
            {
                ScoreCount = 1;
                Pos = new Vector3[]{
                    new Vector3(0f,33f,0f)};

                Values = new int[]{score};
            }
        Transform parent = GameObject.FindGameObjectWithTag("CurrentScore").transform;
        GameObject go;
        UISprite renderer;
        UIAtlas atlas = GameObject.FindGameObjectWithTag("ButtonAtlas").GetComponent<UIAtlas>();
         // Children are only added here, never cleared, so this must run once per scene; the state
         // guard in GameOver ensures that.
         for (int i = 0; i < ScoreCount; i++)
         {
            go= new GameObject("Num" + i.ToString());
            renderer = go.AddComponent<UISprite>();
            renderer.atlas = atlas;
            // Each sprite name is the prefix plus one digit, so the atlas needs entries ending in
            // 0 to 9.
            renderer.spriteName = "font_score_large_" + Values[i].ToString();
            renderer.width = 53;
            renderer.height = 80;
            go.transform.parent = parent;
            go.transform.localPosition = Pos[i];
            go.transform.localScale = new Vector3(1,1,1);
         }
        
         //--------------------------------------//
        //Best Score
        if (BestScore >= 100)
        {
            // The best score uses the same split with tighter spacing; for example, 128 is drawn
            // at x -22, 0 and 22 and y 92.
            ScoreCount = 3;
            Pos = new Vector3[]{
            new Vector3(-22f,92f,0f),
            new Vector3(0f,92f,0f),
            new Vector3(22f, 92f, 0f)
            };

            Values = new int[]{
           BestScore / 100,
            (BestScore / 10) % 10,
            BestScore % 10
            };
        }
        else
             if (BestScore >= 10)
             {
                 ScoreCount = 2;

                 Pos = new Vector3[]{
                new Vector3(-12f,92f,0f),
                new Vector3(12f,92f,0f)};

                 Values = new int[]{
                BestScore / 10,
                BestScore % 10};
             }
             else
             {
                 ScoreCount = 1;
                 Pos = new Vector3[]{
                    new Vector3(0f,92f,0f)};

                 Values = new int[]{BestScore};
             }
        parent = GameObject.FindGameObjectWithTag("BestScore").transform;
        for (int i = 0; i < ScoreCount; i++)
        {
            go = new GameObject("Num" + i.ToString());
            go.SetActive(true);
            renderer = go.AddComponent<UISprite>();
            renderer.atlas = atlas;
            renderer.spriteName = "font_best_medium_" + Values[i].ToString();
            renderer.width = 25;
            renderer.height = 30;
            go.transform.parent = parent;
            go.transform.localPosition = Pos[i];
            go.transform.localScale = new Vector3(1, 1, 1);
        }
    }


    //Show Score
    public void ShowScore()
    {
        // Called after each score change; for a single digit only ScoreValues[0] changes, and
        // ScorePos keeps its first entry from InitValue as long as the score has not yet reached
        // 10.
        ScoreValues[0] = score;
        int length=1;
        PlayingScoreshow[0].SetActive(true);
        if (score >= 100)
        {
            ScorePos = new Vector3[]
            {
                new Vector3(-55f,100f,0f),
                new Vector3(0f,100f,0f),
                new Vector3(55f, 100f, 0f)
            };

            // Example: 257 splits into 2, (257 % 100) / 10 = 5, and 7, placed at x -55, 0 and 55.
            ScoreValues = new int[]{
                score / 100, 
                (score%100)/10,
                score % 10
            };

            // Extra digit objects are switched on but never off here, which matches a score that
            // only rises within a round.
            PlayingScoreshow[1].SetActive(true);
            PlayingScoreshow[2].SetActive(true);


            length = 3;
        }
        else if (score >= 10)
        {
            ScorePos = new Vector3[]
            {
                new Vector3(-30f,100f,0f),
                new Vector3(30f,100f,0f),
            };

            ScoreValues = new int[]{
                score / 10, score % 10
            };

            PlayingScoreshow[1].SetActive(true);
            length = 2;
        }
        UISprite sprite;
        UIAtlas atlas = GameObject.FindGameObjectWithTag("ButtonAtlas").GetComponent<UIAtlas>();
        for (int i = 0; i < length; i++)
        {
            sprite = PlayingScoreshow[i].GetComponent<UISprite>();
            // Only the first length digit objects get a new sprite and position; any others keep
            // their previous look.
            sprite.spriteName = "score_big_" + ScoreValues[i].ToString();
            sprite.width = 53;
            sprite.height = 80;
            PlayingScoreshow[i].transform.localPosition = ScorePos[i];
        }

        
    }

  
    //Total Money Update
    public static void TotalMoneyUpdate()
    {
        // Counts digits with a do-while, so a Money of 0 still yields one digit, then extracts
        // them from the left. Example: 2048 gives Count 4 and digits 2048 % 10000 / 1000 = 2, 2048
        // % 1000 / 100 = 0, 48 / 10 = 4, and 8.
        int Count =0;
        int temp = Money;
        
        do
        {
            temp = temp / 10;
            Count++;
        }
        while (temp != 0);
        int[] digits = new int[Count];
        for (int i = 0; i < Count; i++)
        {
            digits[i] = (Money % (int)Mathf.Pow(10, Count - i)) / (int)Mathf.Pow(10, Count - i - 1);
        }
        

        UIAtlas atlas = GameObject.FindGameObjectWithTag("ButtonAtlas").GetComponent<UIAtlas>();
        Transform parent = GameObject.FindGameObjectWithTag("TotalMoney").transform;
        // Existing digit objects are destroyed first, so repeated calls replace the coin display;
        // Destroy takes effect at the end of the frame, so childCount stays fixed during this
        // loop.
        if (parent.childCount > 0)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
        
        // Digits are 13 units apart and centred on x 0: for 4 digits middle is -19.5, giving x
        // -19.5, -6.5, 6.5 and 19.5 at y 152.
        float deltaX = 13;
        float middle = -(Count - 1) * 0.5f * deltaX;
        for (int i = 0; i < Count; i++)
        {
            GameObject go = new GameObject("Num" + i.ToString());
            UISprite renderer = go.AddComponent<UISprite>();
            renderer.atlas = atlas;
            renderer.spriteName = "coint_font_" + digits[i].ToString();
            renderer.width = 12;
            renderer.height = 19;
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(middle + i * deltaX, 152, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Maps an item index to its effect: 0 slows time, 1 flashes the background and raises Bolt, 2
    /// sets Burned; any other index does nothing.
    /// </summary>
    public void UseItem(int index)
    {
        switch(index)
        {
            case 0:
            {
                StartCoroutine("SlowDown");
            } break;
            case 1:
            {
                _Bolt();
            } break;
            case 2:
            {
                Burned = true;
            }break;
        }
    }

    IEnumerator SlowDown()
    {
        Blend.GetComponent<SpriteRenderer>().color = new Color(110f, 100f, 100f, 110f) / 255f;
        Blend.SetActive(true);
        // WaitForSeconds counts scaled time, so at half speed the 3 seconds last about 6 real
        // seconds before normal speed and the usual dark overlay colour are restored.
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(3f);
        Time.timeScale = 1;
        Blend.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 160f / 255f);
        Blend.SetActive(false);
    }

    private void _Bolt()
    {
        StartCoroutine("BoltBgAnim");
        if (Bolt != null)
        {
            Bolt();
        }
    }

    IEnumerator BoltBgAnim()
    {
        // Shows the first child and enables the Animator on Blend; after 0.5 scaled seconds it
        // hides the child and the overlay and resets the overlay colour, leaving the Animator
        // enabled.
        Blend.transform.GetChild(0).gameObject.SetActive(true);
        Blend.SetActive(true);
        Animator anim = Blend.GetComponent<Animator>();
        anim.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Blend.transform.GetChild(0).gameObject.SetActive(false);
        Blend.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 160f / 255f);
        Blend.SetActive(false);
    }


    //End Burn
    public void BurnEnd()
    {
        // Starts the delay coroutine, so the caller returns at once.
        StartCoroutine("_BurnEnd");
    }
    /// <summary>
    /// Burned stays true for 1.5 scaled seconds after BurnEnd is called; then the fire wall lowers.
    /// </summary>
    IEnumerator _BurnEnd()
    {
        yield return new WaitForSeconds(1.5f);
        Burned = false;
        // Needs a scene object named FireWall with a FireDown receiver; SendMessage logs an error
        // if no component handles it.
        GameObject.Find("FireWall").SendMessage("FireDown");
    }
}
