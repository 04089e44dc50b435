// The scene table: the scripts that stand in each scene and the fewest scene values the code needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class GameHost
{
    // Scene values: a serialized field of a script (private ones too, base classes searched); an enum takes its number.
    static FieldInfo FieldOf(Type t, string name)
    {
        // Each class level is searched with DeclaredOnly and the search then moves to BaseType, so
        // a private field declared in a base class is still found. Past the root type the result
        // is null, and Get or Set then throws a NullReferenceException for the unknown name.
        return t == null ? null : t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ?? FieldOf(t.BaseType, name);
    }
    static object Get(object o, string name) { return FieldOf(o.GetType(), name).GetValue(o); }
    static void Set(object o, string name, object v)
    {
        FieldInfo f = FieldOf(o.GetType(), name);
        // An enum field gets the enum value with the given number, so an index such as 2 becomes
        // that enum's member numbered 2. Any other field takes v as given, so v must already fit
        // the field's type.
        f.SetValue(o, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, v) : v);
    }

    /// <summary>Puts g under the named parents (outermost first), each made once.</summary>
    static void Under(GameObject g, params string[] parents)
    {
        // The chain is built from the outside in. For Under(g, "A", "B"), B is put under A and g
        // under B. An object already named A or B is reused, and it is moved under the previous
        // parent. With no names, t stays null and g is placed at the root.
        Transform t = null;
        foreach (string p in parents)
        {
            var go = Engine.AllObjects.FirstOrDefault(o => o.name == p) ?? new GameObject(p);
            if (t != null) go.transform.SetParent(t, false);
            t = go.transform;
        }
        g.transform.SetParent(t, false);
    }

    /// <summary>
    /// Objects are named by the name function, or by the type name plus the index when there is no
    /// function or it returns null. For example, Blank&lt;AudioClip&gt;(3) gives AudioClip0,
    /// AudioClip1 and AudioClip2.
    /// </summary>
    static T[] Blank<T>(int n, Func<int, string> name = null) where T : Object, new()
    {
        return Enumerable.Range(0, n).Select(i => new T { name = name?.Invoke(i) ?? typeof(T).Name + i }).ToArray();
    }

    /// <summary>
    /// Keyed by scene name. The Town, Battle and Result tables are built once, when the static
    /// fields are initialized.
    /// </summary>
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
