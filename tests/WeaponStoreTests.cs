/*
 * Checks the weapon store: first-visit seeding and hint, stepping and swiping the weapon panel,
 * buying, owning and equipping, the coin screen opened when money is short and each way back from
 * it, turning the preview fighter and the clean-up on leaving. The selected weapon index also
 * picks the previewed fighter, so weapon i shows Fighter i. The panel and screen instances are
 * read after each run.
 */
using UnityEngine;
using Xunit;

public class WeaponStoreTests
{
    /// <summary>
    /// Marks the swipe hint as seen and the starting coins as seeded, so a run starts on a plain
    /// store.
    /// </summary>
    const string Visited = "isSwiped2=1 DefaultTotalCoinsIsSet2=1 ";

    [Fact]
    public void TheFirstVisitSeedsTheCoinsShowsTheSwipeHintAndTheFirstWeaponOwned()
    {
        string store = Game.Run("", "UFE.StartWeaponStoreScreen")[1];

        // The first visit saves three values in one change: the seeded flag, the hint flag and 100
        // coins.
        Assert.Contains("prefs changed: DefaultTotalCoinsIsSet2=1 isSwiped2=1 totalCoins2=100", store);
        Assert.NotNull(store.Line("gesture_Hand"));
        Assert.NotNull(store.Line("gesutre_Text_Object"));
        Assert.Equal("totalCoinsText: \"100\"", store.Line("totalCoinsText"));
        Assert.Equal("Main Camera: camera fov 60, at (0, 0, -45) rot (10, 0, 0)", store.Line("Main Camera"));
        Assert.Equal("Canvas: canvas ScreenSpaceCamera plane 100 camera Main Camera", store.Line("Canvas"));
        // The stand and fighter sit at other places than on the selection screen: x -31 instead of
        // -36 and the fighter nearer the camera.
        Assert.Equal("PlayerStand(Clone): renderer off, at (-31, -33.5, 20) rot (20.2, 0, 355.5)", store.Line("PlayerStand(Clone)"));
        Assert.Equal("Fighter0(Clone): HitBoxesScript off, animation Idle (Fighter0_idle) Loop, at (-4.7, -6.6, -32) rot (0, 90, 0)", store.Line("Fighter0(Clone)"));
        Assert.Equal("weaponName: \"Sword\"", store.Line("weaponName"));
        // The Sword, weapon 0, costs 0 and is owned from the start, so equip shows and buy does
        // not.
        Assert.Equal("updateWeaponCoinsText: \"0\"", store.Line("updateWeaponCoinsText"));
        Assert.NotNull(store.Line("equipButton"));
        Assert.Null(store.Line("buyButton"));
        Assert.Equal("isWeaponPurchasedText: \"Owned\"", store.Line("isWeaponPurchasedText"));
    }

    [Fact]
    public void ALaterVisitShowsTheSavedCoinsAndNoHint()
    {
        // A saved weapon index of 3 is not where the store opens: it still starts on the Sword.
        string store = Game.RunProcess(Visited + "totalCoins2=250 currSelectedWeaponIndex2=3", "UFE.StartWeaponStoreScreen")[1];

        Assert.Equal("totalCoinsText: \"250\"", store.Line("totalCoinsText"));
        Assert.Null(store.Line("gesture_Hand"));
        Assert.Equal("weaponName: \"Sword\"", store.Line("weaponName"));
    }

    [Fact]
    public void NextAndPreviousMoveThePanelOneWeaponAndSelectIt()
    {
        // Next twice and Previous once end on weapon 1, the Axe, which costs 100; each step logs
        // and saves the selected index.
        string[] screens = Game.Run(Visited, "UFE.StartWeaponStoreScreen", "Next_Weapon", "Next_Weapon", "Previous_Weapon");
        string next = screens[2];

        Assert.Contains("Current Selected Weapon Index: 1", next);
        Assert.Contains("prefs changed: currSelectedWeaponIndex2=1", next);
        Assert.Equal("weaponName: \"Axe\"", next.Line("weaponName"));
        Assert.Equal("updateWeaponCoinsText: \"100\"", next.Line("updateWeaponCoinsText"));
        Assert.StartsWith("Fighter1(Clone): HitBoxesScript off, animator State2", next.Line("Fighter1(Clone)"));
        Assert.Null(next.Line("Fighter0(Clone)"));
        Assert.NotNull(next.Line("buyButton"));
        Assert.Null(next.Line("equipButton"));
        Assert.Equal("notOwned: \"Not owned\"", next.Line("notOwned"));
        Assert.Equal("weaponName: \"Spear\"", screens[3].Line("weaponName"));
        Assert.Equal("weaponName: \"Axe\"", screens[4].Line("weaponName"));
        Assert.Equal(1, ScrollPanelManager.instance.minButtonNumber);
        // Each weapon is 300 units apart on the panel, so weapon 1 sits at -300.
        Assert.Equal(-300f, ScrollPanelManager.instance.transform.localPosition.x);
    }

    [Fact]
    public void ASwipeSnapsThePanelToTheNearestWeaponAndSelectsItOnlyWhenItChanges()
    {
        // A swipe of -400 snaps to -300, nearer than 0 or -600, and selects the Axe.
        string axe = Game.Run(Visited, "UFE.StartWeaponStoreScreen", "swipe -400")[2];

        Assert.Equal(-300f, ScrollPanelManager.instance.transform.localPosition.x);
        Assert.Contains("Current Selected Weapon Index: 1", axe);
        Assert.Equal("weaponName: \"Axe\"", axe.Line("weaponName"));

        // From -300, a swipe of 100 leaves -200, nearer -300 than 0, so it snaps back to the Axe
        // and logs no new selection.
        string still = Game.Run(Visited, "UFE.StartWeaponStoreScreen", "swipe -400", "swipe 100")[3];

        Assert.DoesNotContain("Current Selected Weapon Index", still);
        Assert.Equal("weaponName: \"Axe\"", still.Line("weaponName"));
    }

    [Fact]
    public void ThePanelStopsAtTheEnds()
    {
        // Previous on the Sword stays there; nine Next steps reach the Trident, the last weapon,
        // before the ninth, which logs no selection.
        string[] screens = Game.Run(Visited, "UFE.StartWeaponStoreScreen", "Previous_Weapon",
            "Next_Weapon", "Next_Weapon", "Next_Weapon", "Next_Weapon", "Next_Weapon", "Next_Weapon", "Next_Weapon", "Next_Weapon", "Next_Weapon");

        Assert.Equal("weaponName: \"Sword\"", screens[2].Line("weaponName"));
        Assert.Equal("weaponName: \"Trident\"", screens[11].Line("weaponName"));
        Assert.DoesNotContain("Current Selected Weapon Index", screens[11]);
    }

    [Fact]
    public void AnOwnedWeaponShowsEquipAndTheOwnedLabel()
    {
        // A weapon with its purchased flag saved logs that it is owned and shows equip instead of
        // buy.
        string owned = Game.Run(Visited + "isWeapon1Purchased2=1", "UFE.StartWeaponStoreScreen", "Next_Weapon")[2];

        Assert.Contains("Weapon 1 Already Purchased...", owned);
        Assert.NotNull(owned.Line("equipButton"));
        Assert.Null(owned.Line("buyButton"));
        Assert.Equal("isWeaponPurchasedText: \"Owned\"", owned.Line("isWeaponPurchasedText"));
        // The not-owned label is drawn without its text.
        Assert.Equal("notOwned", owned.Line("notOwned"));
    }

    [Fact]
    public void BuyingWithEnoughCoinsPaysUnlocksAndOwnsTheWeapon()
    {
        // 150 coins buy the Axe for 100, leaving 50; the buy also saves the weapon as unlocked and
        // purchased.
        string[] screens = Game.Run(Visited + "totalCoins2=150", "UFE.StartWeaponStoreScreen", "Next_Weapon", "Update_Weapon_By_Coins", "Update_Weapon_By_Coins");
        string bought = screens[3];

        Assert.Contains("You Have Successfully Purchased Weapon1...", bought);
        Assert.Contains("prefs changed: currUnlockCharIndex2=1 isWeapon1Purchased2=1 totalCoins2=50", bought);
        Assert.Equal("totalCoinsText: \"50\"", bought.Line("totalCoinsText"));
        Assert.NotNull(bought.Line("equipButton"));
        Assert.Null(bought.Line("buyButton"));
        Assert.Equal("isWeaponPurchasedText: \"Owned\"", bought.Line("isWeaponPurchasedText"));
        // A second buy only logs that the weapon is owned and saves nothing.
        Assert.Contains("Weapon 1 is already purchased...", screens[4]);
        Assert.DoesNotContain("prefs changed", screens[4]);
    }

    [Fact]
    public void BuyingWithoutEnoughCoinsOpensTheCoinScreenOverTheStore()
    {
        // 150 coins are too few for the Spear, so the coin screen opens on top of the store, which
        // stays listed.
        string coins = Game.Run(Visited + "totalCoins2=150", "UFE.StartWeaponStoreScreen", "Next_Weapon", "Next_Weapon", "Update_Weapon_By_Coins")[4];

        Assert.True(GLOBALS.isCallingFromWeaponStoreScreen);
        Assert.True(GLOBALS.isCalledFromWeaponStoreScreen);
        Assert.Contains("ad banner shown at the bottom\nscreens: DefaultWeaponStoreScreen, GetMoreCoinsScreen\n", coins);
        Assert.Contains("  GetMoreCoinsScreen(Clone)\n", coins);
        // The coin screen's clone is drawn bare, and neither stand nor fighter is drawn with
        // components while it is open.
        Assert.DoesNotContain("(Clone):", coins);
        Assert.Equal(0, PlayerPrefs.GetInt("isWeapon2Purchased2"));
    }

    [Fact]
    public void BackToWeaponStoreScreenRemovesTheCoinScreenAndRebuildsTheView()
    {
        // With Visited and no coins saved the store shows 0 coins, so buying the Axe opens the
        // coin screen; going back closes it, hides the banner and rebuilds stand and fighter.
        string back = Game.Run(Visited, "UFE.StartWeaponStoreScreen", "Next_Weapon", "Update_Weapon_By_Coins", "BackToWeaponStoreScreen")[4];

        Assert.Contains("ad banner hidden\nscreens: DefaultWeaponStoreScreen\n", back);
        Assert.NotNull(back.Line("PlayerStand(Clone)"));
        Assert.NotNull(back.Line("Fighter1(Clone)"));
        Assert.Equal("totalCoinsText: \"0\"", back.Line("totalCoinsText"));
        Assert.False(GLOBALS.isCallingFromWeaponStoreScreen);
    }

    [Fact]
    public void TheCoinScreensCharacterSelectionButtonOpensTheStoreAnew()
    {
        // From the coin screen the character selection button opens the store anew on the Sword,
        // with one fighter and one stand, not duplicates.
        string store = Game.Run(Visited + "totalCoins2=40", "UFE.StartWeaponStoreScreen", "Next_Weapon", "Update_Weapon_By_Coins", "GoToCharacterSelectionScreen")[4];

        Assert.Contains("screens: DefaultWeaponStoreScreen\n", store);
        Assert.Equal("weaponName: \"Sword\"", store.Line("weaponName"));
        Assert.Equal(1, store.Split("Fighter0(Clone)").Length - 1);
        Assert.Equal(1, store.Split("PlayerStand(Clone)").Length - 1);
    }

    [Fact]
    public void TheCoinScreensStoreButtonOpensTheWeaponStoreAnewAndHidesTheBanner()
    {
        string store = Game.Run(Visited + "totalCoins2=40", "UFE.StartWeaponStoreScreen", "Next_Weapon", "Update_Weapon_By_Coins", "GoToStoreScreen")[4];

        Assert.Contains("ad banner hidden\nscreens: DefaultWeaponStoreScreen\n", store);
        Assert.Equal("weaponName: \"Sword\"", store.Line("weaponName"));
        Assert.NotNull(store.Line("PlayerStand(Clone)"));
        Assert.NotNull(store.Line("Fighter0(Clone)"));
    }

    [Fact]
    public void TheCoinScreensMainMenuButtonOpensTheMainMenuAndTheCoinScreenGoesWithTheStore()
    {
        // The before callback sets isCallingFromMapScreen; the main-menu button clears it and
        // closes the coin screen together with the store.
        string menu = Game.Run(Visited, () => GLOBALS.isCallingFromMapScreen = true, "UFE.StartWeaponStoreScreen", "Next_Weapon", "Update_Weapon_By_Coins", "GoToMainMenuScreen")[4];

        Assert.Contains("ad banner hidden\nscreens: MainMenuScreen\n", menu);
        Assert.DoesNotContain("GetMoreCoinsScreen", menu);
        Assert.False(GLOBALS.isCallingFromMapScreen);
    }

    [Fact]
    public void EquipSavesTheSelectionAsUnlockedAndOpensCharacterSelection()
    {
        // Equipping saves the chosen index as the unlocked one and opens character selection with
        // the main-menu flag off.
        string selection = Game.Run(Visited + "isWeapon1Purchased2=1", "UFE.StartWeaponStoreScreen", "Next_Weapon", "Equip_Weapon_For_Fight")[3];

        Assert.Contains("prefs changed: currUnlockCharIndex2=1", selection);
        Assert.Contains("screens: DefaultCharacterSelectionScreen\n", selection);
        Assert.False(GLOBALS.isCallingFromMainMenuScreen);
    }

    [Fact]
    public void RotateCharacterTurnsTheFighterFurtherEachCall()
    {
        string[] screens = Game.Run(Visited, "UFE.StartWeaponStoreScreen", "RotateCharacter", "RotateCharacter");

        // From 90 degrees each call turns the fighter further, by 30.71 and then 30.87 degrees.
        Assert.EndsWith("rot (0, 120.71, 0)", screens[2].Line("Fighter0(Clone)"));
        Assert.EndsWith("rot (0, 151.58, 0)", screens[3].Line("Fighter0(Clone)"));
    }

    [Fact]
    public void LeavingRestoresTheOverlayCanvasAndRemovesTheFighterAndStand()
    {
        // Leaving for the main menu puts the canvas back in overlay mode and removes every clone
        // drawn with components.
        string menu = Game.Run(Visited, "UFE.StartWeaponStoreScreen", "UFE.StartMainMenuScreen")[2];

        Assert.Equal("Canvas: canvas ScreenSpaceOverlay plane 100 camera Main Camera", menu.Line("Canvas"));
        Assert.DoesNotContain("(Clone):", menu);
    }
}
