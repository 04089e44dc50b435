// The Town scene's table, second part: the party, profile, settings, help, mail, share, tutorials and debug panel.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    static Obj[] TownPartyScene()
    {
        string[] chars = { "hero", "sword", "spear", "witch" };
        // The four status panels of a window, each showing its own character.
        void Panels(GameObject g)
        {
            foreach (var s in g.GetComponentsInChildren<ShowStatus>(true))
                Set(s, "select", Array.IndexOf(new[] { "h_s_status", "sw_s_status", "sp_s_status", "w_s_status" }, s.name));
        }
        // Character icons tagged hero/sword/spear/witch.
        void Tags(GameObject g)
        {
            foreach (string c in chars) g.transform.Find(char.ToUpper(c[0]) + c.Substring(1) + "Icon").gameObject.tag = c;
            Panels(g);
        }
        // n children named field0.. with a T each, set as the array field.
        void Kids<T>(MonoBehaviour script, string field, int n) where T : Component
        {
            GameObject g = script.gameObject;
            Set(script, field, Enumerable.Range(0, n).Select(i =>
            {
                var kid = new GameObject(field + i, typeof(T));
                kid.transform.SetParent(g.transform, false);
                return kid.GetComponent<T>();
            }).ToArray());
        }
        return new Obj[]
        {
            O("PartyWindowManager", null, Panels, typeof(PartyWindowManager)),
            O("CharPowerUp", null, Tags, typeof(CharPowerUp)),
            O("EquipLevelUp", null, g =>
            {
                string[] names = { "heroIcon", "Hero", "swordIcon", "Sword", "spearIcon", "Spear", "witchIcon", "Witch", "weponIcon", "Wepon", "armorIcon", "Armor", "accessoriesIcon", "Access" };
                for (int i = 0; i < names.Length; i += 2) g.transform.Find(names[i]).name = names[i + 1];
            }, typeof(EquipLevelUp)),
            O("SelectEquip", null, g => { Under(g, "EquipLevelUp"); Kids<Image>(g.GetComponent<SelectEquip>(), "image", 10); Kids<Text>(g.GetComponent<SelectEquip>(), "numLevel", 10); }, typeof(SelectEquip)),
            O("EquipChange", null, Tags, typeof(EquipChange)),
            O("TownSelectEquip", null, g => { Under(g, "EquipChange"); Kids<Image>(g.GetComponent<TownSelectEquip>(), "image", 10); }, typeof(TownSelectEquip)),
            O("ShowMyData", null, typeof(ShowMyData)),
            O("HelpMenu", null, typeof(HelpMenu)),
            O("SuportMail", null, typeof(SuportMail)),
            O("SocialShare", null, typeof(SocialShare)),
            O("TapEffectParent", "TapEffectParent", typeof(TapEeffectParent)),
            O("Tutorial", "Tutorial", typeof(Tutorial)),
            // The town's tutorial panels share one parent, which they switch on and off.
            O("TutorialCanvas", null),
            // The warp icon is the town's "Button"; the last step waits for the stage button "Sortie".
            O("TownTutorial", null, g =>
            {
                Under(g, "TutorialCanvas");
                Kids<CanvasGroup>(g.GetComponent<TownTutorial>(), "TapCollide", 3);
                Set(g.GetComponent<TownTutorial>(), "TownSortieButton", GameObject.Find("Sortie").GetComponent<BaseButton>());
            }, typeof(TownTutorial)),
            O("PartyTutorial", null, g => { Under(g, "TutorialCanvas"); Set(g.GetComponent<PartyTutorial>(), "tIcons", Enumerable.Repeat(GameObject.Find("Button").GetComponent<BaseButton>(), 13).ToArray()); }, typeof(PartyTutorial)),
            O("DungeonDebug", null, typeof(DungeonDebug)),
        };
    }
}
