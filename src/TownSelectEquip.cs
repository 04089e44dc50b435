/*
 * Shows the equipment choices of one party member for the weapon, armor or accessory slot.
 * SetSelect picks the member. SetWepon, SetArmor or SetAccess then fixes the slot and calls
 * SetImage, which uses SetSprite to store a base index in IndexNum and fill ten images from that
 * base, then hands the member's equipped offset to TargetInfo. TargetInfo and EnterSelectEquipSE
 * add an offset to IndexNum, so SetSprite must run first, and only bought entries are shown or
 * sounded. EquipChange and Return close the window through the TownWindow on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownSelectEquip : MonoBehaviour {
	[SerializeField]
	EquipChange equipChangeWin;
	[SerializeField]
	Image[] image;
	[SerializeField]
	Image panel;
	[SerializeField]
	Text ATKtoHp;

	[SerializeField]
	Image numImage;
	[SerializeField]
	Text numName;
	[SerializeField]
	Text numLevel;
	[SerializeField]
	Text numRise;
	[SerializeField]
	GameObject cursor;

	/// <summary>
	/// Base equipment index of the ten sprites now shown; only SetSprite sets it.
	/// </summary>
	int IndexNum;
	SELECT select;
	enum SELECT:int{
		HERO = 0,
		SWORD = 1,
		SPEAR = 2,
		WITCH = 3,
	}

	bool isWepon;
	bool isArmor;
	bool isAccess;

	/// <summary>
	/// Chooses between the two accessory sprite sets; IsAccessChange flips it.
	/// </summary>
	public bool isAccessAtk = true;

	/// <summary>
	/// The overlay is half transparent and blocks raycasts while the window is open; ResetPanel
	/// clears both.
	/// </summary>
	public void SetPanel()
	{
		Color c = panel.color;
		c.a = 0.5f;
		panel.color = c;
		panel.raycastTarget = true;
	}
	public void ResetPanel()
	{
		Color c = panel.color;
		c.a = 0.0f;
		panel.color = c;
		panel.raycastTarget = false;
	}

	public int GetIndexNum()
	{
		return IndexNum;
	}

	/// <summary>
	/// Values outside 0 to 3 match no case in SetImage, so the weapon and armor views are left
	/// unchanged.
	/// </summary>
	public void SetSelect(int value)
	{
		select = (SELECT)value;
	}

	public void SetWepon()
	{
		isWepon = true;
		isArmor = false;
		isAccess = false;
		cursor.SetActive(false);
		SetImage();
		SetPanel();
	}

	public void SetArmor()
	{
		isWepon = false;
		isArmor = true;
		isAccess = false;
		cursor.SetActive(false);
		SetImage();
		SetPanel();

	}

	public void SetAccess()
	{
		isWepon = false;
		isArmor = false;
		isAccess = true;
		cursor.SetActive(true);
		SetImage();
		SetPanel();
	}

	/// <summary>
	/// In each branch the sprite base is set before TargetInfo runs, so its offset is added to the
	/// right base.
	/// </summary>
	public void SetImage()
	{
		if (isWepon){
			switch(select){
			case SELECT.HERO:
				SetSprite (61);
				TargetInfo(DataManager.Instance.clientData.statuses.getHeroStatus().equip.wepon);
				break;
			case SELECT.SWORD:
				SetSprite (71);
				TargetInfo(DataManager.Instance.clientData.statuses.getSwordStatus().equip.wepon);
				break;
			case SELECT.SPEAR:
				SetSprite (81);
				TargetInfo(DataManager.Instance.clientData.statuses.getSpearStatus().equip.wepon);
				break;
			case SELECT.WITCH:
				SetSprite (91);
				TargetInfo(DataManager.Instance.clientData.statuses.getWitchStatus().equip.wepon);
				break;
			}
		}
		else if (isArmor){
			switch(select){
			case SELECT.HERO:
				SetSprite ((int)EqIndex.HERO_ARMOR);
				TargetInfo(DataManager.Instance.clientData.statuses.getHeroStatus().equip.armor);
				break;
			case SELECT.SWORD:
				SetSprite ((int)EqIndex.SWORD_ARMOR);
				TargetInfo(DataManager.Instance.clientData.statuses.getSwordStatus().equip.armor);
				break;
			case SELECT.SPEAR:
				SetSprite ((int)EqIndex.SPEAR_ARMOR);
				TargetInfo(DataManager.Instance.clientData.statuses.getSpearStatus().equip.armor);
				break;
			case SELECT.WITCH:
				SetSprite ((int)EqIndex.WITCH_ARMOR);
				TargetInfo(DataManager.Instance.clientData.statuses.getWitchStatus().equip.armor);
				break;
			}
		}else if(isAccess){
			cursor.SetActive(true);
			// SetAccessories runs before the member switch because accessories take their base
			// from isAccessAtk, not from the member.
			SetAccessories();
			switch(select){
			case SELECT.HERO:
				TargetInfo(AccessoriesIndex(DataManager.Instance.clientData.statuses.getHeroStatus().equip.access));
				break;
			case SELECT.SWORD:
				TargetInfo(AccessoriesIndex(DataManager.Instance.clientData.statuses.getSwordStatus().equip.access));
				break;
			case SELECT.SPEAR:
				TargetInfo(AccessoriesIndex(DataManager.Instance.clientData.statuses.getSpearStatus().equip.access));
				break;
			case SELECT.WITCH:
				TargetInfo(AccessoriesIndex(DataManager.Instance.clientData.statuses.getWitchStatus().equip.access));
				break;
			}
		}
	}

	/// <summary>
	/// Folds equipped accessory values of 10 and above onto 0 to 9. For example, 12 gives offset 2,
	/// which added to base 11 from SetAccessories looks up index 13.
	/// </summary>
	int AccessoriesIndex(int value)
	{
		if(value > 9) return value - 10;
		return value;
	}

	/// <summary>
	/// Only the sprites, IndexNum and the isAtkAccess flag on EquipChange are refreshed here; the
	/// detail texts keep their previous entry.
	/// </summary>
	public void IsAccessChange()
	{
		AudioManager.Instance.PlaySE(SEIndex.TAB);
		isAccessAtk = !isAccessAtk;
		SetAccessories();
	}

	private void SetAccessories()
	{
		if(isAccessAtk)
		{
			equipChangeWin.isAtkAccess = true;
			SetSprite(1);
		}
		else{
			equipChangeWin.isAtkAccess = false;
			SetSprite(11);
		}
	}
	
	/// <summary>
	/// Fills exactly ten images from the base upward, so image needs at least ten entries.
	/// </summary>
	private void SetSprite(int value)
	{
		IndexNum = value;
		for(int i=0;i<10;i++)
		{
			image[i].sprite = DataManager.Instance.clientData.equips.GetEquipChangeSprite(value + i);
		}
	}
	
	public void EnterSelectEquipSE(int value)
	{
		int index = IndexNum + value;
		if(!DataManager.Instance.clientData.equips.GetIsBuy(index))return;
		AudioManager.Instance.PlaySE(SEIndex.ENTER);
	}
	/// <summary>
	/// Entries not yet bought return before anything changes, leaving the previous details and
	/// target in place. Otherwise the offset goes to EquipChange, and level, name and rise are read
	/// through ref parameters into the detail texts.
	/// </summary>
	public void TargetInfo(int value)
	{
		int index = IndexNum + value;
		if(!DataManager.Instance.clientData.equips.GetIsBuy(index))return;
		equipChangeWin.SetTarget(value);
		
		string name = string.Empty;
		int Lv = 0;
		double rise = 0.0;

		numImage.sprite = DataManager.Instance.clientData.equips.GetEquipChangeSprite(index);
		DataManager.Instance.clientData.equips.GetEquipData(index,ref Lv,ref name,ref rise);
		numLevel.text = "Lv:" + Lv.ToString();
		numName.text = name;
		numRise.text = DataManager.Instance.clientData.doubleToDungeonString(rise) +"%アップ";
		
		// The label follows the slot, and for accessories it follows the current isAccessAtk
		// choice.
		if(isWepon)
		{
			ATKtoHp.text = "攻撃力";
		}else if (isArmor) {
			ATKtoHp.text = "体力";
		}else if (isAccess)
		{
			if (isAccessAtk)
			{
				ATKtoHp.text = "攻撃力";
			}else{
				ATKtoHp.text = "体力";
			}
		}
	}
	
	/// <summary>
	/// Hides the window before CharEquipChange runs, then clears the overlay panel.
	/// </summary>
	public void EquipChange(GameObject button)
	{
		if(!button.GetComponent<BaseButton>().Push) {
			return;
		}
		AudioManager.Instance.PlaySE(SEIndex.ENTER);
		gameObject.GetComponent<TownWindow>().HideWindow();
		equipChangeWin.CharEquipChange();
		ResetPanel();	
	}
	
	public void Return(GameObject button)
	{
		if(!button.GetComponent<BaseButton>().Push) {
			return;
		}
		AudioManager.Instance.PlaySE(SEIndex.CANCEL);
		gameObject.GetComponent<TownWindow>().HideWindow();
		ResetPanel();
	}
}
