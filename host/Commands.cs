// Stands in for Unity's input and inspector: one command line acts on the live game and returns what it did or shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parses one command line into words and either drives the engine (waiting, loading a scene,
/// setting the mouse, printing the active hierarchy) or resolves the first word to a GameObject and
/// the second to a method or member path on one of its components. Member tries a matching public
/// method first, then walks fields and properties, converting text arguments through Convert, which
/// can itself find objects by name or read plain objects off live ones. A scene load or a method
/// call that returns is followed by one Engine.Step before the reply is built. ComponentTypes is
/// computed once and cached; its order decides which component wins when several share a member
/// name. Exceptions are caught and returned as an "error:" line.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Accessor, Get and Call search only public instance members, so private fields and static
    /// members can never be reached by a command.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so `0.5` means the same whatever
    /// the machine's locale is.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Null until the first call to ComponentTypes fills it; it is never refreshed afterwards.
    /// </summary>
    static Type[] _componentTypes;

    // `<object> <method> [args]`, `<object> <field>[.field] [value]`, `wait <s>`, `scene <name>`, `mouse <x> <y> down|up`, `screen`.
    public static string Run(string line)
    {
        List<string> words = new List<string>();
        // A quoted run becomes one word without its quotes, so `scene "Lobby Main"` keeps the name
        // together; otherwise words split on whitespace. An unclosed quote falls to the second
        // alternative and stays inside its word.
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
        {
            words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
        }
        // A blank line gives an empty reply instead of an index error on words[0].
        if (words.Count == 0)
        {
            return "";
        }
        // Any failure becomes an error reply, including a verb with too few words (index out of
        // range) or a number that does not parse.
        try
        {
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1], Inv));
                    return "waited " + words[1] + " s, scene " + Engine.CurrentScene;
                case "scene":
                    // The scene is built by this frame; its Starts run on the next, so fields may be set first.
                    Engine.LoadScene(string.Join(" ", words.Skip(1)));
                    Engine.Step();
                    return "scene " + Engine.CurrentScene;
                case "mouse":
                    // Any fourth word other than `down` counts as the button being up; z is always
                    // 0.
                    Input.SetMouse(new Vector3(float.Parse(words[1], Inv), float.Parse(words[2], Inv), 0f), words[3] == "down");
                    return "mouse " + words[1] + " " + words[2] + " " + words[3];
                case "screen":
                    StringBuilder screen = new StringBuilder("scene " + Engine.CurrentScene);
                    // Only root objects that are active in the hierarchy are printed; Print then
                    // descends into their active children.
                    foreach (GameObject go in Engine.LiveObjects.Where(o => o.transform.parent == null && o.activeInHierarchy))
                    {
                        Print(go, 0, screen);
                    }
                    return screen.ToString();
            }
            // Any first word that is not a built-in verb is taken as an object name.
            return Member(words);
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown by invoked methods in TargetInvocationException,
            // so the inner message is shown instead of the wrapper's generic text.
            return "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
        }
    }

    static string Member(List<string> words)
    {
        GameObject go = Find(words[0]);
        if (go == null)
        {
            return "error: no object " + words[0];
        }
        // With only an object name, the reply lists its component type names in ComponentTypes
        // order.
        if (words.Count < 2)
        {
            return words[0] + ": " + string.Join(", ", Components(go).Select(c => c.GetType().Name));
        }
        string[] args = words.Skip(2).ToArray();
        // The last dotted part is checked, so `Type.SetProductItem` and `path.SetProductItem` are
        // refused as well, before any method lookup.
        if (words[1].Split('.').Last() == "SetProductItem")
        {
            // A product is granted only after the store and receipt verification; no command grants one.
            return "error: purchases are granted only through the store";
        }
        // The whole second word is used as the method name, so only undotted names can match here;
        // dotted names fall through to the path lookup below.
        foreach (Component c in Components(go))
        {
            string called = Call(c, words[1], args);
            if (called != null)
            {
                return called;
            }
        }
        // `Type.member` picks the component of that type; a plain member is looked up on each component in turn.
        string[] path = words[1].Split('.');
        // The `path.Length > 1` test stops a plain name from being taken as a type name; e.g.
        // `LobbyController.panelStore` picks the LobbyController and leaves path as [panelStore].
        object target = Components(go).FirstOrDefault(c => path.Length > 1 && c.GetType().Name == path[0]);
        if (target != null)
        {
            path = path.Skip(1).ToArray();
        }
        // Without a matching type prefix, the first component in ComponentTypes order with a
        // public field or property named path[0] becomes the target.
        target = target ?? Components(go).FirstOrDefault(c => Accessor(c.GetType(), path[0]) != null);
        if (target == null)
        {
            return "error: " + words[0] + " has no " + words[1];
        }
        // Reads every part but the last in turn; a null met halfway makes the next read throw,
        // which Run reports as an error.
        for (int i = 0; i < path.Length - 1; i++)
        {
            target = Get(target, path[i]);
        }
        string last = path[path.Length - 1];
        // Looked up on the runtime type of the object reached, not on the declared type of the
        // member that led to it.
        MemberInfo member = Accessor(target.GetType(), last);
        // A path that ends in a method calls it on the plain object reached, e.g. `currentPlayerInfo.SetPlayerUpgrade`.
        string calledOnPath = member == null ? Call(target, last, args) : null;
        if (calledOnPath != null)
        {
            return calledOnPath;
        }
        // With arguments the member is assigned and then read back below, so the reply shows the
        // value after conversion; without arguments it is only read. Arguments are rejoined with
        // spaces, so a value may contain them.
        if (args.Length > 0 && member != null)
        {
            Type type = member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
            object value = Convert(string.Join(" ", args), type);
            if (member is FieldInfo)
            {
                ((FieldInfo)member).SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(target, value);
            }
        }
        // If no field or property matched, Get throws MissingMemberException here and the reply is
        // that error.
        return words[0] + " " + words[1] + " = " + Format(Get(target, last));
    }

    // Calls target's public method of that name with the arguments, runs a frame and tells the result; null when it has none.
    static string Call(object target, string name, string[] args)
    {
        // Among same-named public methods that accept this many arguments, the exact-count
        // overload sorts first because false orders before true; e.g. with one argument, Foo(int)
        // beats Foo(int, bool b = false).
        MethodInfo method = target.GetType().GetMethods(Members).Where(m => m.Name == name && Fits(m, args.Length))
            .OrderBy(m => m.GetParameters().Length != args.Length).FirstOrDefault();
        if (method == null)
        {
            return null;
        }
        ParameterInfo[] parameters = method.GetParameters();
        // Trailing parameters without an argument take their declared default value.
        object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(target, values);
        Engine.Step();
        // A void method's reply has no ` = ` part; otherwise the returned value is shown through
        // Format.
        return target.GetType().Name + "." + method.Name + "(" + string.Join(", ", args) + ")" + (method.ReturnType == typeof(void) ? "" : " = " + Format(result));
    }

    static bool Fits(MethodInfo method, int count)
    {
        ParameterInfo[] parameters = method.GetParameters();
        // E.g. a method (int a, int b = 0) fits 1 or 2 arguments but not 0 or 3.
        return count <= parameters.Length && parameters.Skip(count).All(p => p.IsOptional);
    }

    static MemberInfo Accessor(Type type, string name)
    {
        // A field wins over a property of the same name; null when neither is public on the type.
        return (MemberInfo)type.GetField(name, Members) ?? type.GetProperty(name, Members);
    }

    static object Get(object target, string name)
    {
        MemberInfo member = Accessor(target.GetType(), name);
        if (member == null)
        {
            throw new MissingMemberException(target.GetType().Name + " has no " + name);
        }
        return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target);
    }

    // An active object of that name first, then an inactive one, then a manager made through Singleton<T>.Instance.
    static GameObject Find(string name)
    {
        // Among live objects with exactly that name, active ones sort first (false before true);
        // ties keep the engine's order.
        GameObject found = Engine.LiveObjects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        if (found != null)
        {
            return found;
        }
        // Only types whose direct base class is Singleton<T> count; a class two levels below it is
        // not found this way.
        Type manager = ComponentTypes().FirstOrDefault(t => t.Name == name && t.BaseType != null && t.BaseType.IsGenericType
            && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>));
        if (manager == null)
        {
            return null;
        }
        // FlattenHierarchy lets the static Instance declared on the generic base be found through
        // the derived type.
        PropertyInfo instance = manager.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        return ((Component)instance.GetValue(null)).gameObject;
    }

    // The object's components in the order of ComponentTypes: the game's own first, the Transform last.
    static IEnumerable<Component> Components(GameObject go)
    {
        // A type missing from the list gets index -1 and so sorts before every listed type;
        // OrderBy is stable, so equal indexes keep GetComponents order.
        return go.GetComponents<Component>().OrderBy(c => Array.IndexOf(ComponentTypes(), c.GetType()));
    }

    static Type[] ComponentTypes()
    {
        if (_componentTypes == null)
        {
            // Game assembly types come before engine types, and the final OrderBy moves only
            // Transform and RectTransform to the end while keeping the rest in order. Abstract and
            // open generic types are left out, since no component can be of them.
            _componentTypes = typeof(World).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())
                .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                .OrderBy(t => t == typeof(Transform) || t == typeof(RectTransform)).ToArray();
        }
        return _componentTypes;
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(bool))
        {
            // `1` means true; anything else goes to bool.Parse, which takes true or false in any
            // case and throws on other text, `0` included.
            return text == "1" || bool.Parse(text);
        }
        if (type.IsEnum)
        {
            // Enum names match ignoring case, e.g. `searchmode` gives SearchMode.
            return Enum.Parse(type, text, true);
        }
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Find(text);
            if (go == null)
            {
                throw new ArgumentException("no object " + text);
            }
            // For a component type, the first component of that type in ComponentTypes order is
            // passed, or null if the object has none.
            return type == typeof(GameObject) ? (object)go : Components(go).FirstOrDefault(c => type.IsInstanceOfType(c));
        }
        // A plain object is read from a live one's member, e.g. `World.currentPlayerInfo`.
        if (!type.IsPrimitive && text.Contains('.') && Find(text.Split('.')[0]) != null)
        {
            string[] path = text.Split('.');
            object value = Components(Find(path[0])).First(c => Accessor(c.GetType(), path[1]) != null);
            // Starts from the first component having path[1], then reads path[1], path[2] and so
            // on through Get.
            return path.Skip(1).Aggregate(value, Get);
        }
        // Everything else, numbers included, goes through ChangeType with the invariant culture,
        // which throws for text it cannot convert.
        return System.Convert.ChangeType(text, type, Inv);
    }

    static string Format(object value)
    {
        UnityEngine.Object unityObject = value as UnityEngine.Object;
        // A destroyed Unity object is still a non-null reference but equals null through Unity's
        // overloaded operator; the cast to object tells a real null from a destroyed one, and both
        // print as `null`.
        if (value == null || ((object)unityObject != null && unityObject == null))
        {
            return "null";
        }
        if (unityObject != null)
        {
            // Unity objects print by name, so a sprite shows as its name.
            return unityObject.name;
        }
        if (value is IList && !(value is string))
        {
            IList list = (IList)value;
            // Items are formatted recursively; e.g. a list of three ints prints `3 [1, 2, 3]`.
            return list.Count + " [" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        if (value is float)
        {
            // Up to three decimals without trailing zeros: 0.5f prints `0.5`, 2f prints `2`.
            return ((float)value).ToString("0.###", Inv);
        }
        if (value is Vector3)
        {
            Vector3 v = (Vector3)value;
            // z is dropped, so positions print as `(x, y)`.
            return "(" + Format(v.x) + ", " + Format(v.y) + ")";
        }
        return System.Convert.ToString(value, Inv);
    }

    // The renderer stand-in: each active object, indented under its parent, with what it shows.
    static void Print(GameObject go, int depth, StringBuilder screen)
    {
        // Each line starts on a new line, indented two spaces per depth level.
        screen.AppendLine().Append(' ', depth * 2).Append(go.name);
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        Text text = go.GetComponent<Text>();
        Slider slider = go.GetComponent<Slider>();
        Image image = go.GetComponent<Image>();
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        PolyNavAgent agent = go.GetComponent<PolyNavAgent>();
        if (tmp != null)
        {
            screen.Append(" \"").Append(tmp.text).Append('"');
        }
        if (text != null)
        {
            screen.Append(" \"").Append(text.text).Append('"');
        }
        if (slider != null)
        {
            screen.Append(" value=").Append(Format(slider.value));
        }
        if (image != null)
        {
            // Alpha is appended only when the image is partly transparent.
            screen.Append(" sprite=").Append(Format(image.sprite)).Append(image.color.a < 1f ? " alpha=" + Format(image.color.a) : "");
        }
        if (group != null)
        {
            screen.Append(" alpha=").Append(Format(group.alpha));
        }
        if (agent != null)
        {
            screen.Append(" at ").Append(Format(go.transform.position));
        }
        // A zero x scale is flagged, as with the home button ResultSearch builds at scale zero.
        if (go.transform.localScale.x == 0f)
        {
            screen.Append(" scale=0");
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            // Inactive children and their subtrees are skipped; activeSelf is enough here because
            // the parent being printed is already active.
            if (child.activeSelf)
            {
                Print(child, depth + 1, screen);
            }
        }
    }
}
