/*
 * Runs a shop screen that pages through items, showing each one's vial, icon, price in digit
 * sprites and preview; owned items get a looping preview from their own atlas, others a locked
 * still and an active buy button. Page buttons save lastindex before moving Index, then call
 * ShowCurrentItem. Index wraps at Owned.Length, taken from PreViewAtlas, so that array must not
 * outgrow the eight-entry arrays Start fills.
 */
using UnityEngine;
using System.Collections;

public class ShopControl : MonoBehaviour
{
	public Animator anim;

	public bool[] Owned;

	public UIAtlas[] PreViewAtlas;

	private string[] ItemBgSpriteNames;

	public UISprite ItemBg;
	
	private string[] ItemSpriteNames;

	public UISprite Item;

	private UIAtlas ButtonAtlas;

	private string[] PreViewLockNames;

	private string[] PreViewUnlockNames;

	public UISprite PreViewSprite;

	public UISprite PreViewShow;

	private int Index;

	private int lastindex;

	private Transform m_trans;

	public int FrameRate;

	private float PerFrameTime;

	private int[] CostMoney;

	public Transform MoneyList;

	private int[] Counts;

	private GameObject buybtn;

	private void Awake()
	{

		m_trans = transform;

		Owned = new bool[PreViewAtlas.Length];

		for(int i = 0; i < PreViewAtlas.Length; i++){
			Owned[i] = false;
		}

		ButtonAtlas = GameObject.FindGameObjectWithTag("ButtonAtlas").GetComponent<UIAtlas>();

		buybtn = m_trans.FindChild("BuyBtn").gameObject;
	}

	private void Start()
	{


		// A FrameRate of zero makes this infinite, so the preview would never leave its first
		// sprite.
		PerFrameTime = 1f / FrameRate;

		ItemBgSpriteNames = new string[]{"shop_vial_light_brown", 
									     "shop_vial_blue",
									     "shop_vial_pink",
									     "shop_vial_orange",
									     "shop_vial_green",
									     "shop_vial_yellow",
									     "shop_vial_brown",
									     "shop_vial_red"};

		ItemSpriteNames = new string[]{"gui_icon_slowdown", 
									   "gui_icon_bolt",
									   "gui_icon_extralife",
									   "gui_icon_cannon",
									   "gui_icon_frog",
									   "gui_icon_speedup",
									   "gui_icon_explosion",
									   "gui_icon_dragon"};

		PreViewUnlockNames = new string[]{"shop_preview_slowdown",
										  "shop_preview_lightning",
										  "shop_preview_fire",
										  "shop_preview_tower",
										  "shop_preview_frog",
										  "shop_preview_speedup",
										  "shop_preview_bullets",
										  "shop_preview_dragon"};

		PreViewLockNames = new string[PreViewUnlockNames.Length];

		for(int i = 0; i < PreViewUnlockNames.Length; i++){
			// For example "shop_preview_frog" becomes "shop_preview_frog_locked".
			PreViewLockNames[i] = PreViewUnlockNames[i] + "_locked";
		}

		CostMoney = new int[]{500,
							  2000,
							  4000,
							  8000,
						      10000,
							  12000,
							  15000,
							  20000};

		// Digit count of each price above, e.g. 500 takes 3 slots and 10000 takes 5.
		Counts = new int[]{3,
						   4,
						   4,
						   4,
						   5,
						   5,
						   5,
						   5};


	}

	public void ShowCurrentItem()
	{
		// When a preview is showing, stops its endless loop; this also stops any running
		// KeeperSwapAnim.
		if(PreViewShow.gameObject.activeSelf){
			StopAllCoroutines();
		}

		if(Owned[Index]){
			buybtn.GetComponent<UIButton>().enabled = false;
			buybtn.GetComponent<UISprite>().spriteName = "spell_unlocked";

			PreViewSprite.spriteName = PreViewUnlockNames[Index];

			PreViewShow.gameObject.SetActive(true);

			StartCoroutine(StartPreview());

		}else{

			buybtn.GetComponent<UISprite>().spriteName = "shop_buy_button";
			
			buybtn.GetComponent<UIButton>().enabled = true;

			PreViewSprite.spriteName = PreViewLockNames[Index];
			
			PreViewShow.gameObject.SetActive(false);
		}

		ItemBg.spriteName = ItemBgSpriteNames[Index];

		Item.spriteName = ItemSpriteNames[Index];

		// The icon is resized to its native size in ButtonAtlas, so every icon name must exist
		// there.
		UISpriteData temp = ButtonAtlas.GetSprite(ItemSpriteNames[Index]);

		Item.width = temp.width;

		Item.height = temp.height;

		ItemMoneyUpdate();

		StartCoroutine(KeeperSwapAnim());


	}

	private void ItemMoneyUpdate()
	{
		int money = CostMoney[Index];

		// Only the difference in slot count is toggled, so the slots active before the first call
		// must already match Counts[lastindex]; e.g. going from 8000 (4 digits) to 10000 (5) turns
		// on child 4 with a zero sprite.
		if(Counts[Index] > Counts[lastindex])
		{
			int deltacount = Counts[Index] - Counts[lastindex];

			for(int i = 0; i < deltacount; i++)
			{
				GameObject slot = MoneyList.GetChild(Counts[lastindex] + i).gameObject;

				slot.GetComponent<UISprite>().spriteName = "coint_font_" + 0;

				slot.SetActive(true);
			}

		}else if(Counts[Index] < Counts[lastindex])
		{
			int deltacount = Counts[lastindex] - Counts[Index];
			
			for(int i = 0; i < deltacount; i++)
			{
				GameObject slot = MoneyList.GetChild(Counts[Index] + i).gameObject;
				
				slot.SetActive(false);
			}
		}

		for(int i = 0; i < Counts[Index]; i++)
		{
			// Writes digits from the highest place down: for 12000 and 5 slots, d runs 10000,
			// 1000, 100, 10, 1, giving 1, 2, 0, 0, 0.
			int d = (int)Mathf.Pow(10, Counts[Index] - 1 - i);

			MoneyList.GetChild(i).GetComponent<UISprite>().spriteName = "coint_font_" + (money / d).ToString();

			money = money % d;
		}
	}

	/// <summary>
	/// Loops over every sprite of the item's atlas in list order until stopped; the atlas needs at
	/// least one sprite.
	/// </summary>
	private IEnumerator StartPreview()
	{
		UIAtlas currentatlas = PreViewAtlas[Index];

		BetterList<string> spritenames= currentatlas.GetListOfSprites();

		int length = spritenames.size;

		float timer = 0;

		int spriteindex = 0;

		PreViewShow.atlas = currentatlas;

		PreViewShow.spriteName = spritenames[spriteindex];

		while(true)
		{
			timer += Time.deltaTime;

			if(timer > PerFrameTime)
			{
				// Subtracting keeps the leftover time, but at most one frame advances per yield
				// even after a long stall.
				timer -= PerFrameTime;

				spriteindex++;

				if(spriteindex == length)
				{
					spriteindex = 0;
				}

				PreViewShow.spriteName = spritenames[spriteindex];
			}

			yield return null;
		}
	}

	private IEnumerator KeeperSwapAnim()
	{
		// Hides vial and icon for at least one frame, until layer 0's state passes 0.6333333 of
		// its normalized time.
		ItemBg.gameObject.SetActive(false);

		Item.gameObject.SetActive(false);

		do{

			yield return null;

		}while(anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.6333333f);

		anim.SetBool("Swap", false);

		ItemBg.gameObject.SetActive(true);
		
		Item.gameObject.SetActive(true);
	}

	public void BuyBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		// On success ownership is saved in PlayerPrefs under the item's name, and the redraw
		// disables the buy button and starts the preview.
		if(GameControl.Money >= CostMoney[Index])
		{
			Owned[Index] = true;

			GameControl.Money -= CostMoney[Index];

			GameControl.Instance.CanCreateItemIndex.Add(Index);

			PlayerPrefs.SetString(GameControl.Instance.ItemNames[Index], "true");

			Debug.Log(PlayerPrefs.GetString(GameControl.Instance.ItemNames[Index]));
			
			GameControl.TotalMoneyUpdate();

			ShowCurrentItem();
		}
	}

	public void NextBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		lastindex = Index;

		Index++;
		
		// Wraps forward, e.g. with 8 items Index 7 becomes 0.
		if(Index == Owned.Length)
		{
			Index = 0;
		}
		
		anim.SetBool("Swap", true);
		
		ShowCurrentItem();


	}

	public void LastBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		lastindex = Index;

		Index--;
		
		if(Index == -1)
		{
			Index = Owned.Length - 1;
		}

		anim.SetBool("Swap", true);

		ShowCurrentItem();
	}

	public void StartShow()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		// Index goes to 0, so lastindex keeps the previous page for ItemMoneyUpdate's slot count;
		// Swap is not set here.
		lastindex = Index;

		Index = 0;

		anim.gameObject.SetActive(true);

		ShowCurrentItem();
	}

	public void MoreGameBtnDown()
	{
		AudioManager.Instance.PlayEffectMusic("click_start", false, false, 1);

		Debug.Log("More Game Shop Control");

		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}

}
