// The start: does the engine's part around the game (scenes, frame loop, input) and no more.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays the scenes of SceneName with the components their root objects carry, runs frames at about 30 a second,
    /// and reads commands from standard input, one a line: click &lt;path&gt;, key &lt;KeyCode&gt;, type &lt;path&gt; &lt;text&gt;,
    /// wait &lt;frames&gt;, screen, scene &lt;name&gt;, add &lt;ClassName&gt;, quit. The end of input quits.
    /// </summary>
    public static class Program
    {
        const int FramesPerSecond = 30;

        /// <summary>Each scene: its root objects and the classes of the components each carries.</summary>
        static readonly Dictionary<string, string[][]> SceneTable = new Dictionary<string, string[][]>
        {
            { "Opening", new[]
                {
                    new[] { "Game", "Game", "Model", "LoadDB", "LocalizationFont", "CoroutineLauncher", "HeroTrimming" },
                    new[] { "OpeningCtrl", "OpeningCtrl" },
                    new[] { "OpeningTop", "OpeningTop" },
                } },
            { "Home", new[]
                {
                    new[] { "Ctrl (Home)", "Home.HomeCtrl" },
                    new[] { "Directional light", "UnityEngine.Light" },
                    new[] { "AOEPathFinder", "AOEPathFinder", "AstarPath" },
                } },
            { "Battle", new[]
                {
                    new[] { "BattleCtrl", "Battle.BattleCtrl" },
                    new[] { "World" },
                    new[] { "World/Ground", "BattleMapLoader" },
                    new[] { "World/Objects" },
                    new[] { "AOEPathFinder", "AOEPathFinder", "AstarPath" },
                    new[] { "Main Camera", "Battle.BattleCamera" },
                    new[] { "Directional light", "UnityEngine.Light" },
                } },
            { "RebootTrampoline", new[] { new[] { "RebootController", "RebootController" } } },
            { "Cleanup", new[] { new[] { "CleanupCtrl", "CleanupCtrl" } } },
            { "TestBattleSetting", new[] { new[] { "TestBattleSettingSceneNode", "TestBattleSettingSceneNode" } } },
            { "Title", new string[0][] },
            { "Simple", new[]
                {
                    new[] { "SceneSimple", "SceneSimple" },
                    new[] { "SceneSimpleCtrl", "SceneSimpleCtrl" },
                } },
        };

        /// <summary>
        /// The screens whose prefab is named otherwise than their class; any other prefab carries the class named as the
        /// prefab (or that name with Ctrl, Screen or a leading UI), as the project names them.
        /// </summary>
        static readonly Dictionary<string, string> PrefabTable = new Dictionary<string, string>
        {
            { "TermsUI", "TermsCtrl" },
            { "TechnologyScreen", "TechnologyTreeScreen" },
            { "BuildMenuUI", "HomeBuildMenuUI" },
            { "HorizontalListDialog", "HomeHorizontalListUI" },
            { "BattleRobLoseResultUI", "BattleRobLoseResultScreen" },
            { "CiviDetail", "CivilizationDetail" },
        };

        /// <summary>
        /// What the prefabs hold beyond their own component: objects under them (a path; "" for the prefab itself) with a
        /// component each carries and, where given, the event list of that component and the method that the event calls, of
        /// the nearest of the game's components above it (the prefab's own, or a part's such as a deck member's). A path
        /// alone moves the object named last under the one before it, where the prefab has it there.
        /// </summary>
        static readonly Dictionary<string, string[][]> PrefabParts = new Dictionary<string, string[][]>
        {
            { "RegisterUI", new[]
                {
                    new[] { "background/root", "UIWidget" },
                    new[] { "inputArea", "UIEventTrigger", "onSelect", "OnSelectInputText" },
                    new[] { "inputArea", "UIEventTrigger", "onDeselect", "OnDeselectInputText" },
                    new[] { "confirmButton", "UIButtonEvent", "onClick", "OnConfirmClicked" },
                } },
            { "CivilizationFirstSelectScreen", new[] { new[] { "background/root", "UIWidget" } } },
            { "CiviDetail", new[] { new[] { "background/root", "UIWidget" } } },
            { "CivilizationFirstSelectCell", new[] { new[] { "button", "UIButtonEvent", "onClick", "OnCellClicked" } } },
            { "CommonDialog", new[]
                {
                    new[] { "button0", "UIButtonEvent", "onClick", "OnButton0Click" },
                    new[] { "button1", "UIButtonEvent", "onClick", "OnButton1Click" },
                    new[] { "button2", "UIButtonEvent", "onClick", "OnButton2Click" },
                } },
            { "LoadingScreen", new[] { new[] { "background/root", "UIWidget" } } },
            { "NotificationBanner", new[] { new[] { "", "BoxCollider" } } },
            { "HomeTopUI", Clicks("deckButton:OnClickDeck, secretBoxButton:OnClickSecretBox", new[] { "", "LeftBadgesUpdate" }) },
            { "DeckScreen", Clicks("nameEditButton:OnClickEditName, recommendedButton:OnClickRecommended, leftArrowButton:LeftArrowButtonClick, " +
                "rightArrowButton:RightArrowButtonClick, switchButton:OnSwitchInfoClick, detailButton:OnEffectDetailInfoClick, " +
                "batchTrainingButton:OnBatchTrainingSoldierClick", new[] { "nameEditInput", "UIInput", "onSubmit", "OnSubmitEditName" }) },
            { "DeckPanel", Clicks("addDeck:OnAddButtonClick, " + string.Join(", ", Enumerable.Range(0, 4).Select(i => string.Format(
                "deckMembers {0}/emptyHeroButton:OnHeroClick, deckMembers {0}/heroButton:OnHeroClick, deckMembers {0}/soldierButton:OnSoldierClick", i)))) },
            { "HeroListScreen", Clicks("btnArrowLeft:LeftArrowClick, btnArrowRight:RightArrowClick, heroTexture:OnHeroSelectClick, " +
                "sortButton:SortButtonClick, detailButton:StatusDetailClick, skillButtonIcon:StatusSkillClick, leftButton:LeftButtonClick, " +
                "rightButton:RightButtonClick", new[] { "background/root", "UIWidget" }, new[] { "scrollView/circularContent" }) },
            { "HomeMenuDialog", Clicks("heroListButton:OnHeroListClick, compositionButton:OnCompositionClick, gachaButton:OnSecretBoxClick, " +
                "deckButton:OnDeckClick") },
            { "HeroDetail", Clicks("footerButtons/sellButton:OnSellClick, footerButtons/enchantButton:OnEnchantClick") },
        };

        /// <summary>The parts of a prefab's buttons ("path:method, ...": the button's onClick calls the method), then the others.</summary>
        static string[][] Clicks(string buttons, params string[][] others)
        {
            return buttons.Split(',').Select(b => b.Trim().Split(':')).Select(b => new[] { b[0], "UIButtonEvent", "onClick", b[1] })
                .Concat(others).ToArray();
        }

        static Assembly game;
        static Type[] gameTypes;
        static int waitFrames;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            game = Assembly.Load("Assembly-CSharp");
            SetLocalServer();
            Resources.PrefabComponents = PrefabComponents;
            Resources.PrefabContent = PrefabContent;
            RegisterScenes();
            var first = Enum.GetNames(SceneType()).First(n => Convert.ToInt32(Enum.Parse(SceneType(), n)) == 0);
            Engine.LoadScene(first);

            var lines = new Queue<string>();
            bool inputEnded = false;
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lock (lines)
                    {
                        lines.Enqueue(line);
                    }
                }
                lock (lines)
                {
                    inputEnded = true;
                }
            });
            reader.IsBackground = true;
            reader.Start();

            var clock = Stopwatch.StartNew();
            long frame = 0;
            bool quit = false;
            while (!quit && !Engine.QuitRequested)
            {
                while (waitFrames == 0 && !quit)
                {
                    string line = null;
                    bool ended;
                    lock (lines)
                    {
                        if (lines.Count > 0)
                        {
                            line = lines.Dequeue();
                        }
                        ended = inputEnded && lines.Count == 0 && line == null;
                    }
                    if (ended)
                    {
                        quit = true;
                    }
                    else if (line == null)
                    {
                        break;
                    }
                    else
                    {
                        try
                        {
                            quit = Run(line.Trim());
                        }
                        catch (Exception e)
                        {
                            Report(line + ": " + e);
                        }
                    }
                }
                if (quit)
                {
                    break;
                }
                try
                {
                    Engine.Frame();
                }
                catch (Exception e)
                {
                    Report("frame " + Time.frameCount + ": " + e);
                }
                if (waitFrames > 0)
                {
                    waitFrames--;
                }
                frame++;
                long due = frame * 1000 / FramesPerSecond;
                long now = clock.ElapsedMilliseconds;
                if (due > now)
                {
                    Thread.Sleep((int)(due - now));
                }
            }
            Engine.Shutdown();
            Console.Out.Flush();
            return 0;
        }

        static Type SceneType()
        {
            return game.GetType("SceneName", true);
        }

        /// <summary>Points the client at the server on this machine: ApiEndPoint.server = Server.Localhost.</summary>
        static void SetLocalServer()
        {
            var endPoint = game.GetType("ApiEndPoint");
            var field = endPoint == null ? null : endPoint.GetField("server", BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                Report("ApiEndPoint.server is not built: the server address is left as it is");
                return;
            }
            field.SetValue(null, Enum.Parse(field.FieldType, "Localhost"));
        }

        static string PrefabName(string path)
        {
            return path.Substring(Math.Max(path.LastIndexOf('/'), path.LastIndexOf('|')) + 1);
        }

        static Type[] PrefabComponents(string path)
        {
            string name = PrefabName(path);
            string className;
            var names = PrefabTable.TryGetValue(name, out className)
                ? new[] { className }
                : new[] { name, name + "Ctrl", name + "Screen", "UI" + name };
            foreach (var n in names)
            {
                var t = (gameTypes ?? (gameTypes = game.GetTypes())).FirstOrDefault(c => c.Name == n && !c.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(c));
                if (t != null)
                {
                    return new[] { t };
                }
            }
            return null;
        }

        static void PrefabContent(string path, GameObject prefab)
        {
            string[][] parts;
            if (!PrefabParts.TryGetValue(PrefabName(path), out parts))
            {
                return;
            }
            foreach (var part in parts)
            {
                if (part.Length == 1)
                {
                    // An object that stands under another: the blank child of that name moves there.
                    int slash = part[0].LastIndexOf('/');
                    var child = prefab.transform.Find(part[0].Substring(slash + 1));
                    var parent = slash < 0 ? null : prefab.transform.Find(part[0].Substring(0, slash));
                    if (child == null || parent == null)
                    {
                        Report("prefab " + path + ": " + part[0] + " is not there");
                        continue;
                    }
                    child.SetParent(parent, false);
                    continue;
                }
                var holder = part[0].Length == 0 ? prefab.transform : prefab.transform.Find(part[0]);
                var type = new[] { game, typeof(UIButton).Assembly, typeof(Component).Assembly }
                    .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == part[1] && typeof(Component).IsAssignableFrom(t));
                int last = part[0].LastIndexOf('/');
                var above = last < 0 ? prefab.transform : prefab.transform.Find(part[0].Substring(0, last));
                if (holder == null && above != null && type != null && part.Length == 4)
                {
                    // A button that no field names: the prefab has it all the same.
                    holder = new GameObject(part[0].Substring(last + 1)).transform;
                    holder.SetParent(above, false);
                    holder.gameObject.AddComponent(type);
                }
                var target = part.Length < 4 || holder == null ? null : Target(holder, part[3]);
                if (holder == null || type == null || (part.Length == 4 && target == null))
                {
                    Report("prefab " + path + ": " + string.Join(" ", part) + " is not there");
                    continue;
                }
                var component = holder.gameObject.GetComponent(type);
                if (part.Length == 4)
                {
                    ((List<EventDelegate>)type.GetField(part[2]).GetValue(component)).Add(new EventDelegate(target, part[3]));
                }
            }
        }

        /// <summary>The game's component nearest above the object (on it, then on its parents up to the prefab) with the method.</summary>
        static MonoBehaviour Target(Transform holder, string method)
        {
            for (var t = holder; t != null; t = t.parent)
            {
                var m = t.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().Assembly == game && c.GetType().GetMethod(method) != null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        static void RegisterScenes()
        {
            foreach (var name in Enum.GetNames(SceneType()))
            {
                int index = Convert.ToInt32(Enum.Parse(SceneType(), name));
                string[][] roots;
                if (!SceneTable.TryGetValue(name, out roots))
                {
                    roots = new string[0][];
                }
                var objects = new List<KeyValuePair<string, Type[]>>();
                foreach (var root in roots)
                {
                    var types = new List<Type>();
                    if (root[0] == "Main Camera")
                    {
                        types.Add(typeof(Camera));
                    }
                    foreach (var className in root.Skip(1))
                    {
                        var t = FindComponentType(className);
                        if (t == null)
                        {
                            Report("scene " + name + ": class " + className + " is not built; the object " + root[0] + " goes without it");
                        }
                        else
                        {
                            types.Add(t);
                        }
                    }
                    objects.Add(new KeyValuePair<string, Type[]>(root[0], types.ToArray()));
                }
                // Every scene has its camera, tagged as the main one.
                if (!objects.Any(o => o.Key == "Main Camera"))
                {
                    objects.Add(new KeyValuePair<string, Type[]>("Main Camera", new[] { typeof(Camera) }));
                }
                Engine.RegisterScene(index, name, objects);
            }
        }

        static Type FindComponentType(string className)
        {
            var t = game.GetType(className) ?? game.GetReferencedAssemblies().Select(a => Assembly.Load(a).GetType(className)).FirstOrDefault(c => c != null);
            return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
        }

        static void Report(string message)
        {
            Console.WriteLine("! " + message);
            Console.Out.Flush();
        }

        /// <summary>Runs one command; true to quit.</summary>
        static bool Run(string line)
        {
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
            {
                return false;
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "quit":
                    return true;
                case "click":
                    Click(rest);
                    break;
                case "key":
                    Key(rest);
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "wait":
                    int frames;
                    if (int.TryParse(rest, out frames) && frames >= 0)
                    {
                        waitFrames = frames;
                    }
                    else
                    {
                        Report("wait needs a number of frames");
                    }
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "scene":
                    Application.LoadLevel(rest);
                    break;
                case "add":
                    Add(rest);
                    break;
                default:
                    Report("unknown command: " + command);
                    break;
            }
            Console.Out.Flush();
            return false;
        }

        /// <summary>The active object at a path of names from a root, such as "UI Root/Camera/Button".</summary>
        static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var root in Engine.RootObjects())
            {
                if (root.name == parts[0] && root.activeInHierarchy)
                {
                    var found = FindBelow(root.transform, parts, 1);
                    if (found != null)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        static Transform FindBelow(Transform t, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return t;
            }
            foreach (Transform child in t)
            {
                if (child.name == parts[index] && child.gameObject.activeInHierarchy)
                {
                    var found = FindBelow(child, parts, index + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        static void Click(string path)
        {
            var go = Find(path);
            if (go == null)
            {
                Report("no active object at " + path);
                return;
            }
            UICamera.hoveredObject = go;
            UICamera.selectedObject = go;
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        static void Key(string name)
        {
            KeyCode key;
            try
            {
                key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            }
            catch (ArgumentException)
            {
                Report("no key named " + name);
                return;
            }
            Engine.PressKey(key);
        }

        /// <summary>type &lt;path&gt; &lt;text&gt;: the path is the longest start of the line that names an active object.</summary>
        static void TypeText(string rest)
        {
            for (int i = rest.Length; i > 0; i--)
            {
                if (i < rest.Length && rest[i] != ' ')
                {
                    continue;
                }
                var go = Find(rest.Substring(0, i));
                if (go == null)
                {
                    continue;
                }
                var input = go.GetComponents<UIInput>().FirstOrDefault();
                if (input == null)
                {
                    Report("no input at " + rest.Substring(0, i));
                    return;
                }
                // As a person does: select the input, type, submit and leave it.
                UICamera.selectedObject = go;
                input.value = i < rest.Length ? rest.Substring(i + 1) : "";
                input.Submit();
                UICamera.selectedObject = null;
                return;
            }
            Report("no active object at the start of: " + rest);
        }

        /// <summary>Prints the active hierarchy, one object a line, indented, with the text of each visible label.</summary>
        static void PrintScreen()
        {
            var text = new StringBuilder();
            foreach (var root in Engine.RootObjects())
            {
                if (Shown(root))
                {
                    Print(root.transform, 0, text);
                }
            }
            text.Append("--");
            Console.WriteLine(text.ToString());
        }

        /// <summary>Active, and not hidden from the hierarchy.</summary>
        static bool Shown(GameObject go)
        {
            return go.activeInHierarchy && (go.hideFlags & HideFlags.HideInHierarchy) == 0;
        }

        static void Print(Transform t, int depth, StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(t.name);
            var label = t.gameObject.GetComponents<UILabel>().FirstOrDefault();
            if (label != null && label.enabled && label.finalAlpha > 0f)
            {
                text.Append(" \"").Append((label.text ?? "").Replace("\n", "\\n")).Append('"');
            }
            text.Append('\n');
            foreach (Transform child in t)
            {
                if (Shown(child.gameObject))
                {
                    Print(child, depth + 1, text);
                }
            }
        }

        static void Add(string className)
        {
            var t = FindComponentType(className);
            if (t == null)
            {
                Report("no component class named " + className);
                return;
            }
            Engine.AddObject(t.Name, t);
        }
    }
}
