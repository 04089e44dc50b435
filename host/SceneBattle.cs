// The Battle scene's table: its scripts and the fewest scene values its scripts need.
// Party: Party/Hero/Char_hero ... (hero, sword, spear, witch), buttons HeroHeal, HeroSkill1..3 ...; cut-ins under
// CutInCanvas/CutIns; monsters are children of WaveManager. Heroes ("player") and monsters ("enemy") meet by triggers.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class GameHost
{
    /// <summary>
    /// The table lists ground, backgrounds, BattleManager and WaveManager first, then for each of
    /// the four characters its object, heal and three skill buttons and cut-in, then the menus,
    /// continue windows, window buttons and enemy damage texts. Every Values lookup by name works
    /// regardless of order, because all objects exist before any Values runs.
    /// </summary>
    static Obj[] BattleScene()
    {
        // The three arrays are parallel by index: "witch" is a Witch standing at x = -2.4, the
        // farthest back.
        string[] chars = { "hero", "sword", "spear", "witch" };
        Type[] types = { typeof(Hero), typeof(Swordman), typeof(Spearman), typeof(Witch) };
        float[] xs = { -1.8f, -1.2f, -0.6f, -2.4f };
        // Sets a field; the blank children the generic rule made for it go.
        void Replace(Component o, string name, object v)
        {
            // A field may hold one object or an array. Each old value whose object is a direct
            // child of the script's object was generated, so it is destroyed before the new value
            // is set.
            foreach (var old in Get(o, name) is Array a ? a.Cast<Object>() : new[] { (Object)Get(o, name) })
            {
                var go = old as GameObject ?? ((Component)old).gameObject;
                if (go.transform.parent == o.transform) Object.DestroyImmediate(go);
            }
            Set(o, name, v);
        }
        // The first object with the name is returned, and First throws when there is none.
        GameObject Named(string name) { return Engine.AllObjects.First(g => g.name == name); }
        GameObject Child(GameObject g, string name, params Type[] with)
        {
            var c = new GameObject(name, with);
            c.transform.SetParent(g.transform, false);
            return c;
        }
        // Prefabs are assets, not children: the code counts and toggles these objects' children.
        void Unchild(GameObject g) { g.transform.Find("prefabs")?.SetParent(null, false); }
        // Sized trigger boxes are what make heroes, monsters, spells and the fairy meet.
        void Trigger(GameObject g, float w, float h) { var box = g.AddComponent<BoxCollider2D>(); box.size = new Vector2(w, h); box.isTrigger = true; }

        // The ground's box spans y from -2 to -1 and is 40 wide.
        var table = new[]
        {
            // The field's ground, where dropped coins and the chest land: a box below the party whose top is at y = -1.
            O("Ground", null, g => { g.transform.position = new Vector3(0f, -1.5f, 0f); g.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f); }),
            O("BackGroundFront", null, typeof(BackGround)),
            O("BackGroundBack", null, g => { var b = g.GetComponent<BackGround>(); Set(b, "type", 1); }, typeof(BackGround)),
            O("BattleManager", null, g =>
            {
                // The Resources prefabs the battle loads: stage comics, coins and the party's damage texts.
                for (int i = 1; i <= 11; i++) Prefabs["Prefabs/_Temporary/Comic/" + i] = O(i.ToString(), null, typeof(CanvasGroup), typeof(Animator));
                // Each prefab is registered in the Values, before its first load, and becomes a
                // template on first request.
                Prefabs["Prefabs/_Temporary/Battle/dropmaney"] = O("dropmaney", null, typeof(dropManey));
                foreach (string text in new[] { "CharDamage1", "CharRecovar1" })
                    Prefabs["Prefabs/_Temporary/Battle/" + text] = O(text, null, typeof(Text), typeof(Animator), typeof(DamageText));
                // The five enemy slots start empty, replacing the generated children.
                var m = g.GetComponent<BattleManager>();
                Replace(m, "Enemy", new TempMonster[5]);
                Set(m, "bgBack", Named("BackGroundBack").GetComponent<BackGround>());
                Replace(m, "Charctor", chars.Select(c => Named("Char_" + c)).ToArray());
                // The treasure fairy enters from the right above the party; a tap on it ("Fairy") drops the chest.
                m.boxCarry.tag = "Fairy";
                // The fairy starts at (3.5, 4), right of and above the party at y = 2.
                m.boxCarry.transform.localPosition = new Vector3(3.5f, 4f, 0f);
                Trigger(m.boxCarry.gameObject, 1f, 1f);
            }, typeof(BattleManager)),
            O("WaveManager", null, g =>
            {
                // Monsters are its children, so they start at x = 2.5, level with the party.
                g.transform.position = new Vector3(2.5f, 2f, 0f);
                Unchild(g);
                foreach (string f in new[] { "tempMonster", "tempBoss" })
                {
                    var t = (TempMonster)Get(g.GetComponent<WaveManager>(), f);
                    t.tag = "enemy";
                    Set(t, "movespeed", 1f);
                    // A kinematic body is not pushed by physics, while its trigger box still
                    // reports contacts.
                    t.GetComponent<Rigidbody2D>().isKinematic = true; // the code moves monsters itself
                    if (f == "tempBoss") Trigger(t.gameObject, 2f, 3f); else Trigger(t.gameObject, 1f, 1f);
                }
            }, typeof(WaveManager)),
        }.ToList();

        // Each pass adds one character's object, its heal button, its three skill buttons and its
        // cut-in.
        for (int i = 0; i < 4; i++)
        {
            // For "sword", C is "Sword", giving SwordHeal, SwordSkill1..3, SwordHpGauge and so on.
            string c = chars[i], C = char.ToUpper(c[0]) + c.Substring(1);
            float x = xs[i];
            table.Add(O("Char_" + c, "player", g =>
            {
                Under(g, "Party", C);
                g.transform.position = new Vector3(x, 2f, 0f);
                Trigger(g, 1f, 1f);
                Unchild(g);
                var ch = g.GetComponent<BaseCharactor>();
                ch.movespeed = 1.5f;
                // The cut-in is added later in this same pass, but Values only run once every
                // object exists, so Named finds it.
                Set(ch, "skillCut", Named("CutIn_" + c).GetComponent<SkillCutIn>());
                var ui = Get(ch, "ui");
                // The four buttons are ordered heal, skill 1, skill 2, skill 3.
                Set(ui, "button", new[] { "Heal", "Skill1", "Skill2", "Skill3" }.Select(b => Named(C + b).GetComponent<Button>()).ToArray());
                // The gauges are ordered HP then MP, and the texts name, level, HP, all made as
                // children of the character.
                Set(ui, "Gauge", new[] { Child(g, C + "HpGauge", typeof(Slider)).GetComponent<Slider>(), Child(g, C + "MpGauge", typeof(Slider)).GetComponent<Slider>() });
                Set(ui, "text", new[] { "Name", "Lv", "Hp" }.Select(t => Child(g, C + t, typeof(Text)).GetComponent<Text>()).ToArray());
                Set(ui, "animationText", new[] { Child(g, C + "DamageText", typeof(Text), typeof(Animator)), Child(g, C + "HealText", typeof(Text), typeof(Animator)) });
                if (ch is Witch w)
                {
                    ((MonoBehaviour)Get(w, "skill1")).name = "firebomb";
                    Trigger(((MonoBehaviour)Get(w, "skill1")).gameObject, 1f, 1f);
                    ((MonoBehaviour)Get(w, "skill2")).name = "Thunder";
                    // The witch's generated bullet is renamed, tagged and given a trigger and a
                    // Magic with speed 5 and life 2.
                    var bullet = (GameObject)Get(w, "bullet");
                    bullet.name = "magic";
                    bullet.tag = "magic";
                    bullet.transform.localPosition = new Vector3(-2.1f, 2.3f, 0f);
                    Trigger(bullet, 0.5f, 0.5f);
                    var magic = bullet.AddComponent<Magic>();
                    magic.speed = 5f;
                    magic.life = 2f;
                }
                if (ch is Hero h)
                {
                    var skill = (HeroSkill)Get(h, "skill3");
                    // The sword and end effects of the hero's third skill get Animators, which the
                    // generic rule never adds.
                    skill.EffectSword.AddComponent<Animator>();
                    skill.EffectEnd.AddComponent<Animator>();
                }
            }, types[i]));
            // The heal button's generated player child is replaced by the real character object.
            table.Add(O(C + "Heal", null, g => Replace(g.GetComponent<HealButton>(), "player", Named("Char_" + c)), typeof(HealButton)));
            for (int s = 1; s <= 3; s++)
            {
                // Copying `s` gives each lambda its own skill number. The loop variable itself is
                // shared and would read 4 once the loop ends.
                int value = s;
                table.Add(O(C + "Skill" + s, null, g => { var b = g.GetComponent<SkillButton>(); Replace(b, "player", Named("Char_" + c)); Set(b, "value", value); }, typeof(SkillButton)));
            }
            // The cut-in canvas is hidden after its cut-in is placed.
            table.Add(O("CutIn_" + c, null, g => { Under(g, "CutInCanvas", "CutIns"); Named("CutInCanvas").SetActive(false); }, typeof(SkillCutIn)));
        }

        // Buttons that pass themselves to the window events, inside their windows.
        (string name, string owner, string window)[] buttons =
        {
            ("GiveUpYesButton", "SystemManager", "GiveUpwindow"), ("JudgeYesButton", "Continue", "JudgeWindow"),
            ("JudgeNoButton", "Continue", "JudgeWindow"), ("ContinueGiveUpYesButton", "Continue", "GiveUpWindow"),
            ("BuyRubyYesButton", "Continue", "IsBuyRubyWindow"), ("RubyBuyButton", "Continue", "ShopRubyWindow"),
        };
        table.AddRange(new[]
        {
            O("SpeedUp", null, typeof(SpeedUp)),
            O("BattleMenuButton", null, typeof(BattleMenuButton)),
            O("SystemManager", null, typeof(SystemManager)),
            O("Continue", null, g =>
            {
                // Continue's player list is the four characters in `chars` order.
                Set(g.GetComponent<Continue>(), "player", chars.Select(c => Named("Char_" + c).GetComponent<BaseCharactor>()).ToArray());
                // The pause button it greys is the one BattleManager greys.
                Replace(g.GetComponent<Continue>(), "menuButton", Get(Named("BattleManager").GetComponent<BattleManager>(), "MenuButton"));
                // The continue window starts hidden.
                g.SetActive(false);
            }, typeof(Continue)),
            O("ContinueRubyInfo", null, g =>
            {
                Set(g.GetComponent<ContinueRubyInfo>(), "rubytex", Blank<Sprite>(5));
                // The ruby info sits inside Continue's ShopRubyWindow child.
                g.transform.SetParent(Named("Continue").transform.Find("ShopRubyWindow"), false);
            }, typeof(ContinueRubyInfo)),
            O("BattleTutorial", null, g => { Under(g, "TutorialCanvas"); Named("TutorialCanvas").SetActive(false); }, typeof(BattleTutorial)),
            O("ComicManager", null, typeof(ComicManager)),
            O("ObjectPoolManager", null, typeof(ObjectPoolManager)),
        });
        // Each window button is moved into its owner's named window child, so it shows and hides
        // with that window.
        table.AddRange(buttons.Select(b => O(b.name, null, g => g.transform.SetParent(Named(b.owner).transform.Find(b.window), false), typeof(BaseButton))));
        // Five enemy damage texts, EnemyDamage1 to EnemyDamage5.
        table.AddRange(Enumerable.Range(1, 5).Select(i => O("EnemyDamage" + i, null, typeof(Text), typeof(Animator), typeof(DamageText))));
        return table.ToArray();
    }
}
