// The host: builds what the scene and the screen prefabs would hold, starts the main menu, then
// reads one command a line from standard input, runs it and prints what happened and the screen.
// Argument: the PlayerPrefs file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UFE3D;

public static class Program
{
    /// <summary>
    /// Index i is both the weapon's button on the scroll panel, placed at x = 300 * i, and its
    /// price of 100 * i coins, so Sword costs 0 and Trident, index 8, costs 800.
    /// </summary>
    static readonly string[] WeaponNames = { "Sword", "Axe", "Spear", "Mace", "Hammer", "Dagger", "Bow", "Scythe", "Trident" };

    // How long each list the screens index is; the others stay empty.
    static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>
    {
        ["characters"] = 16, ["currBattleThumbnailList"] = 40, ["bossSmallImage"] = 4, ["bossSpritesSmall"] = 4,
        ["footerButtons"] = 4, ["playerDetailsBackgroundSprites"] = 1, ["battleModeButton"] = 2,
        ["storyModeButton"] = 1, ["battleModeDaleksLevelTextList"] = 2,
    };

    public static int Main(string[] args)
    {
        EngineHost.Start(args.Length > 0 ? args[0] : "prefs.txt");
        // Must come before StartMainMenuScreen, which reads UFE.config.gameGUI.mainMenuScreen and
        // parents the shown screen under UFE.canvas; BuildScene sets both.
        BuildScene();
        UFE.StartMainMenuScreen();
        EngineHost.Step();
        PrintScreen();
        // The quit flag is tested before each read, so once a command quits, no further input is
        // consumed; end of input also ends the loop.
        for (string line; !EngineHost.quitting && (line = Console.ReadLine()) != null;)
        {
            // Only the space character separates words, and runs of spaces make no empty words:
            // "press  1 left" gives press, 1, left. A line of spaces is skipped without echo or
            // screen.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Invoke wraps what the called method throws in TargetInvocationException; the
                // inner one is printed so the message names the real cause, such as a
                // NullReferenceException.
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            PrintScreen();
        }
        return 0;
    }

    /// <summary>
    /// The fixed forms need exact word counts; any other line, even "press 1", is looked up as a
    /// method named by its first word and taking as many arguments as follow it.
    /// </summary>
    static void Run(string[] words)
    {
        if (words[0] == "press" && words.Length == 3)
        {
            // int.Parse throws FormatException on a non-numeric player, which Main reports; an
            // input name other than left, right, up, down, confirm or cancel is rejected before
            // any frame runs.
            if (!Input.Press(int.Parse(words[1]), words[2]))
                throw new ArgumentException("unknown input " + words[2]);
            EngineHost.Step();
        }
        else if (words[0] == "wait" && words.Length == 2)
        {
            // Seconds become frames by dividing by fixedDeltaTime and rounding: wait 1 at 0.02
            // gives 50 frames, while a zero or negative time gives none.
            int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !EngineHost.quitting; i++)
                EngineHost.Step();
        }
        else if (words[0] == "swipe" && words.Length == 2)
        {
            // The drag a scroll view makes: the weapon store's scroll panel moves along x.
            ScrollPanelManager.instance.transform.localPosition += new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0f, 0f);
            // When the panel's Update runs it snaps to the nearest button: from x 0, swipe -350
            // leaves x -350, button 1 is nearest at distance 50, the panel snaps to -300 and the
            // store is asked for weapon 1.
            EngineHost.Step();
        }
        else
        {
            string[] args = words.Skip(1).ToArray();
            // A "UFE." prefix selects a public static method of UFE, as in "UFE.StartGame 0.5";
            // any other name is sought among the open screens' public instance methods.
            bool engine = words[0].StartsWith("UFE.");
            string name = engine ? words[0].Substring(4) : words[0];
            // A click goes to the topmost screen that has the method: an overlay before the screen under it.
            object target = null;
            MethodInfo method = engine ? Method(typeof(UFE), name, args.Length, true) : null;
            // For an engine command this loop visits nothing, leaving target null as Invoke needs
            // for a static method.
            foreach (UFEScreen screen in engine ? new UFEScreen[0] : Screens().Reverse())
                if ((method = Method(screen.GetType(), name, args.Length, false)) != null)
                {
                    target = screen;
                    break;
                }
            // Quit with any arguments falls back here when no screen has a Quit taking that many.
            if (method == null && words[0] == "Quit")
            {
                Application.Quit(); // No screen has Quit: the program is closed.
                return;
            }
            if (method == null)
            {
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                return;
            }
            try
            {
                // Each argument is converted to its parameter's type with the invariant culture,
                // so "0.5" becomes 0.5f for a float; a type Convert.ChangeType cannot reach from a
                // string, such as an enum, throws InvalidCastException.
                method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            finally
            {
                // The frame runs even when the call throws, before Main prints the error.
                EngineHost.Step();
            }
        }
    }

    /// <summary>
    /// Inherited public methods count too, so a screen answers to its base class's methods; names
    /// match case-sensitively, and among overloads with the same count the first one GetMethods
    /// lists wins, in no guaranteed order.
    /// </summary>
    static MethodInfo Method(Type type, string name, int arguments, bool isStatic)
    {
        return type.GetMethods(BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance))
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
    }

    static UFEScreen[] Screens() { return UnityEngine.Object.FindObjectsOfType<UFEScreen>(); }

    static void PrintScreen()
    {
        // Blank screens, plain UFEScreen objects, print by their GameObject name, such as
        // OptionsScreen; subclass screens print by class name.
        Console.WriteLine("screens: " + string.Join(", ", Screens().Select(s => s.GetType() == typeof(UFEScreen) ? s.name : s.GetType().Name)));
        Console.Write(EngineHost.Render());
    }

    static void BuildScene()
    {
        new GameObject("UFE").AddComponent<UFE>();
        new GameObject("Main Camera").AddComponent<Camera>();
        Canvas canvas = new GameObject("Canvas").AddComponent<Canvas>();
        new GameObject("Managers").AddComponent<SampleSceneController>();

        GameObject stand = EngineHost.NewPrefab("PlayerStand");
        stand.AddComponent<MeshRenderer>();
        // Built first and with no pause screen of its own, so every later screen can take it as
        // pauseScreen; all screens share the one stand.
        UFEScreen coins = Screen<GetMoreCoinsScreen>(stand, null);

        UFE.canvas = canvas;
        UFE.config = new GlobalInfo { characters = Enumerable.Range(0, 9).Select(Fighter).ToArray() };
        UFE.config.cameraOptions.initialRotation = new Vector3(10f, 0f, 0f);
        GameGUI gui = UFE.config.gameGUI;
        gui.gameFadeDuration = 0.5f;
        gui.mainMenuScreen = Screen<MainMenuScreen>(stand, coins);
        gui.characterSelectionScreen = Screen<DefaultCharacterSelectionScreen>(stand, coins);
        gui.loadingBattleScreen = Screen<LoadingBattleScreen>(stand, coins);
        gui.connectionLostScreen = Screen<DefaultConnectionLostScreen>(stand, coins);
        gui.weaponStoreScreen = Screen<DefaultWeaponStoreScreen>(stand, coins);

        // The connection-lost screen's one option.
        GameObject option = Child(gui.connectionLostScreen.gameObject, "mainMenuButton");
        // The Selectable is what FindFirstSelectable and HighlightOption look for under a screen;
        // without it this option could not be highlighted.
        option.AddComponent<Selectable>();
        option.AddComponent<Text>().text = "Main Menu";
    }

    /// <summary>Fighter i: even ones Legacy, odd ones Mecanim, with blank placeholder art.</summary>
    static CharacterInfo Fighter(int i)
    {
        GameObject prefab = EngineHost.NewPrefab("Fighter" + i);
        prefab.AddComponent<HitBoxesScript>();
        var character = new CharacterInfo
        {
            characterName = "Fighter" + i,
            characterPrefab = prefab,
            profilePictureSmall = new Texture2D(64, 64) { name = "Fighter" + i + "_small" },
            animationType = i % 2 == 0 ? AnimationType.Legacy : AnimationType.Mecanim,
            avatar = new Avatar { name = "Fighter" + i + "_avatar" },
            moves = new[] { new MoveSetData() },
        };
        character.moves[0].basicMoves.idle.clip1 = new AnimationClip { name = "Fighter" + i + "_idle" };
        return character;
    }

    /// <summary>A screen prefab whose serialized fields hold plain objects, as the prefab would.</summary>
    static UFEScreen Screen<T>(GameObject stand, UFEScreen coins) where T : UFEScreen
    {
        GameObject root = EngineHost.NewPrefab(typeof(T).Name);
        T screen = root.AddComponent<T>();
        // Reflection on T gives its own fields, public ones and protected or internal ones of base
        // classes, but not private fields declared in a base class, so those stay unset.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Only public or SerializeField fields are filled, skipping HideInInspector,
            // playerToDisplay and fields declared in UnityEngine types; UFEScreen's wrapInput
            // passes, but as a bool it gets nothing from Make and stays true.
            if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))
                || f.Name == "playerToDisplay" || f.DeclaringType.Namespace == "UnityEngine")
                continue;
            Type type = f.FieldType;
            if (f.Name == "playerStand") f.SetValue(screen, stand);
            else if (f.Name == "pauseScreen") f.SetValue(screen, coins);
            else if (f.Name == "scrollPanel") f.SetValue(screen, ScrollPanel(root));
            else if (f.Name == "weaponDetails")
                f.SetValue(screen, WeaponNames.Select((n, i) => new DefaultWeaponStoreScreen.WeaponDetails { weaponName = n, weaponPrice = 100 * i }).ToList());
            else if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                int length = ListLengths.TryGetValue(f.Name, out int n) ? n : 0;
                var items = Array.CreateInstance(element, length);
                for (int i = 0; i < length; i++)
                    items.SetValue(Make(element, f.Name + i, root), i);
                // A list is built from the filled array through its collection constructor;
                // footerButtons, for one, gets four children named footerButtons0 to
                // footerButtons3.
                f.SetValue(screen, type.IsArray ? items : Activator.CreateInstance(type, items));
            }
            else if (Make(type, f.Name, root) is object value)
                f.SetValue(screen, value);
        }
        return screen;
    }

    static object Make(Type type, string name, GameObject root)
    {
        if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(AnimationClip))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        // && binds tighter than ||: a type that is neither GameObject nor a Component subclass, or
        // that is a UFEScreen subclass, gives null and adds no child.
        if (type != typeof(GameObject) && !type.IsSubclassOf(typeof(Component)) || type.IsSubclassOf(typeof(UFEScreen)))
            return null;

        GameObject g = Child(root, name);
        string lower = name.ToLowerInvariant();
        // Boxes, pop-ups, the swipe hint, the upgrade button and the third boss's small image start hidden.
        if (lower.Contains("instructionbox") || lower.Contains("popup") || lower.StartsWith("ges") || name == "upgradePlayer_Btn" || name == "bossSmallImage2")
            g.SetActive(false);
        if (name.StartsWith("characters"))
        {
            // The index comes from the name: characters5 gives x = 100 * (5 % 4) = 100 and y =
            // -100 * (5 / 4) = -100, column 1 of row 1 in a grid four wide, which
            // FindSelectableGameObject walks by position.
            int i = int.Parse(name.Substring("characters".Length));
            g.transform.localPosition = new Vector3(100f * (i % 4), -100f * (i / 4), 0f);
            g.AddComponent<Selectable>();
        }
        else if (name.StartsWith("bossSmallImage"))
            Child(g, "image").AddComponent<Image>();
        else if (name == "playerDetailBackground")
        {
            g.AddComponent<Image>();
            for (int i = 0; i < 8; i++)
                Child(g, "detail" + i).SetActive(i < 6); // The last two show on the default footer tab.
        }
        else if (name == "isWeaponPurchasedText")
        {
            g.AddComponent<Text>().text = "Owned";
            Child(g, "frame");
            Child(g, "lock").AddComponent<Image>();
            Child(g, "notOwned").AddComponent<Text>().text = "Not owned";
        }
        // A GameObject field gets the child itself, a RectTransform field the child's transform,
        // and any other Component type a new component on the child.
        if (type == typeof(GameObject)) return g;
        if (type == typeof(RectTransform)) return g.transform;
        return g.AddComponent(type);
    }

    /// <summary>The weapon store's scroll panel: one button per weapon, 300 apart.</summary>
    static GameObject ScrollPanel(GameObject root)
    {
        GameObject panel = Child(root, "scrollPanel");
        ScrollPanelManager manager = panel.AddComponent<ScrollPanelManager>();
        manager.buttons = WeaponNames.Select((n, i) =>
        {
            GameObject button = Child(panel, "weaponButton" + i);
            button.transform.localPosition = new Vector3(300f * i, 0f, 0f);
            button.AddComponent<Text>().text = n;
            return button;
        }).ToArray();
        return panel;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
