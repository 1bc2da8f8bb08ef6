// The typed commands: frames, calls that buttons and fields would make, swipes, keys, app pause, printing the screen and the IMGUI window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "wait": Frames((int)Math.Round(float.Parse(w[1], Inv) / Engine.FrameTime)); return;
                case "frames": Frames(int.Parse(w[1])); return;
                case "gui": Gui(w); return;
                case "call": Call(w.Skip(1).ToArray()); break;
                case "swipe": Swipe(w[1]); break;
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "pause": case "resume": Engine.Broadcast("OnApplicationPause", w[0] == "pause"); break;
                case "show": Show(); break;
                case "set": Set(w[1], w[2]); break;
                default: Console.WriteLine("[Host] unknown command: " + line); return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("[Host] bad command: " + line + " (" + e.Message + ")");
            return;
        }
        Engine.Step();
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    // Active scene objects, each with its parents' path below the root (AnimalLeft/Animal(Clone)/).
    static List<(GameObject g, string path)> Active() => Engine.SceneRoots.SelectMany(r => Tree(r, null)).ToList();

    static IEnumerable<(GameObject, string)> Tree(GameObject g, string path) => !g.activeSelf ? Enumerable.Empty<(GameObject, string)>()
        : Enumerable.Range(0, g.transform.childCount).SelectMany(i => Tree(g.transform.GetChild(i).gameObject, path == null ? "" : path + g.name + "/"))
            .Prepend((g, path ?? ""));

    // TARGET may hold spaces ("Main Camera"): the shortest leading words that name a manager or an active object.
    static void Call(string[] w)
    {
        for (int k = 1; k < w.Length; k++)
        {
            string name = string.Join(" ", w.Take(k));
            var targets = Targets(name);
            if (targets == null)
            {
                continue;
            }
            string[] args = w.Skip(k + 1).ToArray();
            bool found = false;
            foreach (object t in targets)
            {
                MethodInfo m = Pick(t, w[k], args);
                if (m == null)
                {
                    continue;
                }
                found = true;
                try
                {
                    object r = m.Invoke(t, Args(t, m, args));
                    if (m.ReturnType != typeof(void))
                    {
                        Console.WriteLine("= " + Describe(r));
                    }
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            if (!found)
            {
                Console.WriteLine("[Host] " + name + " has no method " + w[k] + " taking " + args.Length + " argument(s)");
            }
            return;
        }
        Console.WriteLine("[Host] no manager or active object named " + w.FirstOrDefault());
    }

    static List<object> Targets(string name)
    {
        var so = Resources.FindObjectsOfTypeAll<VelbetixSingleton>().FirstOrDefault(s => s.GetType().Name == name);
        if (so != null)
        {
            return new List<object> { so };
        }
        GameObject go = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
        if (go == null)
        {
            return null;
        }
        var list = new List<object> { go };
        list.AddRange(go.GetComponents<Component>());
        return list;
    }

    static int Plain(MethodInfo m) => m.GetParameters().Count(p => p.ParameterType != typeof(Action));

    // Same count of plain parameters first; a one-parameter method takes the whole rest of the line; then optional ones.
    static MethodInfo Pick(object t, string name, string[] args)
    {
        var ms = t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == name).OrderBy(m => m.IsPublic ? 0 : 1).ToList();
        return ms.FirstOrDefault(m => Plain(m) == args.Length)
            ?? ms.FirstOrDefault(m => Plain(m) == 1 && args.Length > 1)
            ?? ms.FirstOrDefault(m => Plain(m) > args.Length && m.GetParameters()
                .Where(p => p.ParameterType != typeof(Action)).Skip(args.Length).All(p => p.IsOptional));
    }

    // Action parameters get a callback that prints its name, as a caller's code would react.
    static object[] Args(object t, MethodInfo m, string[] args)
    {
        var ps = m.GetParameters();
        var values = new object[ps.Length];
        bool whole = Plain(m) == 1;
        int a = 0;
        for (int i = 0; i < ps.Length; i++)
        {
            string pname = ps[i].Name;
            if (ps[i].ParameterType == typeof(Action))
            {
                values[i] = (Action)(() => Console.WriteLine("[Callback] " + pname));
            }
            else if (a < args.Length)
            {
                values[i] = Convert(t, ps[i].ParameterType, whole ? string.Join(" ", args) : args[a++]);
            }
            else
            {
                values[i] = ps[i].DefaultValue;
            }
        }
        return values;
    }

    // int/float/bool/string/enum; an object of another type is picked by index from the target's own array or list of it.
    static object Convert(object t, Type type, string s)
    {
        if (type == typeof(string))
        {
            return s;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, s, true);
        }
        if (type.IsPrimitive)
        {
            return System.Convert.ChangeType(s, type, Inv);
        }
        for (Type ty = t?.GetType(); ty != null; ty = ty.BaseType)
        {
            foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.FieldType == type.MakeArrayType() || f.FieldType == typeof(List<>).MakeGenericType(type))
                {
                    return ((IList)f.GetValue(t))[int.Parse(s)];
                }
            }
        }
        throw new ArgumentException("cannot pass " + s + " as " + type.Name);
    }

    static string Describe(object r) => r switch
    {
        null => "null",
        string s => s,
        IFormattable f => f.ToString(null, Inv),
        UnityEngine.Object o => o.name,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]",
        _ when r.GetType().IsPrimitive => r.ToString(),
        _ => "{" + string.Join(", ", r.GetType().GetFields().Select(f => f.Name + "=" + Describe(f.GetValue(r)))) + "}"
    };

    static void Swipe(string dir)
    {
        Vector2 v = dir switch
        {
            "left" => new Vector2(-300, 0),
            "right" => new Vector2(300, 0),
            "up" => new Vector2(0, 300),
            "down" => new Vector2(0, -300),
            _ => throw new ArgumentException("left, right, up or down")
        };
        var swipe = Active().Select(a => a.g.GetComponent<SwipeController>()).FirstOrDefault(s => s != null && s.enabled);
        if (swipe == null)
        {
            Console.WriteLine("[Host] nothing to swipe on");
            return;
        }
        var data = new PointerEventData { pressPosition = new Vector2(540, 960) };
        data.position = new Vector2(540 + v.x / 2, 960 + v.y / 2);
        swipe.OnDrag(data);
        data.position = new Vector2(540 + v.x, 960 + v.y);
        swipe.OnDrag(data);
        swipe.OnEndDrag(data);
    }

    static string F(float f) => f.ToString("0.###", Inv);

    static void Show()
    {
        if (ResourceManager.Instance != null)
        {
            Console.WriteLine("[Show] panel " + ResourceManager.Instance.GetCurrentPanel());
        }
        var mixer = AudioManager.Instance?.mixer;
        var volumes = mixer == null ? new string[0] : mixer.FindMatchingGroups("")
            .Select(m => mixer.GetFloat(m.name, out float v) ? m.name + " " + F(v) : null).Where(v => v != null).ToArray();
        if (volumes.Length > 0)
        {
            Console.WriteLine("  Mixer: " + string.Join(", ", volumes));
        }
        foreach (var (g, path) in Active())
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                string v = c switch
                {
                    TMP_Text t when t.enabled && t.text != "" => "\"" + t.text.Replace("\n", "\\n") + "\"",
                    Text t when t.enabled && t.text != "" => "\"" + t.text.Replace("\n", "\\n") + "\"",
                    Image i when i.sprite != null || i.fillAmount != 1 =>
                        ((i.sprite != null ? "sprite " + i.sprite.name + " " : "") + (i.fillAmount != 1 ? "fill " + F(i.fillAmount) : "")).Trim(),
                    Slider s => "value " + F(s.value),
                    Button b when !b.interactable => "disabled",
                    TMP_Dropdown d => "[" + string.Join(", ", d.options.Select(o => o.text)) + "] " + d.value,
                    SpriteRenderer r when r.sprite != null => "sprite " + r.sprite.name,
                    AudioSource a when a.isPlaying => "playing " + a.clip?.name,
                    _ => null
                };
                if (v != null)
                {
                    Console.WriteLine("  " + (c is SpriteRenderer ? path : "") + g.name + ": " + v);
                }
            }
        }
    }

    // `gui` runs its frame, then prints that pass; `gui click TEXT [N]` (N-th such button, from 1); `gui type N TEXT` (N: entry number).
    static void Gui(string[] w)
    {
        var entries = GUI.StandIn.Entries;
        if (w.Length > 2 && w[1] == "click")
        {
            string[] t = w.Skip(2).ToArray();
            int n = 1;
            if (t.Length > 1 && int.TryParse(t[^1], out int k))
            {
                n = k;
                t = t[..^1];
            }
            string text = string.Join(" ", t);
            GUI.StandIn.Click(text, n - 1);
            Engine.Step();
            if (entries.Count(e => e.Kind == "Button" && e.Text == text) < n && !entries.Any(e => e.Kind == "Toolbar" && e.Text.Contains(text)))
            {
                Console.WriteLine("[Host] no button " + text);
            }
        }
        else if (w.Length > 2 && w[1] == "type")
        {
            int n = int.Parse(w[2]);
            if (n < 1 || n > entries.Count || entries[n - 1].Kind != "TextField")
            {
                Console.WriteLine("[Host] entry " + n + " is no text field");
                return;
            }
            GUI.StandIn.Type(entries.Take(n - 1).Count(e => e.Kind == "TextField"), string.Join(" ", w.Skip(3)));
            Engine.Step();
        }
        else
        {
            Engine.Step();
            for (int i = 0; i < entries.Count; i++)
            {
                Console.WriteLine("  " + (i + 1) + ". " + entries[i]);
            }
        }
    }

    // Stand-in switches a player can flip: ads fill, rewarded video closed early, Unity Ads result.
    static void Set(string name, string value)
    {
        int dot = name.LastIndexOf('.');
        Type type = new[] { typeof(GoogleMobileAds.Api.AdsStandIn), typeof(UnityEngine.Advertisements.Advertisement) }
            .FirstOrDefault(t => dot > 0 && t.Name == name.Substring(0, dot));
        FieldInfo f = type?.GetField(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
        if (f == null)
        {
            Console.WriteLine("[Host] no switch " + name);
            return;
        }
        f.SetValue(null, Convert(null, f.FieldType, value));
    }
}
