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
            // missing art: the wheel's power-spin badges (psv 1 and 2)
            game.GetComponent<Game>().wheel.GetComponent<Wheel>().powerValSprite = new[] { new Sprite(), new Sprite() };
            // the right panel holds the triple seats and lists its ten tabs (a scene list, empty under placeholders)
            Transform panel = game.GetComponent<Game>().rightPanel.transform;
            game.GetComponent<Game>().tripleBetContainer.transform.SetParent(panel);
            panel.GetComponent<tripleNumberPanelSwitch>().tabs = Enumerable.Range(0, 10).Select(i => panel.Find("Tab" + i).gameObject).ToArray();
            // the code also finds the panel by its scene name, and marks its ten tab headers (a scene list)
            panel.name = "RightPanel";
            panel.GetComponent<tripleNumberPanelSwitch>().tripleBetTabHeader = Enumerable.Range(0, 10).Select(i => panel.Find("TabHeader" + i).gameObject).ToArray();
            RandomBetButtons(game.GetComponent<Game>(), 3);
            GroupButtons(game, 2, 3);
            game.GetComponent<Game>().gamePlayHis = HistorySlots(game, 18);
        });
        SceneManager.RegisterScene("GameDC", () =>
        {
            GameObject game = new GameObject("DC1");
            game.AddComponent<RectTransform>();
            game.AddComponent<GameDC>();
            // missing art: the wheel's power-spin badges (psv 1 and 2)
            game.GetComponent<GameDC>().wheel.GetComponent<WheelDC>().powerValSprite = new[] { new Sprite(), new Sprite() };
            game.GetComponent<GameDC>().gamePlayHis = HistorySlots(game, 12);
            RandomBetButtons(game.GetComponent<GameDC>(), 2);
            GroupButtons(game, 2);
        });
    }

    // Each section's random-bet buttons "randBet<section>_<seats>", for 5 and 10 random seats (scene lists,
    // empty under placeholders): fields randBetBtns<section> and randBetChips<section>.
    static void RandomBetButtons(MonoBehaviour game, int sections)
    {
        int[] seats = { 5, 10 };
        for (int s = 1; s <= sections; s++)
        {
            game.GetType().GetField("randBetChips" + s).SetValue(game, seats);
            game.GetType().GetField("randBetBtns" + s).SetValue(game, seats.Select(n =>
            {
                GameObject b = new GameObject("randBet" + s + "_" + n);
                b.transform.SetParent(game.transform);
                return b.AddComponent<Button>();
            }).ToArray());
        }
    }

    // The boards' row and column buttons "row<section>_<digit>" / "col<section>_<digit>", each with its
    // info text (scene lists, empty under placeholders).
    static void GroupButtons(GameObject game, params int[] sections)
    {
        foreach (int s in sections)
            for (int n = 0; n < 10; n++)
                foreach (bool row in new[] { true, false })
                {
                    GameObject b = new GameObject((row ? "row" : "col") + s + "_" + n);
                    b.transform.SetParent(game.transform);
                    GroupBtnScript g = b.AddComponent<GroupBtnScript>();
                    g.section = s;
                    g.row = row;
                    g.groupName = n.ToString();
                }
    }

    // The history strip's slots, rows of six (a scene list, empty under placeholders).
    static Text[] HistorySlots(GameObject game, int n)
    {
        return Enumerable.Range(0, n).Select(i =>
        {
            GameObject slot = new GameObject("gamePlayHis" + i);
            slot.transform.SetParent(game.transform);
            return slot.AddComponent<Text>();
        }).ToArray();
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
                // A placeholder without the script gets it, as its GetComponent<T>() would (DESIGN.md "Placeholders" 2).
                GameObject target = Find(w[1]);
                Component c = target.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == tm[0])
                    ?? (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes)
                        .MakeGenericMethod(typeof(UIManager).Assembly.GetTypes().First(x => x.Name == tm[0])).Invoke(target, null);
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

    // A path is walked from an active root with transform.Find, which makes the missing children of a
    // placeholder there (DESIGN.md "Placeholders" 2), not under a second root.
    static GameObject Find(string path)
    {
        string[] p = path.Split(new[] { '/' }, 2);
        GameObject go = p.Length < 2 ? null : PlayerLoop.Roots.Where(r => r.name == p[0] && r.activeInHierarchy)
            .Select(r => r.transform.Find(p[1])).FirstOrDefault(t => t != null)?.gameObject;
        go = go ?? GameObject.Find(path);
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
