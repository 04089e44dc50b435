// The start: plays the Unity player's part. It stands in for the scene files: each scene lists the scripts
// that stand in it (one object each, named and tagged as the code expects) and fills their serialized fields
// by one generic rule; it runs frames and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class GameHost
{
    /// <summary>One object of a scene: its name, tag, scripts and the scene values the code cannot run without.</summary>
    public class Obj
    {
        public string Name, Tag;
        public Type[] Types;
        public Action<GameObject> Values;
    }

    static Obj O(string name, string tag, params Type[] types) { return new Obj { Name = name, Tag = tag, Types = types }; }
    static Obj O(string name, string tag, Action<GameObject> values, params Type[] types) { return new Obj { Name = name, Tag = tag, Types = types, Values = values }; }

    readonly List<Component> sceneScripts = new List<Component>();
    readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
    GameObject prefabHolder;

    public GameHost(string dataFolder = null)
    {
        if (dataFolder != null) Application.dataFolder = dataFolder;
        // Engine state is reset before the scene builder and prefab provider are hooked in, so a
        // second host starts from an empty engine rather than the last host's scene.
        Engine.Reset();
        Engine.SceneBuilder = BuildScene;
        Resources.PrefabProvider = path =>
        {
            // A path with no entry in Prefabs yields null, which is what the game's load then
            // receives.
            if (!Prefabs.TryGetValue(path, out var obj)) return null;
            // Each Resources path gets one template, built on first request; `go == null` uses
            // Unity's destroyed-object equality, so a template destroyed in the meantime is built
            // again instead of being returned dead.
            if (!templates.TryGetValue(path, out var go) || go == null) templates[path] = go = Template(obj);
            return go;
        };
    }

    /// <summary>Starts the game server stand-in on a free loopback port and points the game at it.</summary>
    public GameServerStandIn.GameServer StartServer()
    {
        // The server keeps its files in a "server" folder under the data folder, and setting
        // GAME_SERVER_URL afterwards makes its Url visible to the rest of the process.
        var server = new GameServerStandIn.GameServer(System.IO.Path.Combine(Application.dataFolder, "server"));
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        return server;
    }

    /// <summary>Loads the first scene (Title) and runs its first frame.</summary>
    public GameHost Boot()
    {
        // The Title scene is built through BuildScene and then given one frame.
        Engine.LoadScene("Title");
        Engine.Frame();
        return this;
    }

    /// <summary>
    /// A scene is built in three passes: every object and script is made first, so that field
    /// values can point at any listed script; then every serialized field is filled by the generic
    /// rule; then each table entry's Values runs last, so it can overwrite generic values and look
    /// up any object of the scene by name.
    /// </summary>
    public void BuildScene(string scene)
    {
        // Scripts of the previous scene are forgotten here, or Value would wire the new scene's
        // fields to them.
        sceneScripts.Clear();
        // An unknown scene is only logged and leaves the scene empty.
        if (!Scenes.TryGetValue(scene, out var table)) { Debug.LogError("No scene " + scene); return; }
        var made = table.Select(o => Make(o, null)).ToList();
        // Depth -1 makes FillAll pass depth 0 to the scene scripts' own fields.
        foreach (var go in made) FillAll(go, -1);
        // Values are invoked in table order and matched to `made` by index, so a later entry's
        // Values sees the changes made by earlier ones.
        for (int i = 0; i < table.Length; i++) table[i].Values?.Invoke(made[i]);
    }

    GameObject Make(Obj o, Transform parent)
    {
        var go = new GameObject(o.Name);
        if (o.Tag != null) go.tag = o.Tag;
        if (parent != null) go.transform.SetParent(parent, false);
        // Scripts are added in the order listed, and each one is recorded for field wiring.
        foreach (var t in o.Types) sceneScripts.Add(AddScript(go, t));
        return go;
    }

    /// <summary>A Resources prefab: an active object under an inactive holder, so only its copies run.</summary>
    GameObject Template(Obj o)
    {
        return Engine.Build(() =>
        {
            // A template's scripts are taken back out of the list, so no scene field is ever wired
            // to a template. Fields of the template that name a listed type still get the current
            // scene's scripts.
            int first = sceneScripts.Count;
            var go = Make(o, Holder(null));
            sceneScripts.RemoveRange(first, sceneScripts.Count - first);
            // Depth 0 here, against -1 for scene objects, allows a template one less level of
            // generated children.
            FillAll(go, 0);
            o.Values?.Invoke(go);
            return go;
        });
    }

    /// <summary>
    /// With no owner, one shared holder is created on first use, inactive and kept across scene
    /// loads. Otherwise the owner's own inactive "prefabs" child is found by name and created only
    /// if missing, so repeated prefab fields share it.
    /// </summary>
    Transform Holder(Transform owner)
    {
        if (owner == null)
        {
            if (prefabHolder == null) { prefabHolder = new GameObject("prefabs"); prefabHolder.SetActive(false); Object.DontDestroyOnLoad(prefabHolder); }
            return prefabHolder.transform;
        }
        Transform h = owner.Find("prefabs");
        if (h == null) { var g = new GameObject("prefabs"); g.SetActive(false); g.transform.SetParent(owner, false); h = g.transform; }
        return h;
    }

    // ---- the generic rule ----
    static bool Serialized(FieldInfo f)
    {
        // A field counts only when it is not readonly and not const, and is either public without
        // [NonSerialized] or marked [SerializeField]; a private field without the attribute is
        // left as it is.
        return !f.IsInitOnly && !f.IsLiteral && ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField)));
    }

    /// <summary>Adds a script, and first the components that its code gets from its own object.</summary>
    static Component AddScript(GameObject go, Type t)
    {
        // The walk climbs the script's class chain and stops at the first type with a namespace,
        // such as MonoBehaviour. Each class's recorded `GetComponent<T>()` calls on `this` are
        // satisfied before the script itself is added.
        for (Type b = t; b != null && b.Namespace == null; b = b.BaseType)
            foreach (Type need in Scan().self.GetValueOrDefault(b, new List<Type>())) Need(go, need);
        // Returning an existing component avoids a second copy when the script was already added
        // as another script's need.
        return go.GetComponent(t) ?? go.AddComponent(t);
    }

    static void Need(GameObject go, Type t)
    {
        // Transforms are skipped because every object already has one; going through AddScript
        // means the needs of a need are added as well.
        if (go.GetComponent(t) == null && t != typeof(Transform) && t != typeof(RectTransform)) AddScript(go, t);
    }

    /// <summary>
    /// The class chain is walked up to object, but only for global-namespace types. Each serialized
    /// field is filled according to its kind: a null string becomes empty; an array keeps its
    /// length and has its null slots filled; a null List becomes empty; a missing or destroyed
    /// reference gets a Value; an existing nested serializable object is filled in place.
    /// </summary>
    void Fill(object target, Transform owner, int depth)
    {
        for (Type t = target.GetType(); t != null && t.Namespace == null && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(Serialized))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(target);
                if (ft == typeof(string)) { if (v == null) f.SetValue(target, ""); }
                else if (ft.IsArray)
                {
                    // A null array becomes empty, so nothing is generated for it. Slots are named
                    // after the field and their index, so slot 2 of "button" becomes "button2".
                    var a = (Array)v ?? Array.CreateInstance(ft.GetElementType(), 0);
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) == null) a.SetValue(Value(ft.GetElementType(), f.Name + i, owner, depth, f), i);
                    f.SetValue(target, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(target, Activator.CreateInstance(ft)); }
                else if (v == null || (v is Object uo && uo == null)) f.SetValue(target, Value(ft, f.Name, owner, depth, f));
                else if (ft.IsSerializable && ft.IsClass && ft.Namespace == null && depth < 4) Fill(v, owner, depth + 1);
            }
    }

    /// <summary>
    /// The cases are tried in order: an existing listed script; the object of a listed script the
    /// code gets from this GameObject field; a new child object; a new asset; a new plain
    /// serializable object. Anything else becomes null.
    /// </summary>
    object Value(Type t, string name, Transform owner, int depth, FieldInfo field)
    {
        bool prefab = Scan().prefabs.Contains(field);
        if (typeof(Component).IsAssignableFrom(t) && t.Namespace == null && !prefab)
        {
            // For a field typed as a listed script or its base class, the first matching scene
            // script is used. A field the code Instantiates is excluded, so it gets a fresh
            // template instead.
            var listed = sceneScripts.FirstOrDefault(t.IsInstanceOfType);
            if (listed != null) return listed;
        }
        // A GameObject the code gets a listed script from is that script's object.
        var needs = Scan().fields.GetValueOrDefault(field, new List<Type>());
        // For example, if the code calls `GetComponent<BattleManager>()` on a GameObject field,
        // the field becomes BattleManager's own object.
        var holder = t == typeof(GameObject) && !prefab ? sceneScripts.FirstOrDefault(c => needs.Any(n => n.Namespace == null && n.IsInstanceOfType(c))) : null;
        if (holder != null)
        {
            // Any other components the code gets from that field are added to that same object.
            foreach (Type need in needs) Need(holder.gameObject, need);
            return holder.gameObject;
        }
        if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
        {
            // Past depth 3 no more objects are generated, which ends chains of generated objects
            // generating more.
            if (depth > 3) return null;
            var go = new GameObject(name);
            // Prefab fields go under the owner's inactive holder, so they stay unrun originals;
            // other fields become plain children of the owner.
            go.transform.SetParent(prefab ? Holder(owner) : owner, false);
            foreach (Type need in needs) Need(go, need);
            if (t == typeof(GameObject)) { FillAll(go, depth); return go; }
            // A Transform or RectTransform field gets the new object's own transform, since that
            // component cannot be added a second time.
            Component c = t == typeof(Transform) || t == typeof(RectTransform) ? go.transform : AddScript(go, t);
            FillAll(go, depth);
            return c;
        }
        if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Component).IsAssignableFrom(t))
        {
            // Non-public constructors are allowed here, and the asset is named after its field.
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }
        if (t.IsClass && t.IsSerializable && t.Namespace == null && !t.IsAbstract)
        {
            // Like Unity's serializer, a class with no parameterless constructor is made without one.
            object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // The nested object's own fields are filled one level deeper, bounded like in Fill.
            if (depth < 4) Fill(o, owner, depth + 1);
            return o;
        }
        return null;
    }

    void FillAll(GameObject go, int depth)
    {
        // Only global-namespace MonoBehaviours are filled; engine components such as Animator or
        // Text keep their defaults.
        foreach (var c in go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Namespace == null)) Fill(c, go.transform, depth + 1);
    }

    // ---- what the code does with its fields, read from its IL: Instantiate (a prefab) and GetComponent<T> ----
    static readonly Dictionary<short, OpCode> opcodes = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
    /// <summary>
    /// The cache is built once for the whole process, and its null `prefabs` set serves as the
    /// not-yet-built marker.
    /// </summary>
    static (HashSet<FieldInfo> prefabs, Dictionary<FieldInfo, List<Type>> fields, Dictionary<Type, List<Type>> self) scan;

    static (HashSet<FieldInfo> prefabs, Dictionary<FieldInfo, List<Type>> fields, Dictionary<Type, List<Type>> self) Scan()
    {
        if (scan.prefabs == null)
        {
            scan = (new HashSet<FieldInfo>(), new Dictionary<FieldInfo, List<Type>>(), new Dictionary<Type, List<Type>>());
            // Every method declared in the assembly that contains DataManager is read, whether
            // static or instance, public or not.
            foreach (var t in typeof(DataManager).Assembly.GetTypes())
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    Scan(m);
        }
        return scan;
    }

    /// <summary>A value loaded from a field (ldfld) or `this` (ldarg.0) goes to the next call that is not a property getter;
    /// Instantiate gets the last field loaded, as its other arguments may load `this` or convert (transform.rotation, a Vector2).</summary>
    static void Scan(MethodInfo m)
    {
        // Abstract and extern methods have no body and add nothing.
        byte[] il = m.GetMethodBody()?.GetILAsByteArray();
        if (il == null) return;
        // `pending` is the field whose value is the target of the next call. `original` is the
        // last field loaded, and it survives property getters and operator calls so that
        // Instantiate can still be matched to it.
        FieldInfo pending = null, original = null;
        bool self = false;
        for (int i = 0; i < il.Length;)
        {
            // Opcodes that start with 0xFE use two bytes and are keyed as 0xFE00 plus their second
            // byte.
            short code = il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i];
            // On an unknown opcode, operand sizes can no longer be known, so the rest of the
            // method is skipped.
            if (!opcodes.TryGetValue(code, out OpCode op)) return;
            i += op.Size;
            // The 4-byte operand is read up front and used only by ldfld and call; near the end of
            // the body it is 0.
            int token = i + 4 <= il.Length ? BitConverter.ToInt32(il, i) : 0;
            try
            {
                // Loading `this` marks a `GetComponent<T>()` that follows as a need of the
                // declaring type itself.
                if (op == OpCodes.Ldarg_0) { self = true; pending = null; }
                else if (op == OpCodes.Ldfld) { pending = original = m.Module.ResolveField(token, m.DeclaringType.GetGenericArguments(), m.GetGenericArguments()); self = false; }
                else if (op == OpCodes.Call || op == OpCodes.Callvirt)
                {
                    var callee = m.Module.ResolveMethod(token, m.DeclaringType.GetGenericArguments(), m.GetGenericArguments());
                    // In `Instantiate(prefab, transform.position, transform.rotation)` the
                    // arguments are ldfld prefab, then ldarg.0 with calls to get_transform and
                    // get_position/get_rotation. None of these clears `original`, so `prefab` is
                    // recorded.
                    if (callee.Name == "Instantiate" && original != null) scan.prefabs.Add(original);
                    if (callee.Name == "GetComponent" && callee.IsGenericMethod)
                    {
                        Type need = callee.GetGenericArguments()[0];
                        // Through getters, `field.gameObject.GetComponent<T>()` still records T
                        // for `field`.
                        if (pending != null) Add(scan.fields, pending, need);
                        else if (self) Add(scan.self, m.DeclaringType, need);
                    }
                    // Any other call ends the chain. Operator calls such as an implicit
                    // Vector3-to-Vector2 conversion keep `original`.
                    if (!callee.Name.StartsWith("get_")) { pending = null; self = false; if (!callee.Name.StartsWith("op_")) original = null; }
                }
            }
            catch (ArgumentException) { pending = original = null; self = false; }
            // The operand is skipped so that `i` lands on the next opcode.
            i += Operand(op.OperandType, il, i);
        }
    }

    static void Add<TKey>(Dictionary<TKey, List<Type>> map, TKey key, Type t)
    {
        // Only concrete Component types are recorded, because only those can be added to an
        // object.
        if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) return;
        if (!map.TryGetValue(key, out var list)) map[key] = list = new List<Type>();
        // Repeated calls for the same type record it once.
        if (!list.Contains(t)) list.Add(t);
    }

    static int Operand(OperandType t, byte[] il, int i)
    {
        switch (t)
        {
            case OperandType.InlineNone: return 0;
            case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: return 1;
            case OperandType.InlineVar: return 2;
            case OperandType.InlineI8: case OperandType.InlineR: return 8;
            // A switch carries a 4-byte count followed by that many 4-byte targets, so a count of
            // 3 spans 16 bytes.
            case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, i);
            // Tokens, 4-byte integers and floats, and long branch targets all take 4 bytes.
            default: return 4;
        }
    }

    // ---- typed commands ----
    /// <summary>Runs one typed command and returns what it printed.</summary>
    public string Command(string line)
    {
        // Runs of spaces are collapsed, so "type Box  a  b" sets the text "a b".
        string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        switch (parts[0])
        {
            case "wait": Engine.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture)); return "";
            case "show": return Show();
            case "quit": Application.Quit(); return "";
            case "click":
                // Without both coordinates the click lands at (0, 0). The press and the release
                // fall in separate frames, so the code sees a button-down frame and a button-up
                // frame.
                Input.mousePosition = parts.Length > 2 ? new Vector3(Num(parts[1]), Num(parts[2]), 0f) : Vector3.zero;
                Input.SetMouse(true); Engine.Frame();
                Input.SetMouse(false); Engine.Frame();
                return "";
            case "type":
                var field = Find(parts[1])?.GetComponent<InputField>();
                if (field == null) return "no InputField " + parts[1];
                field.text = string.Join(" ", parts.Skip(2));
                Engine.Frame();
                return "";
        }
        // The last dot separates the method from the target, so "A.B.Run" calls Run on target
        // "A.B".
        int dot = parts[0].LastIndexOf('.');
        if (dot < 0) return "unknown command " + parts[0];
        string result = Send(parts[0].Substring(0, dot), parts[0].Substring(dot + 1), parts.Skip(1).ToArray());
        // One frame follows the event so its effects show before the next command.
        Engine.Frame();
        return result;
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        // An active object with that name is tried first, then the object of any script whose type
        // has that name, then any known object by name.
        return GameObject.Find(name)
            ?? Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == name)?.gameObject
            ?? Engine.AllObjects.FirstOrDefault(g => g.name == name); // a UI event also reaches a closed window
    }

    /// <summary>The button a UI event comes through where the code greys, hides or blocks it ("Script.field", alternatives
    /// split by '|'), as a scene wires its buttons; a script whose own object is a Button is its own button.</summary>
    static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
    {
        ["CharPowerUp.PowerUp 1"] = "CharPowerUp.UnitUpButton1", ["CharPowerUp.PowerUp 10"] = "CharPowerUp.UnitUpButton10",
        ["CharPowerUp.PowerUp 100"] = "CharPowerUp.UnitUpButton100", ["EquipLevelUp.LevelUp"] = "EquipLevelUp.pushButton",
        ["TownShop.ItemsBuy"] = "ShopSelectEquip.button", ["TownShop.CheckReturn"] = "TownShop.returnTex", ["MovieAdv.Push"] = "PlayButton.tex",
        ["BattleMenuButton.ButtonDown"] = "BattleManager.MenuButton", ["BattleMenuButton.ButtonUp"] = "BattleManager.MenuButton",
        ["BattleMenuButton.PanelDown"] = "BattleMenuButton.menuPanel", ["SpeedUp.Push"] = "SpeedUp.tex",
        ["BattleManager.ChangeScene"] = "BattleManager.Exit|BattleManager.GiveExit", ["BattleManager.SetClearSelect"] = "BattleManager.NoExit",
    };

    /// <summary>What the code runs only when the store answers paid: never a UI event.</summary>
    static readonly string[] StoreAnswers = { "IAPManager.ProcessPurchase", "TownShop.RubyBuyFinish", "Continue.RubyBuyFinished" };

    /// <summary>
    /// "Script.field" names the first script of that type on any object and one of its fields; the
    /// field's value, a GameObject or a component's object, is the button.
    /// </summary>
    static GameObject ButtonOf(string path)
    {
        string[] p = path.Split('.');
        var script = Engine.AllObjects.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == p[0]);
        object b = script == null ? null : Get(script, p[1]);
        return b as GameObject ?? (b as Component)?.gameObject;
    }

    /// <summary>What Unity's event system asks of a button before a tap reaches it.</summary>
    static bool Tappable(GameObject b)
    {
        // Inactive objects, graphics that ignore raycasts and non-interactable selectables all
        // refuse the tap.
        if (b == null || !b.activeInHierarchy || b.GetComponents<Graphic>().Any(g => !g.raycastTarget) || b.GetComponent<Selectable>()?.interactable == false) return false;
        // Any CanvasGroup on the object or its ancestors that blocks no raycasts also refuses it.
        for (Transform t = b.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>()?.blocksRaycasts == false) return false;
        return true;
    }

    /// <summary>A UI or animation event: calls Method on the first script of the named object (or script) that has it.</summary>
    static string Send(string target, string method, string[] args)
    {
        string name = target + "." + method;
        if (StoreAnswers.Contains(name)) return name + " is the store's answer, not a UI event";
        GameObject go = Find(target);
        if (go == null) return "no object " + target;
        // The key with its arguments wins over the bare name, so "CharPowerUp.PowerUp 10" checks
        // UnitUpButton10.
        string wired = Buttons.GetValueOrDefault(string.Join(" ", args.Prepend(name)), Buttons.GetValueOrDefault(name));
        // A wired event passes if any one of its '|' alternatives can be tapped. An unwired target
        // is checked only when it carries a Button itself; otherwise no check is made.
        if (wired != null ? !wired.Split('|').Any(b => Tappable(ButtonOf(b))) : go.GetComponent<Button>() != null && !Tappable(go))
            return "the button of " + name + " cannot be tapped now";
        // The first script that has a method with the name and argument count is used, and the
        // other scripts on the object are not tried.
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            object[] values;
            try
            {
                // An object argument (a button the event passes) is named: the object, or its component of that type.
                values = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
                    : p.ParameterType == typeof(GameObject) ? Find(args[i])
                    : typeof(Component).IsAssignableFrom(p.ParameterType) ? Find(args[i])?.GetComponent(p.ParameterType)
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return "bad argument for " + name + ": " + ex.Message;
            }
            try
            {
                object r = m.Invoke(c, values);
                // A method that returns IEnumerator is started as a coroutine on its own script,
                // since invoking it alone would run none of its body.
                if (r is System.Collections.IEnumerator e) c.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return "";
        }
        return "no method " + name;
    }

    /// <summary>The scene name and every active Text.</summary>
    public static string Show()
    {
        var sb = new StringBuilder("[" + Engine.ActiveScene + "]\n");
        // Disabled Texts and empty Texts are skipped, and line breaks are shown as " / " so each
        // Text takes one output line.
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
            sb.Append(t.gameObject.name).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
        return sb.ToString();
    }
}
