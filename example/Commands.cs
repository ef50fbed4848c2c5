/*
 * Parses and runs the console commands that drive the running game. Run splits a line into tokens
 * with Split, echoes it, picks a case by the first token, and turns argument errors into an Error
 * line instead of letting them escape. Numbers go through F with the invariant culture and object
 * names through Obj via Host.Find. Click finds a component type by reflection, then calls, reads
 * or writes one of its members. Screen walks each active Canvas root through Show to print a UI
 * tree. Run returns false to stop the command loop, either on quit or when Host reports a quit
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console's commands, one a line; each is echoed, followed by what it printed.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Numbers are parsed and formatted with the invariant culture, so "0.5" reads the same
    /// whatever the machine's locale is.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Runs one command line; false when the start should end.</summary>
    public static bool Run(string line)
    {
        // Blank or whitespace-only lines give no tokens, so they are skipped without an echo and
        // the loop keeps running.
        var t = Split(line);
        if (t.Count == 0) return true;
        Host.Print("> " + line.Trim());
        try
        {
            // A missing argument makes the List indexer throw ArgumentOutOfRangeException, which
            // the filter below reports as an error; "load" with no scene name is one such case.
            switch (t[0])
            {
                case "quit": return false;
                case "load": SceneManager.LoadScene(t[1]); Host.Step(); break;
                case "wait": Host.Run(F(t[1])); break;
                case "click": Click(t[1], t.Count > 2 ? t[2] : null); break;
                case "set": Set(Obj(t[1]), t[2]); break;
                case "key":
                    // Key names match KeyCode values ignoring case, so "space" gives
                    // KeyCode.Space. The key is held across Host.Run with the optional third
                    // token, or across one Host.Step without it, then released.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), t[1], true);
                    Host.SetKey(key, true);
                    if (t.Count > 2) Host.Run(F(t[2])); else Host.Step();
                    Host.SetKey(key, false);
                    break;
                case "axis":
                    Host.SetAxis(t[1], F(t[2]));
                    // Without a third value the axis keeps its new value; with one, the axis is
                    // reset to 0 after Host.Run.
                    if (t.Count > 3) { Host.Run(F(t[3])); Host.SetAxis(t[1], 0); }
                    break;
                case "button": Host.PressButton(t[1]); Host.Step(); break;
                case "mouse": Mouse(t); break;
                case "touch": Host.Touch(Obj(t[1]), Obj(t[2])); break;
                // Takes an object name and three world coordinates: "move Player 0 1 5" puts
                // Player at (0, 1, 5).
                case "move": Obj(t[1]).transform.position = new Vector3(F(t[2]), F(t[3]), F(t[4])); break;
                case "screen": Screen(); break;
                default: Host.Print("Unknown command: " + t[0]); break;
            }
        }
        catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is InvalidOperationException || ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException)
        {
            // Only the exception kinds listed in the filter are reported, and the loop then
            // continues; any other exception leaves Run.
            Host.Print("Error: " + ex.Message);
        }
        // This is checked after every command, so a quit requested while a command runs also stops
        // the loop.
        return !Host.QuitRequested;
    }

    /// <summary>
    /// Splits on whitespace and keeps a double-quoted run as one token without its quotes: say
    /// "Hello world" x gives [say, Hello world, x]. A quote is only special at the start of a
    /// token. An unclosed quote takes the rest of the line, and "" gives an empty token.
    /// </summary>
    static List<string> Split(string line)
    {
        var list = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i])) { i++; continue; }
            if (line[i] == '"')
            {
                int end = line.IndexOf('"', i + 1);
                if (end < 0) end = line.Length;
                list.Add(line.Substring(i + 1, end - i - 1));
                // Moves past the closing quote; when there was none, i passes Length and the loop
                // ends.
                i = end + 1;
            }
            else
            {
                int start = i;
                while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                list.Add(line.Substring(start, i - start));
            }
        }
        return list;
    }

    static float F(string s) => float.Parse(s, Inv);

    /// <summary>
    /// A missing object becomes an ArgumentException, which Run prints as an error.
    /// </summary>
    static GameObject Obj(string name) => Host.Find(name) ?? throw new ArgumentException("no object named " + name);

    /// <summary>
    /// Searches the assembly holding GamePlay and the one holding GameObject, matching either a
    /// short or a full name. Only Component types are accepted, and the first match wins.
    /// </summary>
    static Type FindType(string name) =>
        new[] { typeof(GamePlay).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
            .FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x))
        ?? throw new ArgumentException("no component type " + name);

    /// <summary>What a button or UnityEvent does: calls the method, or sets the property or field, on the active component.</summary>
    static void Click(string target, string arg)
    {
        // The target is OBJECT/TYPE.MEMBER or TYPE.MEMBER. It is split at the last dot, so a
        // namespaced type keeps its dots: "Menu/GameStart.Play" gives object Menu, type GameStart
        // and member Play. A target with no dot makes Substring throw, which is reported as an
        // error.
        int dot = target.LastIndexOf('.');
        string left = target.Substring(0, dot), member = target.Substring(dot + 1);
        string objName = left.Contains('/') ? left.Substring(0, left.IndexOf('/')) : null;
        // With no slash, IndexOf gives -1, so the type name starts at 0 and is the whole left
        // part.
        var type = FindType(left.Substring(left.IndexOf('/') + 1));
        // Takes the first component of the type on an active object, limited to the named object
        // when one is given. Disabled Behaviours are skipped, and components that are not
        // Behaviours always qualify.
        var comp = Host.AllObjects.Where(g => g.activeInHierarchy && (objName == null || g.name == objName))
            .SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
            ?? throw new ArgumentException("no active " + left);
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        // Methods are told apart only by their parameter count: zero without an argument, one with
        // it. The first method that fits is used.
        var method = type.GetMethods(all).FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method != null)
        {
            object[] args = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
            object result;
            try { result = method.Invoke(comp, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return; }
            // A returned IEnumerator is started as a coroutine on the component, not printed; any
            // other non-void result prints as MEMBER = value.
            if (result is IEnumerator routine) ((MonoBehaviour)comp).StartCoroutine(routine);
            else if (method.ReturnType != typeof(void)) Host.Print(member + " = " + result);
            return;
        }
        var prop = type.GetProperty(member, all);
        var field = type.GetField(member, all);
        if (prop == null && field == null) throw new ArgumentException("no member " + member + " on " + type.Name);
        var valueType = prop?.PropertyType ?? field.FieldType;
        // Without an argument the property or field is read and printed. With one, the argument is
        // converted to the member's type and written. When both a property and a field have the
        // name, the property is used.
        if (arg == null) { Host.Print(member + " = " + (prop != null ? prop.GetValue(comp) : field.GetValue(comp))); return; }
        if (prop != null) prop.SetValue(comp, Convert(arg, valueType)); else field.SetValue(comp, Convert(arg, valueType));
    }

    /// <summary>
    /// Numbers are parsed with the invariant culture and bools through bool.Parse. Enums are
    /// matched ignoring case. A GameObject is found by name, and a component through GetComponent
    /// on the named object. Any other type raises an ArgumentException.
    /// </summary>
    static object Convert(string s, Type type)
    {
        if (type == typeof(string)) return s;
        if (type == typeof(int)) return int.Parse(s, Inv);
        if (type == typeof(float)) return F(s);
        if (type == typeof(bool)) return bool.Parse(s);
        if (type.IsEnum) return Enum.Parse(type, s, true);
        if (type == typeof(GameObject)) return Obj(s);
        if (typeof(Component).IsAssignableFrom(type)) return Obj(s).GetComponent(type);
        throw new ArgumentException("cannot pass " + s + " as " + type.Name);
    }

    static void Set(GameObject obj, string value)
    {
        // When an object has both, the Slider is used rather than the InputField.
        var slider = obj.GetComponent<Slider>();
        var input = obj.GetComponent<InputField>();
        if (slider != null) slider.value = F(value);
        else if (input != null) input.text = value;
        else throw new ArgumentException(obj.name + " has no Slider or InputField");
    }

    /// <summary>mouse down|drag|up [OBJECT] [X Y]</summary>
    static void Mouse(List<string> t)
    {
        string action = t[1];
        // The token count decides the form: 3 or 5 tokens include an object name. "mouse down 10
        // 20" has 4 tokens, so it has no object and uses position (10, 20, 0). "mouse up Box" uses
        // Box and the current Input.mousePosition.
        GameObject obj = t.Count == 3 || t.Count == 5 ? Obj(t[2]) : null;
        int at = obj != null ? 3 : 2;
        var pos = t.Count > at + 1 ? new Vector3(F(t[at]), F(t[at + 1]), 0) : Input.mousePosition;
        // The button counts as held for down and drag and as released for up.
        Host.SetMouse(action != "up", pos);
        string message = action == "down" ? "OnMouseDown" : action == "drag" ? "OnMouseDrag" : action == "up" ? "OnMouseUp" : throw new ArgumentException("mouse down|drag|up");
        if (obj != null) Host.SendMouse(obj, message);
    }

    /// <summary>The active UI under each Canvas root: texts, fill amounts, slider values, button states, panel names.</summary>
    static void Screen()
    {
        foreach (var root in Host.Roots.Where(r => r.name == "Canvas" && r.activeInHierarchy)) Show(root, 0);
    }

    static void Show(GameObject g, int depth)
    {
        // An inactive object is not printed and its children are not visited, so its whole subtree
        // is hidden.
        if (!g.activeInHierarchy) return;
        // Each depth adds two spaces of indent, so a child line may read   Score "12" fill 1.00.
        string line = new string(' ', depth * 2) + g.name;
        var text = g.GetComponent<Text>();
        var image = g.GetComponent<Image>();
        var slider = g.GetComponent<Slider>();
        var button = g.GetComponent<Button>();
        var input = g.GetComponent<InputField>();
        if (text != null) line += " \"" + text.text + "\"";
        if (image != null) line += " fill " + image.fillAmount.ToString("0.00", Inv) + (image.sprite != null ? " sprite " + image.sprite.name : "");
        if (slider != null) line += " slider " + slider.value.ToString("0.00", Inv);
        if (button != null) line += button.interactable ? " [button]" : " [button, not interactable]";
        if (input != null) line += " input \"" + input.text + "\"";
        Host.Print(line);
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, depth + 1);
    }
}
