// The player: does the host's part of the app. It builds what the app's scene holds (the NGUI root
// "UI Root/_Root" and one object carrying AppController and dbAccess), runs frames in real time, and
// reads typed commands, one a line, in place of touches:
//   screen                              prints the active UI under "UI Root"
//   send <object path> <method> [arg]   GameObject.SendMessage, as an NGUI button's onClick does (an
//                                       argument that is an object's path passes that object)
//   set <object path> <text>            types into a UIInput (or sets a toggle, popup list or slider)
//   key Escape                          the phone's back key
//   wait <seconds>                      runs frames
//   quit
// Paths are as "screen" prints them; "name#2" picks the third of several same-named siblings.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace VocaPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            BuildScene();

            BlockingCollection<string> commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            while (!EngineLoop.QuitRequested)
            {
                EngineLoop.Run(EngineLoop.FrameSeconds);
                if (commands.TryTake(out string command) && !Run(command.Trim())) break;
            }
            if (!EngineLoop.QuitRequested) Application.Quit();
            return 0;
        }

        /// <summary>What the app's scene holds before anything runs.</summary>
        public static void BuildScene()
        {
            GameObject uiRoot = new GameObject("UI Root");
            new GameObject("_Root").transform.SetParent(uiRoot.transform);

            GameObject app = new GameObject("AppController");
            app.SetActive(false);
            app.AddComponent<AppController>();
            app.AddComponent<dbAccess>();
            app.SetActive(true);
        }

        /// <summary>Runs one command; false when the player should stop.</summary>
        public static bool Run(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            Console.WriteLine("> " + command);
            switch (words[0])
            {
                case "screen":
                    Console.WriteLine(ScreenText());
                    return true;
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return true;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    return true;
                case "send":
                case "set":
                    GameObject target = null;
                    int k = words.Length;
                    while (--k > 1 && (target = Find(string.Join(" ", words.Skip(1).Take(k - 1)))) == null) { }
                    if (target == null)
                    {
                        Console.WriteLine("no such object");
                        return true;
                    }
                    string rest = string.Join(" ", words.Skip(k));
                    WaitForInput();
                    if (words[0] == "set") Set(target, rest);
                    else
                    {
                        int space = rest.IndexOf(' ');
                        string arg = space < 0 ? null : rest.Substring(space + 1);
                        // An argument that is an object's path passes that object, as a button that hands one on.
                        target.SendMessage(space < 0 ? rest : rest.Substring(0, space), arg == null ? null : (object)Find(arg) ?? arg);
                    }
                    return true;
                case "quit":
                    Application.Quit();
                    return false;
                default:
                    Console.WriteLine("commands: screen, send <path> <method> [arg], set <path> <text>, key Escape, wait <seconds>, quit");
                    return true;
            }
        }

        /// <summary>A person waits while the app blocks input (a transition or an animation).</summary>
        static void WaitForInput()
        {
            if (!EngineLoop.RunUntil(() => !Blocker.IsOpened, 10f)) Console.WriteLine("(input is still blocked)");
        }

        static void Set(GameObject target, string text)
        {
            if (target.GetComponent<UIInput>() is UIInput input) input.value = text;
            else if (target.GetComponent<UIToggle>() is UIToggle toggle) toggle.value = bool.Parse(text);
            else if (target.GetComponent<UIPopupList>() is UIPopupList popup) popup.value = text;
            else if (target.GetComponent<UIProgressBar>() is UIProgressBar bar) bar.value = float.Parse(text, CultureInfo.InvariantCulture);
            else Console.WriteLine("nothing to type into");
        }

        /// <summary>Finds an object by its path from a scene root, as "screen" prints it.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            Transform t = EngineLoop.SceneRoots().Where(r => r.name == parts[0]).Select(r => r.transform).FirstOrDefault();
            foreach (string part in parts.Skip(1))
            {
                if (t == null) return null;
                int hash = part.LastIndexOf('#');
                string name = hash > 0 ? part.Substring(0, hash) : part;
                int index = hash > 0 && int.TryParse(part.Substring(hash + 1), out int n) ? n : 0;
                t = t.Cast<Transform>().Where(c => c.name == name).Skip(index).FirstOrDefault();
            }
            return t == null ? null : t.gameObject;
        }

        /// <summary>The active UI as an indented tree: each object's path and what it shows.</summary>
        public static string ScreenText()
        {
            StringBuilder sb = new StringBuilder("=== screen ===\n");
            GameObject root = EngineLoop.SceneRoots().FirstOrDefault(r => r.name == "UI Root");
            if (root != null) Describe(root.transform, root.name, 0, sb);
            return sb.Append("=== end ===").ToString();
        }

        static void Describe(Transform t, string path, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            sb.Append(' ', depth * 2).Append(path).Append(Shows(t.gameObject)).Append('\n');
            Transform[] children = t.Cast<Transform>().ToArray();
            foreach (Transform child in children)
            {
                int same = children.Count(c => c.name == child.name);
                string name = same > 1 ? child.name + "#" + children.Where(c => c.name == child.name).ToList().IndexOf(child) : child.name;
                Describe(child, path + "/" + name, depth + 1, sb);
            }
        }

        static string Shows(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UIWidget hidden && !hidden.enabled)
                {
                    sb.Append("  off");
                    continue;
                }
                switch (c)
                {
                    case UILabel l when l.text.Length > 0: sb.Append("  \"").Append(l.text.Replace("\n", "\\n")).Append('"'); break;
                    case UISprite s when s.spriteName.Length > 0: sb.Append("  sprite:").Append(s.spriteName); break;
                    case UI2DSprite s when s.sprite2D != null: sb.Append("  sprite:").Append(s.sprite2D.name); break;
                    case UITexture tex when tex.mainTexture != null: sb.Append("  texture:").Append(tex.mainTexture.width).Append('x').Append(tex.mainTexture.height); break;
                    case UIButton b when b.normalSprite.Length > 0: sb.Append("  button:").Append(b.normalSprite); break;
                    case UIInput i: sb.Append("  input:\"").Append(i.value).Append('"'); break;
                    case UIToggle tg: sb.Append("  toggle:").Append(tg.value ? "on" : "off"); break;
                    case UIPopupList p: sb.Append("  popup:").Append(p.value); break;
                    case UIProgressBar bar: sb.Append("  value:").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture)); break;
                    case TMPro.TextMeshPro tmp when !string.IsNullOrEmpty(tmp.text): sb.Append("  \"").Append(tmp.text.Replace("\n", "\\n")).Append('"'); break;
                    case WebViewController w: sb.Append("  web:").Append(w.url).Append("  page:\"").Append(w.PageText).Append('"'); break;
                }
            }
            return sb.ToString();
        }
    }
}
