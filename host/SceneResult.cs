// The Result scene's table: its scripts and the fewest scene values its jobs need.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    static Obj[] ResultScene()
    {
        FieldInfo F(System.Type t, string name) { return t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic); }
        return new Obj[]
        {
            O("ResultManager", null, g =>
            {
                var m = g.GetComponent<ResultManager>();
                var rows = new GameObject[5];
                for (int i = 0; i < 5; i++) { rows[i] = new GameObject("ResultRow" + i); rows[i].transform.SetParent(g.transform, false); }
                F(typeof(ResultManager), "RenderListCandidate").SetValue(m, rows);
                F(typeof(ResultManager), "RenderTime").SetValue(m, 0.3f);
                F(typeof(ResultManager), "waitTime").SetValue(m, 1f);
            }, typeof(ResultManager)),
            // Chest icons: the prefabs play "TreasureGet" and carry ResultTreasure.
            O("Treasures", null, g =>
            {
                foreach (string kind in new[] { "Maney", "Potion", "Ruby", "Stone" })
                {
                    var icon = (GameObject)F(typeof(Treasures), kind).GetValue(g.GetComponent<Treasures>());
                    icon.AddComponent<Animator>();
                    icon.AddComponent<ResultTreasure>();
                }
            }, typeof(Treasures)),
            // Its panel is shown by CheckTutorial when Tutorial is 2.
            O("ResultTutorial", null, g =>
            {
                var panel = new GameObject("ResultTutorialPanel");
                g.transform.SetParent(panel.transform, false);
                panel.SetActive(false);
            }, typeof(ResultTutorial)),
        };
    }
}
