// The start example's commands: a user's input as lines, standing in for taps and drags on a
// device. Each call returns the text it has to show; the game's own prints go to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Set by the quit command.</summary>
    public static bool QuitRequested;

    /// <summary>Runs one command line: "Component[.n].method [argument]", "press name|label",
    /// "drag card x y", "set name value", "wait seconds", "screen" or "quit". Handler calls, presses,
    /// drags and sets are followed by one frame.</summary>
    public static string Run(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return "";
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            case "screen": return Screen.Describe();
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float secs)) return "wait takes seconds";
                StandInEngine.RunSeconds(secs);
                return "";
            case "quit":
                QuitRequested = true;
                Application.Quit();
                StandInEngine.RunFrame();
                return "";
        }
        int frame = Time.frameCount;
        string output = cmd == "press" ? Press(arg) : cmd == "drag" ? Drag(arg) : cmd == "set" ? Set(arg) : cmd.Contains('.') ? Call(cmd, arg) : null;
        if (output == null) return "unknown command: " + line + " (use Component.method [argument], press, drag, set, wait, screen, quit)";
        if (Time.frameCount == frame) StandInEngine.RunFrame();
        return output;
    }

    /// <summary>The active components of a type, the most recently opened page or pop-up first,
    /// then in the order of the hierarchy; Type[n] in a command is the n-th (from 1).</summary>
    public static List<Component> Candidates(Type type)
    {
        var all = StandInEngine.Objects.ToList();
        var found = new List<KeyValuePair<int, Component>>();
        foreach (var g in all.Where(g => g.transform.parent == null)) Collect(g, type, all, -1, found);
        return found.Select((p, i) => new { p, i }).OrderByDescending(x => x.p.Key).ThenBy(x => x.i).Select(x => x.p.Value).ToList();
    }

    static void Collect(GameObject g, Type type, List<GameObject> all, int section, List<KeyValuePair<int, Component>> found)
    {
        if (!g.activeInHierarchy) return;
        if (g.GetComponents<MonoBehaviour>().Any(SceneTable.IsPage)) section = all.IndexOf(g);
        var c = g.GetComponent(type);
        if (c != null) found.Add(new KeyValuePair<int, Component>(section, c));
        foreach (Transform ch in g.transform) Collect(ch.gameObject, type, all, section, found);
    }

    static string Call(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        int index = 1;
        int br = typeName.IndexOf('[');
        if (br > 0)
        {
            if (!int.TryParse(typeName.Substring(br + 1).TrimEnd(']'), out index)) return "bad index in " + target;
            typeName = typeName.Substring(0, br);
        }
        var type = typeof(Card).Assembly.GetTypes().Concat(typeof(Switch).Assembly.GetTypes())
            .FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
        if (type == null) return "no component " + typeName;
        int argc = arg == "" ? 0 : 1;
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argc);
        if (method == null) return "no method " + typeName + "." + methodName + (argc == 0 ? " without an argument" : " with one argument");
        object[] args = new object[argc];
        if (argc == 1)
        {
            var pt = method.GetParameters()[0].ParameterType;
            try
            {
                args[0] = pt == typeof(string) ? arg : pt.IsEnum ? Enum.Parse(pt, arg, true) : Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
            }
            catch (Exception) { return "can't read \"" + arg + "\" as " + pt.Name; }
        }
        object target0 = null;
        if (!method.IsStatic)
        {
            var all = Candidates(type);
            if (all.Count < index) return "no active " + typeName + (br > 0 ? "[" + index + "]" : "");
            target0 = all[index - 1];
        }
        object result = null;
        Guard(() => result = method.Invoke(target0, args));
        return method.ReturnType == typeof(void) ? "" : "returned " + (result ?? "null");
    }

    static string Press(string name)
    {
        var button = Candidates(typeof(Button)).Cast<Button>().FirstOrDefault(b => b.name == name
            || string.Join(" ", b.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t))) == name);
        if (button == null) return "no active button " + name;
        if (!button.interactable) return name + " is not interactable";
        Guard(() => button.onClick.Invoke());
        return "";
    }

    /// <summary>set name value: types the rest of the line into an active InputField, turns an active
    /// Switch on or off, or moves an active Slider to a value, found by object name (the top-most
    /// match wins), as a user's touch would.</summary>
    static string Set(string arg)
    {
        var a = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length != 2) return "set takes a name and a value";
        var input = Candidates(typeof(InputField)).Cast<InputField>().FirstOrDefault(i => i.name == a[0]);
        if (input != null) { input.text = a[1]; return ""; }
        var sw = Candidates(typeof(Switch)).Cast<Switch>().FirstOrDefault(s => s.name == a[0]);
        if (sw != null && (a[1] == "on" || a[1] == "off")) { sw.isOn = a[1] == "on"; return ""; }
        var slider = Candidates(typeof(Slider)).Cast<Slider>().FirstOrDefault(s => s.name == a[0]);
        if (slider == null || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) return "no active switch (on/off) or slider (number) " + a[0];
        slider.value = v;
        return "";
    }

    /// <summary>drag card x y: the card by its code (as the screen prints it, e.g. QH) or object
    /// name, the local player's first; x, y in screen pixels (1200x800, origin bottom left).</summary>
    static string Drag(string arg)
    {
        var a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length != 3 || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return "drag takes a card and x y";
        var local = Game.curGame != null ? Game.curGame.localPlayer : null;
        var card = Candidates(typeof(Card)).Cast<Card>().Where(c => string.Equals(Screen.CardCode(c), a[0], StringComparison.OrdinalIgnoreCase) || c.name == a[0])
            .OrderBy(c => c.playerRef == local && local != null ? 0 : 1).FirstOrDefault();
        if (card == null) return "no active card " + a[0];
        var trigger = card.GetComponent<EventTrigger>();
        StandInEngine.MousePosition = new Vector3(x, y, 0);
        var data = new PointerEventData();
        StandInEngine.Fire(trigger, EventTriggerType.BeginDrag, data);
        StandInEngine.Fire(trigger, EventTriggerType.Drag, data);
        StandInEngine.Fire(trigger, EventTriggerType.EndDrag, data);
        return "";
    }

    /// <summary>The handler runs at the start of the next frame, as a tap does inside the player
    /// loop, so its tasks' continuations come back on the main thread; the engine prints its
    /// exception as Unity's console would, and the run goes on.</summary>
    static void Guard(Action a)
    {
        StandInEngine.NextFrame(a);
        StandInEngine.RunFrame();
    }
}
