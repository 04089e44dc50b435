/*
 * One equipment slot on screen, with a level and a value that grows by a factor each level. It
 * also has an owned flag that swaps between two sprites and shows or hides a panel. mainTex is
 * fetched in Start, so NotBuy, Buy and GetImage need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Equip : MonoBehaviour
{
   // 元テクスチャ
   private Image mainTex;
   [SerializeField]
   private Sprite off;
   [SerializeField]
   private Sprite on;

   // 装備のレベル表示文字
   [SerializeField]
   private Text numLevel;

   [SerializeField]
   private GameObject panel;

   /// <summary>
   /// 装備してるかどうか
   /// </summary>
   [SerializeField]
   private bool isGet;

   // レベル
   [SerializeField]
   private int Level;

   // 装備の最高値
   [SerializeField]
   private double riseUp = 10;
   // Get Set 用
   private double rise = 1.1f;

   void Awake()
   {
      numLevel.text = Level.ToString();
      panel.SetActive(false);
   }

   void Start()
   {
      mainTex = GetComponent<Image>();
   }

   public void SetEquip(string namevalue, double initAtkvalue, double risevalue)
   {
      // Writes the inherited object name, which GetName returns.
      name = namevalue;
      riseUp = initAtkvalue;
      rise = risevalue;
   }

   // レベルアップ
   public void LevelUp()
   {
      // Growth compounds: with riseUp 10 and rise 1.1, one level gives 11 and two give 12.1.
      riseUp *= rise;
      Level++;
      numLevel.text = Level.ToString();
   }

   public void NotBuy()
   {
      isGet = false;
      mainTex.sprite = off;
      panel.SetActive(false);
   }

   public void Buy()
   {
      isGet = true;
      mainTex.sprite = on;
      panel.SetActive(true);
   }

   public bool GetActive()
   {
      return isGet;
   }

   public string GetLevel()
   {
      return Level.ToString();
   }

   public string GetName()
   {
      return this.name;
   }

   public double GetRiseUp()
   {
      return riseUp;
   }

   public string GetStringRiseUp()
   {
      // The "#" format rounds to a whole number and yields an empty string when the value is zero.
      return riseUp.ToString("#");
   }

   public Sprite GetImage()
   {
      return mainTex.sprite;
   }
}
