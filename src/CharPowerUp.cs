/*
 * Runs the character power-up screen. Tapping one of four character icons selects that character
 * and swaps the background art. Each selection also recomputes the cost of levelling 1, 10 or 100
 * times and enables only the buttons the player's money covers. PowerUp levels the selected
 * character and recomputes its battle status. It then refreshes that character's status panel and
 * plays an effect on its icon. Next it re-reads the money, saves both the statuses and the user
 * info, and checks the buttons again. All of these steps depend on the shared selectChar field.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharPowerUp : MonoBehaviour
{
   // 選択キャラ用
   enum SELECT
   {
      HERO,
      SWORD,
      SPEAR,
      WITCH,
   }

   /// <summary>
   /// Starts as HERO, the enum's zero value, which matches Awake painting only the hero icon white;
   /// ButtonsCheck and PowerUp both branch on it.
   /// </summary>
   private SELECT selectChar;

   [SerializeField]
   private Text ManeyCount;
   [SerializeField]
   private Text ManeyCount2;

   [SerializeField]
   private Image HeroIcon;
   [SerializeField]
   private Image SwordIcon;
   [SerializeField]
   private Image SpearIcon;
   [SerializeField]
   private Image WitchIcon;

   [SerializeField]
   private Image CharBg;

   [SerializeField]
   private GameObject PowerUpEffect;

   /// <summary>
   /// Holds the most recently spawned effect; each PowerUp call overwrites it and schedules that
   /// instance's destruction.
   /// </summary>
   private GameObject effect;

   [SerializeField]
   private Text PowerUpCost1;
   [SerializeField]
   private Text PowerUpCost10;
   [SerializeField]
   private Text PowerUpCost100;

   [SerializeField]
   private Image UnitUpButton1;
   [SerializeField]
   private Image UnitUpButton10;
   [SerializeField]
   private Image UnitUpButton100;

   [SerializeField]
   private ShowStatus h_s_status;
   [SerializeField]
   private ShowStatus sw_s_status;
   [SerializeField]
   private ShowStatus sp_s_status;
   [SerializeField]
   private ShowStatus w_s_status;

   [SerializeField]
   // 残り金のアイコン位置 
   private Image maneyIcon;

   /// <summary>
   /// Puts the icons in the state that matches the default HERO selection before any tap arrives.
   /// </summary>
   void Awake()
   {
      HeroIcon.color = Color.white;
      SwordIcon.color = Color.gray;
      SpearIcon.color = Color.gray;
      WitchIcon.color = Color.gray;
   }

   void Start()
   {
      ButtonsCheck();
      Init();
   }

   public void Init()
   {
      // Refreshes all four status panels, not just the selected one.
      h_s_status.SetStatus();
      sw_s_status.SetStatus();
      sp_s_status.SetStatus();
      w_s_status.SetStatus();

      // ManeyCount must be written before ManeyTextSet runs, because the icon position is derived
      // from this text's length.
      ManeyCount.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Singleton<DataManager>.Instance.clientData.userInfo.Maney);

      ManeyTextSet();

      ButtonsCheck();
   }

   /// <summary>
   /// ボタンの色変える
   /// </summary>
   private void ButtonsCheck()
   {
      // Costs start at zero, so if selectChar matched no case, every comparison below would pass
      // whenever the money is zero or more.
      double cost1 = 0, cost10 = 0, cost100 = 0;

      switch (selectChar)
      {
         case SELECT.HERO:
            cost1 = Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().LevelUpCost(1);
            cost10 = Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().LevelUpCost(10);
            cost100 = Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().LevelUpCost(100);
            break;
         case SELECT.SWORD:
            cost1 = Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().LevelUpCost(1);
            cost10 = Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().LevelUpCost(10);
            cost100 = Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().LevelUpCost(100);
            break;
         case SELECT.SPEAR:
            cost1 = Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().LevelUpCost(1);
            cost10 = Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().LevelUpCost(10);
            cost100 = Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().LevelUpCost(100);
            break;
         case SELECT.WITCH:
            cost1 = Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().LevelUpCost(1);
            cost10 = Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().LevelUpCost(10);
            cost100 = Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().LevelUpCost(100);
            break;
      }

      PowerUpCost1.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(cost1);
      PowerUpCost10.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(cost10);
      PowerUpCost100.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(cost100);

      // Each button is enabled only when the money covers its own cost. For example, with money
      // 500 and costs 100, 1200 and 15000, only the x1 button turns white and clickable. Turning
      // raycastTarget off stops a grayed button's Image from receiving taps.
      double maney = Singleton<DataManager>.Instance.clientData.userInfo.Maney;

      if (maney >= cost1)
      {
         UnitUpButton1.raycastTarget = true;
         UnitUpButton1.color = Color.white;
      }
      else
      {
         UnitUpButton1.raycastTarget = false;
         UnitUpButton1.color = Color.gray;
      }

      if (maney >= cost10)
      {
         UnitUpButton10.raycastTarget = true;
         UnitUpButton10.color = Color.white;
      }
      else
      {
         UnitUpButton10.raycastTarget = false;
         UnitUpButton10.color = Color.gray;
      }

      if (maney >= cost100)
      {
         UnitUpButton100.raycastTarget = true;
         UnitUpButton100.color = Color.white;
      }
      else
      {
         UnitUpButton100.raycastTarget = false;
         UnitUpButton100.color = Color.gray;
      }

   }

   /// <summary>
   /// Called with the tapped icon: grays all four, whitens the tapped one, then picks the character
   /// by its tag and loads its background sprite from Resources. With an unknown tag the icon still
   /// turns white but the selection and background stay as they were. ButtonsCheck then reprices
   /// the buttons for the new selection.
   /// </summary>
   public void ActiveIcons(GameObject obj)
   {
      Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);

      HeroIcon.color = Color.gray;
      SwordIcon.color = Color.gray;
      SpearIcon.color = Color.gray;
      WitchIcon.color = Color.gray;

      obj.GetComponent<Image>().color = Color.white;
      if (obj.tag == "hero")
      {
         selectChar = SELECT.HERO;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_01");
      }
      else if (obj.tag == "sword")
      {
         selectChar = SELECT.SWORD;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_02");
      }
      else if (obj.tag == "spear")
      {
         selectChar = SELECT.SPEAR;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_03");
      }
      else if (obj.tag == "witch")
      {
         selectChar = SELECT.WITCH;
         CharBg.sprite = Resources.Load<Sprite>("Town/unit_04");
      }
      ButtonsCheck();
   }

   /// <summary>
   /// パワーアップ処理
   /// </summary>
   /// <param name="levelupcount">アップする回数</param>
   public void PowerUp(int levelupcount)
   {
      // The effect is spawned before the switch so it can be attached to whichever icon the switch
      // picks.
      Singleton<AudioManager>.Instance.PlaySE(SEIndex.POWERUP);

      // Fallback parent, used only if selectChar matches no case.
      Transform target = this.transform;

      effect = Instantiate(PowerUpEffect);

      switch (selectChar)
      {
         case SELECT.HERO:
            target = HeroIcon.rectTransform;
            // Levels the hero by the requested count using the master-data base HP and power.
            // SetBattleStatus then recomputes battle stats with the same weapon base 61 and armor
            // index that EquipChange uses for this character. Finally only the hero's panel is
            // refreshed.
            Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().LevalUp(levelupcount
               , Singleton<DataManager>.Instance.masterData.initCharData.Hero.originHp
               , Singleton<DataManager>.Instance.masterData.initCharData.Hero.originPower);
            Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().SetBattleStatus(61, (int)EqIndex.HERO_ARMOR);
            h_s_status.SetStatus();
            break;

         case SELECT.SWORD:
            target = SwordIcon.rectTransform;
            Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().LevalUp(levelupcount
               , Singleton<DataManager>.Instance.masterData.initCharData.Sword.originHp
               , Singleton<DataManager>.Instance.masterData.initCharData.Sword.originPower);
            Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().SetBattleStatus(71, (int)EqIndex.SWORD_ARMOR);
            sw_s_status.SetStatus();
            break;

         case SELECT.SPEAR:
            target = SpearIcon.rectTransform;
            Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().LevalUp(levelupcount
               , Singleton<DataManager>.Instance.masterData.initCharData.Spear.originHp
               , Singleton<DataManager>.Instance.masterData.initCharData.Spear.originPower);
            Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().SetBattleStatus(81, (int)EqIndex.SPEAR_ARMOR);
            sp_s_status.SetStatus();
            break;

         case SELECT.WITCH:
            target = WitchIcon.rectTransform;
            Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().LevalUp(levelupcount
               , Singleton<DataManager>.Instance.masterData.initCharData.Witch.originHp
               , Singleton<DataManager>.Instance.masterData.initCharData.Witch.originPower);
            Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().SetBattleStatus(91, (int)EqIndex.WITCH_ARMOR);
            w_s_status.SetStatus();
            break;
      }

      // Assigning the parent this way keeps the world position, so scale and local position are
      // reset afterwards to center the effect on the icon at unit size.
      effect.transform.parent = target;
      effect.transform.localScale = new Vector3(1, 1, 1);
      effect.transform.localPosition = new Vector3(0, 0, 0);

      // Money is re-read after levelling and copied into both money texts so the two displays
      // match.
      ManeyCount.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Singleton<DataManager>.Instance.clientData.userInfo.Maney);

      ManeyCount2.text = ManeyCount.text;

      // Must follow the text update because the icon offset depends on the new text length.
      ManeyTextSet();

      // Statuses and user info are saved as two separate records.
      Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.statuses);
      Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.userInfo);

      // Rechecks affordability against the new level's costs and the new money total.
      ButtonsCheck();

      // The effect is removed 0.4 seconds after it appears.
      Destroy(effect, 0.4f);
   }

   /// <summary>
   /// 残り金のアイコン座標を変える
   /// </summary>
   private void ManeyTextSet()
   {
      // 長さ
      int leng = ManeyCount.text.Length;
      // Only x changes; y and z keep the icon's current values.
      Vector3 pos = maneyIcon.transform.localPosition;
      // x is reset to 243 on every call, so repeated calls don't accumulate. The icon ends at 243
      // − 21.5 × text length. For example, a 6-character text puts it at 243 − 129 = 114, and an
      // empty text leaves it at 243.
      pos.x = 243;

      // 長さ分だけアイコンを移動
      for (int i = 0; i < leng; i++)
      {
         pos.x -= 21.5f;
         maneyIcon.transform.localPosition = pos;
      }
   }
}
