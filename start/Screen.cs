// The start example's screen print: what a user would see, as text. The active objects of each
// page and pop-up with their texts, sprites and states, the handlers of each page and pop-up, the
// cards of the hands and the trick (by card code), and the open pop-ups.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Screen
{
    public static string Describe()
    {
        var sb = new StringBuilder();
        var popups = new List<string>();
        foreach (var g in StandInEngine.Objects.Where(o => o.transform.parent == null)) Section(g, sb, popups);
        sb.Append("open pop-ups: " + (popups.Count == 0 ? "none" : string.Join(", ", popups)));
        return sb.ToString();
    }

    /// <summary>A card as rank and suit, e.g. "10H", "QS", "AC".</summary>
    public static string CardCode(Card c)
    {
        string rank = c.imgVal == 1 ? "A" : c.imgVal == 11 ? "J" : c.imgVal == 12 ? "Q" : c.imgVal == 13 ? "K" : c.imgVal.ToString();
        return rank + c.suit.ToString().Substring(0, 1);
    }

    /// <summary>A page or pop-up: its header, its own lines, then the pages and pop-ups inside it.</summary>
    static void Section(GameObject g, StringBuilder sb, List<string> popups)
    {
        if (!g.activeInHierarchy) return;
        var page = g.GetComponents<MonoBehaviour>().FirstOrDefault(SceneTable.IsPage);
        if (page != null)
        {
            string name = page.GetType().Name;
            if (page is LCAlertBase) popups.Add(name);
            var acts = page.GetType().GetMethods().Where(m => m.Name.StartsWith("act") && !m.IsStatic).Select(m => m.Name).Distinct();
            sb.AppendLine("== " + (page is LCAlertBase ? "pop-up " : "page ") + name + (acts.Any() ? ": " + string.Join(" ", acts) : ""));
            if (page is GamePage) Cards(sb);
        }
        var nested = new List<GameObject>();
        Walk(g, sb, nested, true);
        foreach (var n in nested) Section(n, sb, popups);
    }

    static void Walk(GameObject g, StringBuilder sb, List<GameObject> nested, bool top)
    {
        if (!g.activeInHierarchy || g.GetComponent<Card>() != null) return;
        if (!top && g.GetComponents<MonoBehaviour>().Any(SceneTable.IsPage)) { nested.Add(g); return; }
        if (g.GetComponent<Button>() != null)
        {
            var label = string.Join(" ", g.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)));
            sb.AppendLine("  [" + (label == "" ? g.name : label) + "]" + (label == "" ? "" : " " + g.name));
            return;
        }
        // A cell (one of several of a project component, e.g. a list row or a seat) is one line.
        var cell = top ? null : Cell(g);
        if (cell != null)
        {
            var all = new List<string>();
            foreach (var ch in g.GetComponentsInChildren<Transform>()) all.AddRange(Parts(ch.gameObject));
            if (all.Count > 0) sb.AppendLine("  " + cell + (g.name.EndsWith("(Clone)") ? "" : " " + g.name) + ": " + string.Join(" ", all));
            return;
        }
        var parts = Parts(g);
        if (parts.Count > 0) sb.AppendLine("  " + g.name + ": " + string.Join(" ", parts));
        foreach (Transform ch in g.transform) Walk(ch.gameObject, sb, nested, false);
    }

    static List<string> Parts(GameObject g)
    {
        var parts = new List<string>();
        if (!g.activeInHierarchy) return parts;
        var text = g.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text) && text.color.a > 0) parts.Add("\"" + Short(text.text) + "\"");
        var img = g.GetComponent<Image>();
        if (img != null && img.sprite != null && !string.IsNullOrEmpty(img.sprite.name) && img.sprite.name != "sprite") parts.Add("(" + img.sprite.name + ")");
        var sw = g.GetComponent<Switch>();
        if (sw != null) parts.Add(sw.isOn ? "on" : "off");
        var slider = g.GetComponent<Slider>();
        if (slider != null) parts.Add("value " + slider.value);
        var input = g.GetComponent<InputField>();
        if (input != null) parts.Add("input \"" + input.text + "\"");
        if (g.GetComponent<Button>() != null) parts.Add("[" + g.name + "]"); // a button inside a cell, e.g. a seat's kickBtn
        return parts;
    }

    /// <summary>Type[n], as Commands addresses it, for an object holding a project component that
    /// active siblings hold too (a list row, a seat); else null.</summary>
    static string Cell(GameObject g)
    {
        var parent = g.transform.parent;
        foreach (var c in g.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == typeof(Card).Assembly))
        {
            var all = Commands.Candidates(c.GetType());
            if (all.Count(o => o.transform.parent == parent) > 1) return c.GetType().Name + "[" + (all.IndexOf(c) + 1) + "]";
        }
        return null;
    }

    static string Short(string s)
    {
        s = s.Replace("\n", " / ");
        return s.Length > 100 ? s.Substring(0, 100) + "..." : s;
    }

    static void Cards(StringBuilder sb)
    {
        if (Game.curGame == null || Game.curGame.players == null) return;
        foreach (var p in Game.curGame.players)
        {
            var shown = (p.cards ?? new List<Card>()).Where(c => c && c.gameObject.activeInHierarchy).ToList();
            if (shown.Count == 0) continue;
            var up = shown.Where(FaceUp).ToList();
            if (p == Game.curGame.localPlayer)
                sb.AppendLine("  hand " + p.name + ": " + string.Join(" ", shown.Select(CardCode)) + (up.Count < shown.Count ? " (face down)" : ""));
            else
                sb.AppendLine("  " + p.name + ": " + shown.Count + " cards" + (up.Count > 0 ? " " + string.Join(" ", up.Select(CardCode)) : ""));
        }
        if (Trick.curTrick != null && Trick.curTrick.playedCards.Count > 0)
            sb.AppendLine("  trick: " + string.Join(", ", Trick.curTrick.playedCards.Select(c => CardCode(c) + (c.playerRef != null ? " " + c.playerRef.name : ""))));
    }

    static bool FaceUp(Card c)
    {
        var img = c.GetComponent<Image>();
        return img != null && img.sprite != null && img.sprite.name.Contains(Suit.StringValue(c.suit));
    }
}
