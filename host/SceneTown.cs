// The Town scene's table: its scripts and the fewest scene values its scripts need.
// Stage select, shops, store, ads and NoahPass here; the party, profile, settings, help and tutorials in
// SceneTownParty.cs.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    static Obj[] TownScene()
    {
        ShopInfo[] Prices(params string[] prices) { return prices.Select(p => new ShopInfo { Price = p }).ToArray(); }
        // An equipment page's ten slots: objects "1".."10" (the code reads the slot number from the name), each with its sold-out mark.
        void Slots(GameObject page)
        {
            var images = new Image[10];
            var sold = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                var slot = new GameObject((i + 1).ToString(), typeof(Image));
                slot.transform.SetParent(page.transform, false);
                images[i] = slot.GetComponent<Image>();
                sold[i] = new GameObject("Sold");
                sold[i].transform.SetParent(slot.transform, false);
            }
            var script = page.GetComponents<MonoBehaviour>().First(c => FieldOf(c.GetType(), "BuyImage") != null);
            Set(script, "image", images);
            Set(script, "BuyImage", sold);
        }
        return new Obj[]
        {
            // The dials OneCol..SixCol are its own children. "Sortie" is the stage button that greys out.
            O("TownSystemManager", null, g =>
            {
                var town = g.GetComponent<TownSystemManager>();
                var sortie = GameObject.Find("Sortie").GetComponent<BaseButton>();
                Set(town, "SortieImage", Get(sortie, "tex"));
            }, typeof(TownSystemManager)),
            // A town button (open, confirm, cancel, close, start, shop, buy, return): ButtonDown, then its event.
            O("Button", null, typeof(BaseButton)),
            O("TownMenu", null, typeof(TownMenu)),
            O("Sortie", null, typeof(BaseButton)),
            // Its children: the pages and the picked offer's panel. Prices: the item shop's ten, the ruby shop's six (IAP packs, offerwall).
            O("TownShop", null, g =>
            {
                GameObject.Find("ShopSelectEquip").transform.SetParent(g.transform, false);
                foreach (string page in new[] { "shopWepon", "shopArmor", "shopAccess" }) Slots(g.transform.Find(page).gameObject);
                var item = g.GetComponentInChildren<ShopItem>();
                Set(item, "shopInfo", Prices("0", "3", "30", "1", "3", "5", "9", "5", "30", "100"));
                var ruby = g.GetComponentInChildren<ShopRuby>();
                Set(ruby, "rubyInfo", Prices("120", "240", "600", "960", "1400", "0"));
            }, typeof(TownShop)),
            O("ShopSelectEquip", null, typeof(ShopSelectEquip)),
            O("PlayButton", null, typeof(PlayButton)),
            O("MovieAdv", null, typeof(MovieAdv)),
            // The chest plays while time is stopped, so its animator runs on unscaled time.
            O("AdvManager", null, g =>
            {
                var chest = g.GetComponentInChildren<AdvReward>();
                Set(chest, "sprite", Blank<Sprite>(4));
                chest.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            }, typeof(AdvManager)),
        }.Concat(TownPartyScene()).ToArray();
    }
}
