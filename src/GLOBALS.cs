using UnityEngine;

/// <summary>
/// Game state shared by the screens. The fields the screens save under a PlayerPrefs key start from
/// the saved value; the coins start at 100 on a new save.
/// </summary>
public class GLOBALS
{
    public static int totalCoins = PlayerPrefs.GetInt("totalCoins2", 100);
    public static int totalFights = 40; // Two bosses of 20 fights
    public static int currUnlockCharIndex = PlayerPrefs.GetInt("currUnlockCharIndex2");
    public static int currSelectedWeaponIndex = PlayerPrefs.GetInt("currSelectedWeaponIndex2");
    public static int totalFightsPlayedInVersusMode;

    public static bool isAdMobBannerShow;
    public static bool isAutoBlockingOn;
    public static bool isUpdatedInformation; // The selected weapon's information is shown
    public static bool isCallingFromMainMenuScreen;
    public static bool isCallingFromMapScreen;
    public static bool isCallingFromWeaponStoreScreen;
    public static bool isCalledFromWeaponStoreScreen;
    public static bool isCalledFromBattleModePlayerUnlockScreen;
}
