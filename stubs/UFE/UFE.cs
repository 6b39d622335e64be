// Stand-in for the fighting engine's static class UFE: game mode, configuration, screen flow, sounds
// (printed) and delayed actions. The fight itself is not rebuilt: StartGame prints who fights whom.
// The engine runs as a component of the scene; its FixedUpdate runs every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UFE3D;

public enum GameMode { VersusMode, StoryMode, TrainingRoom }

public enum BlockType { HoldBack, AutoBlock }

/// <summary>Legacy fighters play on an Animation component.</summary>
public enum AnimationType { Legacy, Mecanim }

public class UFE : MonoBehaviour
{
    public static GameMode gameMode;
    public static GlobalInfo config;
    public static Canvas canvas;
    public static bool isConnected;
    static UFEScreen currentScreen;
    static bool player2IsCpu;
    static readonly List<KeyValuePair<Action, float>> delayedActions = new List<KeyValuePair<Action, float>>();

    void Awake()
    {
        gameMode = GameMode.VersusMode;
        currentScreen = null;
        player2IsCpu = false;
        delayedActions.Clear();
    }

    void FixedUpdate()
    {
        var due = new List<Action>();
        var scheduled = delayedActions.ToList();
        delayedActions.Clear();
        foreach (var action in scheduled)
        {
            if (action.Value <= Time.fixedDeltaTime / 2)
                due.Add(action.Key);
            else
                delayedActions.Add(new KeyValuePair<Action, float>(action.Key, action.Value - Time.fixedDeltaTime));
        }
        foreach (Action action in due)
            action();
        if (currentScreen != null)
            currentScreen.DoFixedUpdate();
    }

    public static int GetLocalPlayer() { return 1; }

    public static bool GetCPU(int player) { return player == 2 && player2IsCpu; }

    /// <summary>Runs the action after the given time, counted in frames.</summary>
    public static void DelayLocalAction(Action action, float seconds)
    {
        delayedActions.Add(new KeyValuePair<Action, float>(action, seconds));
    }

    public static void PlayMusic(AudioClip music) { print("music " + music.name); }

    public static void PlaySound(AudioClip sound) { print("sound " + sound.name); }

    public static void StopSounds() { print("sounds stopped"); }

    public static void Quit() { Application.Quit(); }

    /// <summary>The fight is not rebuilt: prints who fights whom and leaves the menus.</summary>
    public static void StartGame(float fadeTime)
    {
        print("fight: " + Name(config.player1Character) + " vs " + Name(config.player2Character) + " (" + gameMode + ", fade " + fadeTime + " s)");
        ShowScreen(null, null);
    }

    static string Name(CharacterInfo character) { return character != null ? character.characterName : "the story's opponent"; }

    public static void StartStoryMode() { StartMode(GameMode.StoryMode, false); }

    public static void StartTrainingMode() { StartMode(GameMode.TrainingRoom, false); }

    public static void StartPlayerVersusCpu() { StartMode(GameMode.VersusMode, true); }

    static void StartMode(GameMode mode, bool cpu)
    {
        gameMode = mode;
        player2IsCpu = cpu;
        StartCharacterSelectionScreen();
    }

    public static void StartMainMenuScreen() { ShowScreen(config.gameGUI.mainMenuScreen, "MainMenuScreen"); }
    public static void StartCharacterSelectionScreen() { ShowScreen(config.gameGUI.characterSelectionScreen, "CharacterSelectionScreen"); }
    public static void StartLoadingBattleScreen() { ShowScreen(config.gameGUI.loadingBattleScreen, "LoadingBattleScreen"); }
    public static void StartConnectionLostScreen() { ShowScreen(config.gameGUI.connectionLostScreen, "ConnectionLostScreen"); }
    public static void StartWeaponStoreScreen() { ShowScreen(config.gameGUI.weaponStoreScreen, "WeaponStoreScreen"); }
    public static void StartVersusModeScreen() { ShowScreen(null, "VersusModeScreen"); }
    public static void StartNetworkGameScreen() { ShowScreen(null, "NetworkGameScreen"); }
    public static void StartBluetoothGameScreen() { ShowScreen(null, "BluetoothGameScreen"); }
    public static void StartOptionsScreen() { ShowScreen(null, "OptionsScreen"); }
    public static void StartCreditsScreen() { ShowScreen(null, "CreditsScreen"); }
    public static void StartBattleModePlayerUnlockScreen() { ShowScreen(null, "BattleModePlayerUnlockScreen"); }

    /// <summary>
    /// Destroys the current screen, then shows the prefab's clone under the canvas, or a blank screen
    /// of that name for a screen the project does not hold; no name leaves no screen.
    /// </summary>
    static void ShowScreen(UFEScreen prefab, string name)
    {
        if (currentScreen != null)
            Destroy(currentScreen.gameObject);
        currentScreen = null;
        if (name == null) return;
        UFEScreen screen = prefab != null ? Instantiate(prefab) : new GameObject(name).AddComponent<UFEScreen>();
        screen.transform.SetParent(canvas.transform, false);
        currentScreen = screen;
        screen.OnShow();
    }
}
