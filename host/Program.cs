// The Unity player's part, as a console program (a stand-in for the player, not the game):
// registers each scene's root objects and the scripts on them, loads the first scene, runs
// frames in real time and turns lines typed on standard input into input.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void RegisterScenes()
    {
        SceneManager.RegisterScene("loader", () => new GameObject("Loader").AddComponent<Loader>());
        SceneManager.RegisterScene("wheel", () =>
        {
            GameObject cam = new GameObject("Main Camera");
            cam.AddComponent<Galnevio.SFSConnect>();
            cam.AddComponent<AudioManager>();
            cam.AddComponent<AssetLoader>();
            cam.AddComponent<LoginController>();
            cam.AddComponent<Galnevio.GameController>();
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<UIManager>();
            canvas.AddComponent<GameManager>();
        });
        SceneManager.RegisterScene("Game90", () =>
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject game = new GameObject("TC1");
            game.transform.SetParent(canvas.transform);
            game.AddComponent<RectTransform>();
            game.AddComponent<Game>();
        });
        SceneManager.RegisterScene("GameDC", () =>
        {
            GameObject game = new GameObject("DC1");
            game.AddComponent<RectTransform>();
            game.AddComponent<GameDC>();
        });
    }

    public static int Main()
    {
        RegisterScenes();
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        SceneManager.LoadScene("loader");
        DateTime resume = DateTime.Now;
        while (!PlayerLoop.QuitRequested)
        {
            PlayerLoop.Frame();
            Thread.Sleep(33);
            if (DateTime.Now < resume) continue;
            string line;
            if (lines.TryTake(out line))
            {
                string[] w = Split(line.Trim());
                if (w.Length == 0) continue;
                if (w[0] == "quit") break;
                if (w[0] == "wait") { resume = DateTime.Now.AddSeconds(double.Parse(w[1])); continue; }
                try { Do(w); } catch (Exception e) { Console.WriteLine("host: " + (e.InnerException ?? e).Message); }
            }
            else if (lines.IsCompleted) break;
        }
        return 0;
    }

    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "call":
                string[] cm = w[2].Split(new[] { ' ' }, 2);
                string[] tm = cm[0].Split('.');
                Component c = Find(w[1]).GetComponents<Component>().First(x => x.GetType().Name == tm[0]);
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .First(x => x.Name == tm[1] && x.GetParameters().Length == (cm.Length > 1 ? cm[1].Split(' ').Length : 0));
                string[] a = cm.Length > 1 ? cm[1].Split(' ') : new string[0];
                m.Invoke(c, m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, a[i])
                    : Convert.ChangeType(a[i], p.ParameterType)).ToArray());
                break;
            case "click":
            case "rclick":
                GameObject go = Find(w[1]);
                var ev = new PointerEventData(EventSystem.current);
                ev.button = w[0] == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right;
                foreach (IPointerClickHandler h in go.GetComponents<Component>().OfType<IPointerClickHandler>()) h.OnPointerClick(ev);
                break;
            case "type":
                Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
                break;
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                break;
            case "screen":
                foreach (GameObject r in PlayerLoop.Roots) Print(r.transform, r.name);
                break;
            default:
                Console.WriteLine("host: unknown command " + w[0]);
                break;
        }
    }

    // Command, object path (in quotes when it holds spaces), then the rest of the line.
    static string[] Split(string line)
    {
        Match m = Regex.Match(line, "^(\\S*)\\s*(\"[^\"]*\"|\\S*)\\s*(.*)$");
        return new[] { m.Groups[1].Value, m.Groups[2].Value.Trim('"'), m.Groups[3].Value }.Where(x => x != "").ToArray();
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new Exception("no object " + path);
        return go;
    }

    // Looks a component up without the placeholder rule adding one.
    static T Get<T>(Transform t) where T : Component
    {
        return t.GetComponents<Component>().OfType<T>().FirstOrDefault();
    }

    static void Print(Transform t, string path)
    {
        if (!t.gameObject.activeSelf) return;
        string s = path;
        Text text = Get<Text>(t);
        if (text != null && !string.IsNullOrEmpty(text.text)) s += " \"" + text.text + "\"";
        InputField input = Get<InputField>(t);
        if (input != null) s += " [" + input.text + "]";
        Toggle toggle = Get<Toggle>(t);
        if (toggle != null) s += toggle.isOn ? " (on)" : " (off)";
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }
}
