// The Result scene's table: its scripts and the fewest scene values its scripts need.
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    static Obj[] ResultScene()
    {
        return new Obj[]
        {
            O("ResultManager", null, g =>
            {
                var m = g.GetComponent<ResultManager>();
                var rows = new GameObject[5];
                for (int i = 0; i < 5; i++) { rows[i] = new GameObject("ResultRow" + i); rows[i].transform.SetParent(g.transform, false); }
                Set(m, "RenderListCandidate", rows);
                Set(m, "RenderTime", 0.3f);
                Set(m, "waitTime", 1f);
            }, typeof(ResultManager)),
            // Chest icons: the prefabs play "TreasureGet" and carry ResultTreasure.
            O("Treasures", null, g =>
            {
                foreach (string kind in new[] { "Maney", "Potion", "Ruby", "Stone" })
                {
                    var icon = (GameObject)Get(g.GetComponent<Treasures>(), kind);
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
