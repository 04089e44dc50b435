// The scene table: the scripts that stand in each scene and the fewest scene values the jobs need.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class GameHost
{
    static T[] Blank<T>(int n, Func<int, string> name = null) where T : Object, new()
    {
        return Enumerable.Range(0, n).Select(i => new T { name = name?.Invoke(i) ?? typeof(T).Name + i }).ToArray();
    }

    public static readonly Dictionary<string, Obj[]> Scenes = new Dictionary<string, Obj[]>
    {
        ["Title"] = new[]
        {
            O("Main Camera", "MainCamera", typeof(Camera), typeof(GameCamera)),
            O("DataManager", "DataManager", typeof(DataManager)),
            O("AudioManager", "AudioManager", g => { var a = g.GetComponent<AudioManager>(); a.BGM = Blank<AudioClip>(6); a.SE = Blank<AudioClip>(35); }, typeof(AudioManager)),
            O("SceneLoader", "SceneLoader", typeof(SceneLoader)),
            O("HttpManager", null, typeof(HttpManager)),
            O("IAPManager", null, typeof(IAPManager)),
            O("NoahPassController", null, typeof(NoahPassController)),
            O("NoahPassHandler", null, typeof(NoahPassHandler)),
            O("Title", null, typeof(Image), typeof(Title)),
        },
        ["Loading"] = new[] { O("LoadSlider", null, typeof(Slider), typeof(LoadSlider)) },
        ["Opeaning"] = new[] { O("Opeaning", null, typeof(Animator), typeof(Opeaning)) },
        ["NameInput"] = new[] { O("NameInputCheck", null, typeof(NameInputCheck)) },
        ["Town"] = TownScene(),
        ["Battle"] = BattleScene(),
        ["Result"] = ResultScene(),
    };

    /// <summary>Resources prefabs (path -> scripts).</summary>
    public static readonly Dictionary<string, Obj> Prefabs = new Dictionary<string, Obj>();
}
