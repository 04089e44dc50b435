/*
 * Runs a shop window with five tabs: weapons, armor and accessories checked against money, rubies
 * bought through IAPManager or an offerwall, and items checked against rubies. ActiveIcon switches
 * the visible tab, and CheckTarget, a public field not set in this class, selects the entry.
 * ItemsBuy dispatches on the tab, then refreshes the balance texts, saves userInfo and redraws the
 * equipment tabs. A message in NaviText changes after each purchase, and Update restores the first
 * message once ShopTime runs out. CheckReturn shows the farewell message, and ComeBack closes the
 * window shortly afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Serializable record of one shop entry's sprite, name, sale text and price string.
/// </summary>
[System.Serializable]
public class ShopInfo
{
	public Sprite tex;
	public string name;
	public string SaleText;
	public string Price;
}

[System.Serializable]
public class ShopIcons
{
	public Image Wepon;
	public Image Armor;
	public Image Access;
	public Image Ruby;
	public Image Item;
}

public class TownShop : MonoBehaviour {
	enum SELECT{
		WEPON,
		ARMOR,
		ACCESS,
		RUBY,
		ITEM,
	}
	SELECT SelectIcon;

	CanvasGroup MainCanvas;

	[SerializeField]
	ShopSelectEquip SelectEquip;

	[SerializeField]
	ShopWepon shopWepon;
	[SerializeField]
	ShopArmor shopArmor;
	[SerializeField]
	ShopAccessories shopAccess;
	[SerializeField]
	ShopRuby shopRuby;
	[SerializeField]
	ShopItem shopItem;
	[SerializeField]
	EquipChange equipChange;

	[SerializeField]
	Text maneyText;
	[SerializeField]
	Text rubyText;
	/// <summary>
	/// While true, Update stops restoring the first message so the farewell stays up; only
	/// HideMainCanvas clears it.
	/// </summary>
	bool isCheckRetrun = false;

	[SerializeField]
	Text NaviText;
	string [] NaviWord;
	[SerializeField]
	ShopIcons icon;

	[SerializeField]
	GameObject Sprites;

	public int CheckTarget;

	[SerializeField]
	MovieAdv movieAdv;
	[SerializeField]
	Image returnTex;

	void Awake()
	{

		// MainCanvas and canvas both come from GetComponent<CanvasGroup>() on this object, so they
		// refer to the same group.
		MainCanvas = GetComponent<CanvasGroup>();
		
		// By use, index 0 is the default that Update restores, 1 is shown by CheckReturn, 2
		// follows a successful purchase, 3 appears when funds fall short and 4 when the equipment
		// is already bought.
		NaviWord = new string[5];
		NaviWord[0] = "いらっしゃいませ！\n何をお求めでしょうか?";
		NaviWord[1] = "またのご来店を\nお待ちしております";
		NaviWord[2] = "お買い上げ\nありがとうございます！";
		NaviWord[3] = "お代が足りて\nいないようですね…";
		NaviWord[4] = "売り切れです\n申し訳ございません";
		NaviText.text = NaviWord[0];
		ShopTime = 0.0;
		advManager = GameObject.FindObjectOfType<AdvManager>();
		canvas = GetComponent<CanvasGroup>();
		// The shop starts hidden and unclickable until InitWindow.
		canvas.alpha = 0.0f;
		canvas.blocksRaycasts = false;
		icon.Armor.color = Color.gray;
		icon.Access.color = Color.gray;
		icon.Ruby.color = Color.gray;
		icon.Item.color = Color.gray;
		UpdateWindow();
	}

	/// <summary>
	/// Seconds left before a purchase message reverts; each purchase message sets it to
	/// WordShowTime, 0.6.
	/// </summary>
	double ShopTime;
	readonly double WordShowTime = 0.6f;
	AdvManager advManager;
	CanvasGroup canvas;
	void Update()
	{
		// Counts down every frame, even while a return is pending.
		ShopTime -= Time.deltaTime;
		if(isCheckRetrun)return;
		if(NaviText.text != NaviWord[0] && ShopTime < 0.0)
		{
			NaviText.text = NaviWord[0];
		}
	
	}

	public readonly int OffSetTargetPosY = 28;

	/// <summary>
	/// Opens on the weapon tab with its target reset, then checks which equipment is open and
	/// redraws the tab sprites before showing the shop.
	/// </summary>
	public void InitWindow()
	{
		AudioManager.Instance.PlaySE(SEIndex.ENTER);
		this.gameObject.SetActive(true);
		ActiveIcon(0);
		SelectEquip.InitTarget();

		DataManager.Instance.clientData.equips.CheckEquipOpen();
		ShopUpdate();
		canvas.alpha = 1;
		canvas.blocksRaycasts = true;
		returnTex.raycastTarget = true;
		UpdateWindow();
	}

	public void UpdateWindow()
	{

		maneyText.text = DataManager.Instance.clientData.doubleToDungeonString(DataManager.Instance.clientData.userInfo.Maney);
		int cashLength = maneyText.text.Length;
		// The money icon moves 19 units left of x 223 for each character of the formatted balance;
		// a 4 character string puts it at 223 - 76 = 147.
		Vector3 pos= maneyIcon.transform.localPosition;
		pos.x = 223;
		for(int i=0; i<cashLength; i++)
		{
			pos.x -= 19;
			maneyIcon.transform.localPosition = pos;
		}
		rubyText.text = DataManager.Instance.clientData.userInfo.Ruby.ToString();
	}


	public void CheckReturn(GameObject button)
	{
		if(!button.GetComponent<BaseButton>().Push) {
			return;
		}
		NaviText.text = NaviWord[1];
		isCheckRetrun = true;
		// ComeBack runs 0.35 seconds later, so the farewell message is visible before the window
		// hides.
		Invoke("ComeBack",0.35f);
		returnTex.raycastTarget = false;
		AudioManager.Instance.PlaySE(SEIndex.CANCEL);
		GameObject.FindObjectOfType<TownSystemManager>().isWindow = false;

	}

	/// <summary>
	/// Advances the AdvManager count, hides and deactivates the shop, and resets the message and
	/// timer for the next opening.
	/// </summary>
	void ComeBack()
	{
		advManager.AddCount();
		canvas.alpha = 0.0f;
		canvas.blocksRaycasts = false;
		NaviText.text = NaviWord[0];

		this.gameObject.SetActive(false);
		ShopTime = -100.0;
	}

	[SerializeField]
	Image maneyIcon;
	/// <summary>
	/// Every tab is first grayed and hidden, then the chosen one is whitened and shown; values
	/// outside 0 to 4 leave all tabs hidden. The ruby tab uses SetZenySprite and the item tab
	/// SetRubySprite.
	/// </summary>
	public void ActiveIcon(int value)
	{
		shopWepon.gameObject.SetActive(true);
		icon.Wepon.color = Color.gray;
		icon.Armor.color = Color.gray;
		icon.Access.color = Color.gray;
		icon.Ruby.color = Color.gray;
		icon.Item.color = Color.gray;

		shopWepon.HideCanvas();
		shopArmor.HideCanvas();
		shopAccess.HideCanvas();
		shopRuby.HideCanvas();
		shopItem.HideCanvas();

		SelectIcon = (SELECT)value;

		switch(SelectIcon){
		case SELECT.WEPON:
			icon.Wepon.color = Color.white;
			shopWepon.ShowCanvas();
			shopWepon.WeponTexSet();
			shopWepon.WeponInfoSet();
			SelectEquip.SetManeySprite();
			break;
		case SELECT.ARMOR:
			icon.Armor.color = Color.white;
			shopArmor.ShowCanvas();
			shopArmor.ArmorTexSet();
			shopArmor.ArmorInfoSet();
			SelectEquip.SetManeySprite();
			break;
		case SELECT.ACCESS:
			icon.Access.color = Color.white;
			shopAccess.ShowCanvas();
			shopAccess.AccessTexSet();
			shopAccess.AccessInfoSet();
			SelectEquip.SetManeySprite();
			break;
		case SELECT.RUBY:
			icon.Ruby.color = Color.white;
			shopRuby.ShowCanvas();
			SelectEquip.SetZenySprite();
			break;
		case SELECT.ITEM:
			icon.Item.color = Color.white;
			shopItem.ShowCanvas();
			SelectEquip.SetRubySprite();
			break;
		}
	}


	/// <summary>
	/// Both methods ignore icons whose push flag is false; HideMainCanvas also clears isCheckRetrun
	/// so the message timer works again.
	/// </summary>
	public void ShowMainCanvas(TownIcon value)
	{
		if(!value.push) return;
		DataManager.Instance.clientData.equips.CheckEquipOpen();
		MainCanvas.alpha = 1;
		MainCanvas.blocksRaycasts = true;
	}

	public void HideMainCanvas(TownIcon value)
	{
		if(!value.push) return;
		MainCanvas.alpha = 0;
		MainCanvas.blocksRaycasts = false;
		isCheckRetrun = false;
	}

	/// <summary>
	/// Weapon, armor and accessory tabs share EquipBuy. After any branch, the balance is redrawn,
	/// userInfo saved and the equipment tab sprites refreshed, even when the purchase failed.
	/// </summary>
	public void ItemsBuy(GameObject button)
	{		
		if(!button.GetComponent<BaseButton>().Push) {
			return;
		}
		switch(SelectIcon)
		{
		case SELECT.WEPON:
		case SELECT.ARMOR:
		case SELECT.ACCESS:
			EquipBuy();
			break;
		case SELECT.RUBY:
			RubyBuy();
			break;
		case SELECT.ITEM:
			ItemBuy();
			break;
		}
		UpdateWindow();
		DataManager.Instance.clientData.Save(DataManager.Instance.clientData.userInfo);
		ShopUpdate();
	}

    private void ShopUpdate()
    {
        shopWepon.WeponTexSet();
        shopArmor.ArmorTexSet();
        shopAccess.AccessTexSet();
    }

    private void RubyBuy()
	{
		AudioManager.Instance.PlaySE(0);
		// CheckTarget 5 starts an offerwall request and grants nothing here; other targets go to
		// IAPManager.Buy, whose callback calls RubyBuyFinish without looking at statusCode.
		if (CheckTarget == 5)
		{
            NoahPassController.Instance.StartRequestOfferwall();
		}
		else{
            IAPManager.Instance.Buy(CheckTarget, (string statusCode) => { this.RubyBuyFinish(); });
		}
	}

	public void RubyBuyFinish()
	{
        Debug.Log(CheckTarget);
		// Targets 0 to 4 add 5, 15, 40, 75 or 150 rubies; other targets add none but still save,
		// upload and show the purchase message.
		switch(CheckTarget)
		{
		case 0:
			DataManager.Instance.clientData.userInfo.AddRuby(5);
			break;
		case 1:
			DataManager.Instance.clientData.userInfo.AddRuby(15);
			break;
		case 2:
			DataManager.Instance.clientData.userInfo.AddRuby(40);
			break;
		case 3:
			DataManager.Instance.clientData.userInfo.AddRuby(75);
			break;
		case 4:
			DataManager.Instance.clientData.userInfo.AddRuby(150);
			break;
		}
        AudioManager.Instance.PlaySE(22);
        DataManager.Instance.clientData.Save(DataManager.Instance.clientData.userInfo);
        HttpManager.Instance.UploadMember();
        NaviText.text  = NaviWord[2];
		ShopTime = WordShowTime;
		UpdateWindow();
	}

	public void SelectIconSound()
	{
		AudioManager.Instance.PlaySE(SEIndex.TAB);
	}

	private void ItemBuy()
	{
		// A failed CheckRuby shows the short-funds message and returns before anything is granted.
		if(SelectEquip.CheckRuby())
		{
			NaviText.text  = NaviWord[2];
			ShopTime = WordShowTime;
		}else{
			NaviText.text  = NaviWord[3];
			ShopTime = WordShowTime;
			AudioManager.Instance.PlaySE(SEIndex.CANCEL);
			return;
		}
		double gold;
		// Target 0 plays a movie through MovieAdv, 1 and 2 add 1 or 12 stones, 3 to 6 add 1, 3, 5
		// or 10 potions, and 7 to 9 add gold.
		switch(CheckTarget)
		{
		case 0:
			movieAdv.Push();
			break;
		case 1:
			DataManager.Instance.clientData.userInfo.AddStone(1);
			break;
		case 2:
			DataManager.Instance.clientData.userInfo.AddStone(12);
			break;
		case 3:

			DataManager.Instance.clientData.userInfo.AddPotion(1);
			break;
		case 4:
			DataManager.Instance.clientData.userInfo.AddPotion(3);
			break;
		case 5:
			DataManager.Instance.clientData.userInfo.AddPotion(5);
			break;
		case 6:
			DataManager.Instance.clientData.userInfo.AddPotion(10);
			break;
		case 7:
			// Gold is the base times AdjustGold raised to MaxStage, rounded up: base 100,
			// AdjustGold 1.5 and MaxStage 3 give 337.5, so 338 is added.
			gold = DataManager.Instance.masterData.initRubyShopData.GoldA * System.Math.Pow(DataManager.Instance.masterData.initRubyShopData.AdjustGold ,DataManager.Instance.clientData.userInfo.MaxStage);
			gold = System.Math.Ceiling(gold);
			DataManager.Instance.clientData.userInfo.AddManey(gold);
			break;
		case 8:
			gold = DataManager.Instance.masterData.initRubyShopData.GoldB * System.Math.Pow(DataManager.Instance.masterData.initRubyShopData.AdjustGold ,DataManager.Instance.clientData.userInfo.MaxStage);
			gold = System.Math.Ceiling(gold);
			DataManager.Instance.clientData.userInfo.AddManey(gold);
			break;
		case 9:
			gold = DataManager.Instance.masterData.initRubyShopData.GoldC * System.Math.Pow(DataManager.Instance.masterData.initRubyShopData.AdjustGold ,DataManager.Instance.clientData.userInfo.MaxStage);
			gold = System.Math.Ceiling(gold);
			DataManager.Instance.clientData.userInfo.AddManey(gold);
			break;

		}
        AudioManager.Instance.PlaySE(SEIndex.GETMANEY);
        DataManager.Instance.clientData.Save(DataManager.Instance.clientData.userInfo);
	}

	private void EquipBuy()
	{
		// A target that is already bought only shows message 4 and costs nothing.
		if(DataManager.Instance.clientData.equips.GetIsBuy(CheckTarget))
		{
			NaviText.text  = NaviWord[4];
			ShopTime = WordShowTime;
		}else{
			// On success the target is marked bought and the equipment data saved; on failure the
			// cancel sound and the short-funds message follow.
			if(SelectEquip.CheckPrice())
			{
				NaviText.text  = NaviWord[2];
				ShopTime = WordShowTime;
				DataManager.Instance.clientData.equips.SetIsBuy(CheckTarget);
                AudioManager.Instance.PlaySE(SEIndex.GETMANEY);
                DataManager.Instance.clientData.Save(DataManager.Instance.clientData.equips);
			}else{
                AudioManager.Instance.PlaySE(SEIndex.CANCEL);
                NaviText.text  = NaviWord[3];
				ShopTime = WordShowTime;
			}
		}
	}
}
