/*
 * Runs the equipment change screen for four characters. For the selected character it keeps three
 * equipment numbers: weapon is the character base (61, 71, 81 or 91) plus the saved index, armor
 * is the EqIndex armor value plus the index, and accessory is 1 plus the index. These numbers look
 * up the sprite, level, name and value shown in the detail panel. Pushing a slot button marks that
 * slot as active, moves the cursor with SetTarget and opens the selection window. CharEquipChange
 * then stores nowTarget into the character's saved equipment, recomputes battle status, redraws
 * the details and saves. A Push call must therefore come before CharEquipChange.
 */
using UnityEngine;
using UnityEngine.UI;

// 名前アイコン選択用
[System.Serializable]
public class EquipChangeIcons
{
   /// <summary>
   /// Groups the four character name icons so they can be assigned together in the inspector.
   /// </summary>
   public Image HeroIcon;
   public Image SwordIcon;
   public Image SpearIcon;
   public Image WitchIcon;
}

public class EquipChange : MonoBehaviour
{
   // 選択キャラ用
   enum SELECT
   {
      HERO,
      SWORD,
      SPEAR,
      WITCH,
   }

   [SerializeField]
   private TownSelectEquip selectEquip;

   /// <summary>
   /// 装備を変える時の所持してる装備の画像
   /// </summary>
   [SerializeField]
   private Image WeponImage;
   [SerializeField]
   private Image ArmorImage;
   [SerializeField]
   private Image AccessImage;

   // 武器
   [SerializeField]
   private int numWepon;
   // 防具
   [SerializeField]
   private int numArmor;
   // アクセ
   [SerializeField]
   private int numAccess;

   // 装備の詳細表示用
   [SerializeField]
   private Text WeponLevel;
   [SerializeField]
   private Text WeponName;
   [SerializeField]
   private Text WeponValue;

   [SerializeField]
   private Text ArmorLevel;
   [SerializeField]
   private Text ArmorName;
   [SerializeField]
   private Text ArmorValue;

   [SerializeField]
   private Text AccessLevel;
   [SerializeField]
   private Text AccessName;
   [SerializeField]
   private Text AccessValue;

   // アクセサリが攻撃アップか体力アップか
   public bool isAtkAccess;

   // 選択キャラ用
   private SELECT selectChar;

   /// <summary>
   /// Its icons are grayed or whitened to show which character is selected.
   /// </summary>
   [SerializeField]
   // 名前アイコン選択用
   private EquipChangeIcons icon;

   // キャラのテクスチャ変更に使用
   [SerializeField]
   private Image CharBg;

   /// <summary>
   /// 選択中の装備の位置用
   /// </summary>
   [SerializeField]
   private int nowTarget;

   /// <summary>
   /// 装備を選択中の表示位置
   /// </summary>
   [SerializeField]
   private GameObject TargetIcon;

   [SerializeField]
   private ShowStatus h_s_status;
   [SerializeField]
   private ShowStatus sw_s_status;
   [SerializeField]
   private ShowStatus sp_s_status;
   [SerializeField]
   private ShowStatus w_s_status;

   /// <summary>
   /// At most one of these flags is true at a time; IsWeponOn, IsArmorOn and IsAccessOn each set
   /// one and clear the other two. While all three are false, CharEquipChange changes no equipment
   /// but still recomputes stats and saves.
   /// </summary>
   private bool isWepon;
   private bool isArmor;
   private bool isAccess;

   /// <summary>
   /// Returns the accessory number, which is 1 plus the saved accessory index.
   /// </summary>
   public int GetAccess()
   {
      return numAccess;
   }

   /// <summary>
   /// Repeats the hero branch of ActiveIcons without the sound. The hero icon's color is left as
   /// set in the scene.
   /// </summary>
   public void Start()
   {
      // 最初にヒーローをタッチされてる状態にする
      selectChar = SELECT.HERO;
      icon.SwordIcon.color = Color.gray;
      icon.SpearIcon.color = Color.gray;
      icon.WitchIcon.color = Color.gray;
      // キャラによって装備するアイコンの番号を変える
      numWepon = 61 + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.wepon;
      numArmor = (int)EqIndex.HERO_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.armor;
      // Accessories use the same base of 1 for every character.
      numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.access;
      SetEquipInfo();
      h_s_status.SetStatus();
      sw_s_status.SetStatus();
      sp_s_status.SetStatus();
      w_s_status.SetStatus();
   }

   /// <summary>
   /// Grays all four icons, plays the confirm sound and whitens the tapped one. It then loads the
   /// tapped character's background and rebuilds the three equipment numbers from that character's
   /// saved choices. With an unrecognized tag, the numbers keep the previous character's values and
   /// SetEquipInfo shows those again.
   /// </summary>
   public void ActiveIcons(GameObject obj)
   {
      icon.HeroIcon.color = Color.gray;
      icon.SwordIcon.color = Color.gray;
      icon.SpearIcon.color = Color.gray;
      icon.WitchIcon.color = Color.gray;

      Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
      // 選択したキャラを白くする
      obj.GetComponent<Image>().color = Color.white;

      if (obj.tag == "hero")
      {
         selectChar = SELECT.HERO;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_01");
         // キャラによって装備するアイコンの番号を変える
         numWepon = 61 + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.wepon;
         numArmor = (int)EqIndex.HERO_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.armor;
         numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.access;
      }
      else if (obj.tag == "sword")
      {
         selectChar = SELECT.SWORD;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_02");
         // キャラによって装備するアイコンの番号を変える
         numWepon = 71 + Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.wepon;
         numArmor = (int)EqIndex.SWORD_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.armor;
         numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.access;
      }
      else if (obj.tag == "spear")
      {
         selectChar = SELECT.SPEAR;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_03");
         // キャラによって装備するアイコンの番号を変える
         numWepon = 81 + Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.wepon;
         numArmor = (int)EqIndex.SPEAR_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.armor;
         numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.access;
      }
      else if (obj.tag == "witch")
      {
         selectChar = SELECT.WITCH;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_04");
         // キャラによって装備するアイコンの番号を変える
         numWepon = 91 + Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.wepon;
         numArmor = (int)EqIndex.WITCH_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.armor;
         numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.access;
      }
      SetEquipInfo();
   }

   private void IsWeponOn()
   {
      isWepon = true;
      isArmor = false;
      isAccess = false;
      // The place in the row of ten gives the slot; for example, (63 - 1) % 10 = 2, so the cursor
      // goes to slot 2, and a number ending in 0 goes to the last slot, 9.
      SetTarget((numWepon - 1) % 10);
   }

   private void IsArmorOn()
   {
      isWepon = false;
      isArmor = true;
      isAccess = false;
      // Armor uses the same last-digit slot rule as weapons.
      SetTarget((numArmor - 1) % 10);
   }

   private void IsAccessOn()
   {
      isWepon = false;
      isArmor = false;
      isAccess = true;
      // With accessory numbers 1 to 10 mapping to slots 0 to 9, number 14 gives (14 − 1) % 10 = 3,
      // so the cursor goes to slot 3.
      SetTarget((numAccess - 1) % 10);
   }

   // 装備アイコンが押されたときに変更する
   public void CharEquipChange()
   {
      // The flag set by the last Push call decides which slot receives nowTarget.
      if (isWepon)
      {
         SetEquipWepon();
      }
      else if (isArmor)
      {
         SetEquipArmor();
      }
      else if (isAccess)
      {
         SetEquipAccess();
      }

      // Stats are recomputed with each character's own weapon base and armor index, and only that
      // character's status panel is redrawn.
      switch (selectChar)
      {
         case SELECT.HERO:
            Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().SetBattleStatus(61, (int)EqIndex.HERO_ARMOR);
            h_s_status.SetStatus();
            break;

         case SELECT.SWORD:
            Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().SetBattleStatus(71, (int)EqIndex.SWORD_ARMOR);
            sw_s_status.SetStatus();
            break;

         case SELECT.SPEAR:
            Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().SetBattleStatus(81, (int)EqIndex.SPEAR_ARMOR);
            sp_s_status.SetStatus();
            break;

         case SELECT.WITCH:
            Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().SetBattleStatus(91, (int)EqIndex.WITCH_ARMOR);
            w_s_status.SetStatus();
            break;
      }

      SetEquipInfo();
      // Only the statuses record is saved here, since equipment changes affect nothing else.
      Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.statuses);
   }

   /// <summary>
   /// ステータスを設定する
   /// </summary>
   public void SetStatus()
   {
      h_s_status.SetStatus();
      sw_s_status.SetStatus();
      sp_s_status.SetStatus();
      w_s_status.SetStatus();
   }

   /// <summary>
   /// 装備画面か勇者が選択されたときにステータス表示を行う
   /// </summary>
   public void SetEquipInfo()
   {
      // These three locals are reused by ref for all three GetEquipData calls, each call
      // overwriting them.
      int lv = 0;
      string Name = string.Empty;
      double Value = 0;

      // 選択した装備のレベル
      WeponImage.sprite = Singleton<DataManager>.Instance.clientData.equips.GetEquipChangeSprite(numWepon);
      Singleton<DataManager>.Instance.clientData.equips.GetEquipData(numWepon, ref lv, ref Name, ref Value);
      WeponLevel.text = "Lv:" + lv.ToString();
      WeponName.text = Name;
      // Weapon values are always shown as an attack percentage increase.
      WeponValue.text = "攻撃力\n" + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Value) + "%アップ";

      ArmorImage.sprite = Singleton<DataManager>.Instance.clientData.equips.GetEquipChangeSprite(numArmor);
      Singleton<DataManager>.Instance.clientData.equips.GetEquipData(numArmor, ref lv, ref Name, ref Value);
      ArmorLevel.text = "Lv:" + lv.ToString();
      ArmorName.text = Name;
      // Armor values are always shown as an HP percentage increase.
      ArmorValue.text = "体力\n" + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Value) + "%アップ";

      // 選択した装備は攻撃力か体力か調べて設定する
      AccessImage.sprite = Singleton<DataManager>.Instance.clientData.equips.GetEquipChangeSprite(numAccess);
      Singleton<DataManager>.Instance.clientData.equips.GetEquipData(numAccess, ref lv, ref Name, ref Value);
      AccessLevel.text = "Lv:" + lv.ToString();
      AccessName.text = Name;
      // Accessory numbers below 11 are shown as attack boosts, and 11 and above as HP boosts.
      if (numAccess < 11)
      {
         AccessValue.text = "攻撃力\n" + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Value) + "%アップ";
      }
      else
      {
         AccessValue.text = "体力\n" + Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Value) + "%アップ";
      }
   }

   private void SetEquipWepon()
   {
      switch (selectChar)
      {
         case SELECT.HERO:
            // Weapons store the cursor slot directly as the index. For example, Sword at slot 4
            // becomes weapon number 71 + 4 = 75.
            Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.wepon = nowTarget;
            numWepon = 61 + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.wepon;
            break;

         case SELECT.SWORD:
            Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.wepon = nowTarget;
            numWepon = 71 + Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.wepon;
            break;

         case SELECT.SPEAR:
            Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.wepon = nowTarget;
            numWepon = 81 + Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.wepon;
            break;

         case SELECT.WITCH:
            Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.wepon = nowTarget;
            numWepon = 91 + Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.wepon;
            break;
      }
   }

   private void SetEquipArmor()
   {
      switch (selectChar)
      {
         case SELECT.HERO:
            Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.armor = nowTarget;
            // Armor stores the cursor slot directly, just as weapons do.
            numArmor = (int)EqIndex.HERO_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.armor;
            break;

         case SELECT.SWORD:
            Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.armor = nowTarget;
            numArmor = (int)EqIndex.SWORD_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.armor;
            break;

         case SELECT.SPEAR:
            Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.armor = nowTarget;
            numArmor = (int)EqIndex.SPEAR_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.armor;
            break;

         case SELECT.WITCH:
            Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.armor = nowTarget;
            numArmor = (int)EqIndex.WITCH_ARMOR + Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.armor;
            break;
      }
   }

   private void SetEquipAccess()
   {
      // 現在の装備スプライトの位置より、選択したインデックスの装備スプライトは何個離れているか
      int target = selectEquip.GetIndexNum() + nowTarget - 1;

      switch (selectChar)
      {
         case SELECT.HERO:
            Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.access = target;
            numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().equip.access;
            break;

         case SELECT.SWORD:
            Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.access = target;
            numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().equip.access;
            break;

         case SELECT.SPEAR:
            Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.access = target;
            numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().equip.access;
            break;

         case SELECT.WITCH:
            Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.access = target;
            numAccess = 1 + Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().equip.access;
            break;
      }
   }

   /// <summary>
   /// 選択した装備の場所を示す
   /// </summary>
   /// <param name="value">位置の数字(0〜9)</param>
   public void SetTarget(int value)
   {
      // A value of 10 wraps to slot 0. Callers here pass (number − 1) % 10, which is 0 to 9 for
      // any positive number.
      if (value == 10)
      {
         value = 0;
      }
      nowTarget = value;
      Vector3 pos;
      // z stays 0, and the position is rebuilt from scratch on every call.
      pos = new Vector3();

      // 上の装備なら
      if (value < 5)
      {
         pos.y = -155f;
      }
      else
      {
         pos.y = -270f;
      }

      // 左から
      if (value == 0 || value == 5)
      {
         pos.x = -230f;
      }
      else if (value == 1 || value == 6)
      {

         pos.x = -115f;
      }
      else if (value == 2 || value == 7)
      {

         pos.x = 0f;
      }
      else if (value == 3 || value == 8)
      {

         pos.x = 115f;
      }
      else if (value == 4 || value == 9)
      {

         pos.x = 230f;
      }

      TargetIcon.transform.localPosition = pos;
   }

   public void PushWepon(GameObject button)
   {
      // Acts only when the button reports Push. The slot flag and cursor are set before the window
      // opens and fills its weapon list.
      if (button.GetComponent<BaseButton>().Push)
      {
         IsWeponOn();

         selectEquip.GetComponent<TownWindow>().ShowWindow();
         selectEquip.SetWepon();
      }
   }

   public void PushArmor(GameObject button)
   {
      if (button.GetComponent<BaseButton>().Push)
      {
         IsArmorOn();

         selectEquip.GetComponent<TownWindow>().ShowWindow();
         selectEquip.SetArmor();
      }
   }

   public void PushAccess(GameObject button)
   {
      if (button.GetComponent<BaseButton>().Push)
      {
         IsAccessOn();

         selectEquip.GetComponent<TownWindow>().ShowWindow();
         // スプライトの二種類が混じるのを回避する
         if (numAccess < 11)
         {
            selectEquip.isAccessAtk = true;
         }
         else
         {
            selectEquip.isAccessAtk = false;
         }
         selectEquip.SetAccess();
      }
   }
}
