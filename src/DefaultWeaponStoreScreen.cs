/*
 * Runs a weapon store menu that spawns a preview character on a cloned stand, shows the name and
 * price of the entry at the scroll panel's current index, and lets the player buy or equip weapons
 * with coins kept in PlayerPrefs. OnShow sets up the camera, canvas and stand and then calls
 * DisplayCharacterInfo, which Current_Selected_Weapon and BackToWeaponStoreScreen also call to
 * rebuild the view. DisplayCharacterInfo first calls SetDefaultValues, which loads the coin
 * balance and chooses between the buy and equip buttons. Update_Weapon_By_Coins either spends
 * coins and records ownership under one PlayerPrefs key per weapon index, or opens the pause
 * screen prefab when coins fall short. Selection, coins and unlock state are shared through
 * GLOBALS fields and PlayerPrefs keys, and OnDisable restores overlay rendering and destroys the
 * preview character, the stand clone and any open pause screen.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Screen component that drives the store view; the Inspector must assign the UI references below,
/// because the methods use them without null checks, except for playerStand and pause.
/// </summary>
public class DefaultWeaponStoreScreen : WeaponStoreScreen
{
    /// <summary>
    /// Serializable so the weaponDetails list can be filled in the Inspector; one entry per weapon,
    /// addressed by the same index as the scroll panel and GLOBALS.currSelectedWeaponIndex.
    /// </summary>
    [System.Serializable]
    public class WeaponDetails
    {
        public string weaponName; // Name
        public Texture2D weaponImage; // Thumbnail image
        public int weaponDamageValue; // Attack
        public int weaponPrice; // Cost
    }

    public static DefaultWeaponStoreScreen instance; // Store instance
    /// <summary>
    /// Indexed both by ScrollPanelManager.instance.minButtonNumber in DisplayCharacterInfo and by
    /// GLOBALS.currSelectedWeaponIndex in Update_Weapon_By_Coins, so it needs at least as many
    /// entries as the highest index either can reach; an index past the end throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public List<WeaponDetails> weaponDetails = new List<WeaponDetails>();


    /// <summary>
    /// Prefab that OnGamePaused instantiates when a purchase lacks coins; if it is left unassigned,
    /// a short-coin purchase does nothing visible.
    /// </summary>
    public UFEScreen pauseScreen;
    public AnimationClip testAnimationClip;

    /// <summary>
    /// The buy and equip buttons are always toggled as a pair, so exactly one of them ends up
    /// active after each state update in SetDefaultValues or a successful purchase.
    /// </summary>
    public GameObject buyButton;
    public GameObject equipButton;

    public Text weaponName;
    public Image weaponUpdatableImage;
    public Text damageRateForUpdatableWeapon;
    public Text updateWeaponCoinsText;
    public Text totalCoinsText;

    /// <summary>
    /// Label whose own Text marks a weapon as owned; its child at index 1 (an Image) and child at
    /// index 2 (a Text) form the price display, and every state change switches the label and the
    /// two children in opposite directions, leaving child 0 untouched.
    /// </summary>
    public RectTransform isWeaponPurchasedText;

    /// <summary>
    /// Hidden in the Inspector because it holds the live instance created by OnGamePaused, not a
    /// prefab; OnDisable and BackToWeaponStoreScreen destroy it.
    /// </summary>
    [HideInInspector]
    public UFEScreen pause;

    public GameObject playerStand;
    /// <summary>
    /// Instance of playerStand created in OnShow; it stays null when playerStand is unassigned, and
    /// OnGamePaused and BackToWeaponStoreScreen then fail when they call SetActive on it.
    /// </summary>
    private GameObject playerStandClone;
    /// <summary>
    /// The one preview character alive at a time; DisplayCharacterInfo destroys the previous one
    /// before instantiating the next, so repeated refreshes do not pile up characters.
    /// </summary>
    private GameObject playerToDisplay;
    public GameObject scrollPanel;

    /// <summary>
    /// Hint objects that OnShow activates only once per device, gated by a PlayerPrefs flag.
    /// </summary>
    public GameObject gesture_Hand;
    public GameObject gesutre_Text_Object;

    // Use this for initialization
    void Start()
    {
        instance = this; // Access this store instance
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Sets up the store each time it is shown and always begins with weapon index 0 selected, no
    /// matter what Current_Selected_Weapon stored in PlayerPrefs earlier.
    /// </summary>
    public override void OnShow()
    {
        // Declared global variables
        GLOBALS.currSelectedWeaponIndex = 0;

        // Hand Swipe Gesture animation
        if (PlayerPrefs.GetInt("isSwiped2") == 0)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so the hint appears on the first
            // visit; setting the flag to 1 and saving at once keeps it from showing again, even if
            // the app closes before leaving this screen.
            gesture_Hand.SetActive(true);
            gesutre_Text_Object.SetActive(true);
            PlayerPrefs.SetInt("isSwiped2", 1);
            PlayerPrefs.Save();
        }

        // Fixed camera pose and field of view; the preview character and stand positions below are
        // hard-coded for this view, so changing one means retuning the others.
        Camera.main.transform.position = new Vector3(0, 0, -45);
        Camera.main.transform.eulerAngles = UFE.config.cameraOptions.initialRotation;
        Camera.main.fieldOfView = 60;

        // As same as the Intro Screen, this animation below is for the stand circle
        if (playerStand != null)
        {
            // The stand is cloned rather than used directly so OnDisable can destroy the clone
            // without touching the prefab; its MeshRenderer is turned off, so the clone exists in
            // the scene but is not drawn.
            playerStandClone = GameObject.Instantiate(playerStand);
            playerStandClone.transform.position = new Vector3(-31, -33.5f, 20);
            playerStandClone.transform.rotation = Quaternion.Euler(20.2f, 0, -4.5f);
            playerStandClone.GetComponent<MeshRenderer>().enabled = false;
        }

        // ScreenSpaceCamera with a plane distance of 100 puts the UI in the main camera's space,
        // 100 units in front of it, rather than overlaying it; OnDisable switches the canvas back
        // to ScreenSpaceOverlay.
        UFE.canvas.planeDistance = 100;
        UFE.canvas.worldCamera = Camera.main;
        UFE.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        // Called last, after the camera and canvas are set, so the character and labels are built
        // against the final view.
        DisplayCharacterInfo();
    }

    /// <summary>
    /// Each call applies a relative rotation, in local space, whose Euler angles are the current
    /// rotation quaternion's x, y + 30 and z components; since quaternion components lie between -1
    /// and 1, the yaw step comes to 29 to 31 degrees and the other axes move by under a degree.
    /// </summary>
    public virtual void RotateCharacter()
    {
        playerToDisplay.transform.Rotate(new Vector3(playerToDisplay.transform.rotation.x, playerToDisplay.transform.rotation.y + 30f, playerToDisplay.transform.rotation.z));
    }

    /// <summary>
    /// Runs whenever the screen object is disabled, so leaving the store by any path puts the
    /// shared UFE canvas back into overlay mode and removes the objects this screen spawned.
    /// </summary>
    public void OnDisable()
    {
        UFE.canvas.renderMode = RenderMode.ScreenSpaceOverlay;

        Destroy(playerToDisplay);
        Destroy(playerStandClone);
        if (pause != null)
            Destroy(pause.gameObject); // The coin store opened over this screen goes with it.
    }

    /// <summary>
    /// Only the true case does anything, and then only when pauseScreen is assigned; the stand
    /// clone and preview character are hidden rather than destroyed so BackToWeaponStoreScreen can
    /// bring the store back.
    /// </summary>
    public void OnGamePaused(bool isPaused)
    {
        if (pauseScreen != null && isPaused)
        {
            // Requires playerStandClone and playerToDisplay to exist, which means OnShow and
            // DisplayCharacterInfo must have run first.
            playerStandClone.SetActive(false);
            playerToDisplay.SetActive(false);
            pause = Instantiate(pauseScreen); // This will start up the Store Purchasing Screen Prefab
            // Passing false for worldPositionStays keeps the prefab's local layout relative to the
            // canvas instead of preserving its world position; with no canvas it is placed at the
            // scene root.
            pause.transform.SetParent(UFE.canvas != null ? UFE.canvas.transform : null, false);
            pause.OnShow();
        }
    }

    /// <summary>
    /// Rebuilds the preview from scratch: refreshes coins and button state, replaces the preview
    /// character with the one at the scroll panel's index, starts its idle animation, and writes
    /// that index's weapon price and name into the labels.
    /// </summary>
    public void DisplayCharacterInfo()
    {
        // If the Information of the currently selected weapon will be updated..
        GLOBALS.isUpdatedInformation = true;

        // Runs before the character is built, so the coin label and the buy or equip buttons are
        // already updated if anything later in this method throws, such as a missing weaponDetails
        // entry.
        SetDefaultValues();


        // The character, the price and the name all come from the scroll panel's minButtonNumber,
        // while SetDefaultValues and Update_Weapon_By_Coins read GLOBALS.currSelectedWeaponIndex;
        // both indices must stay in step for the displayed price to match the weapon the buttons
        // refer to.
        CharacterInfo characterInfo = UFE.config.characters[ScrollPanelManager.instance.minButtonNumber];

        if (playerToDisplay != null)
        {
            Destroy(playerToDisplay);
        }

        // Uses the first entry of the character's move sets; a character with an empty moves array
        // throws here before anything is spawned.
        AnimationClip animationClip = characterInfo.moves[0].basicMoves.idle.clip1;

        playerToDisplay = Instantiate(characterInfo.characterPrefab);
        playerToDisplay.transform.position = new Vector3(-4.7f, -6.6f, -32.0f);
        playerToDisplay.transform.rotation = Quaternion.Euler(0, 90f, 0);
        // The hit box script is turned off because this copy is only a display model and takes
        // part in no fight.
        playerToDisplay.GetComponent<HitBoxesScript>().enabled = false;

        // Legacy characters play the clip through an Animation component, and any other animation
        // type goes through an Animator; both paths add the component if the prefab lacks one, so
        // the clip can always be attached.
        if (characterInfo.animationType == AnimationType.Legacy)
        {
            Animation animation = playerToDisplay.GetComponent<Animation>();
            // Make sure the animation is set
            if (animation == null)
            {
                animation = playerToDisplay.AddComponent<Animation>();
            }

            // AddClip registers the clip under the name "Idle", and Play then starts it by that
            // name; with WrapMode.Loop it repeats until the character is destroyed.
            animation.AddClip(animationClip, "Idle");
            animation.wrapMode = WrapMode.Loop;
            animation.Play("Idle");
        }
        else
        {
            Animator animator = playerToDisplay.GetComponent<Animator>();
            // Make sure the Animator is set
            if (animator == null)
            {
                animator = playerToDisplay.AddComponent<Animator>();
            }

            // A fresh override controller is built on each refresh: it wraps the "controller1"
            // asset loaded from a Resources folder and swaps the clip in its "State2" slot for
            // this character's idle clip, so one shared controller serves every character.
            AnimatorOverrideController overrideController = new AnimatorOverrideController();
            // Resources.Load returns null when no asset of that name exists, and the "as" cast
            // also yields null if the asset is not a RuntimeAnimatorController; in either case the
            // override has no base controller and "State2" has nothing to play.
            overrideController.runtimeAnimatorController = Resources.Load("controller1") as RuntimeAnimatorController;
            overrideController["State2"] = animationClip;
            animator.avatar = characterInfo.avatar;
            animator.applyRootMotion = characterInfo.applyRootMotion;
            // The avatar and root motion setting are copied from the character's config before the
            // controller is assigned, so the clip is retargeted to this character's rig when Play
            // starts.
            animator.runtimeAnimatorController = overrideController;
            animator.Play("State2");
        }

        // Updatable information of the selected weapon
        int weaponIndex = ScrollPanelManager.instance.minButtonNumber;
        // Example: with minButtonNumber at 2 and a weaponPrice of 300 in entry 2, the price label
        // reads "300" and the name label shows entry 2's weaponName.
        updateWeaponCoinsText.text = weaponDetails[weaponIndex].weaponPrice.ToString();
        weaponName.text = weaponDetails[weaponIndex].weaponName;
    }

    /// <summary>
    /// Reads the persisted coin balance into GLOBALS and the coin label, then sets the owned label,
    /// price display and buttons for GLOBALS.currSelectedWeaponIndex.
    /// </summary>
    private void SetDefaultValues()
    {
        // Seeds the store once: when the in-memory balance is still exactly 100 and the seed flag
        // is unset, 100 is written to "totalCoins2" and the flag is set, so later calls take the
        // else branch and read the saved balance instead.
        if (GLOBALS.totalCoins == 100 && PlayerPrefs.GetInt("DefaultTotalCoinsIsSet2") == 0)
        {
            PlayerPrefs.SetInt("totalCoins2", 100);
            PlayerPrefs.SetInt("DefaultTotalCoinsIsSet2", 1);
            PlayerPrefs.Save();
        }
        else
        {
            // Loads the saved balance into GLOBALS and writes the same value back; a missing key
            // reads as 0, so a player whose balance was never 100 before the seed flag was set
            // starts at 0.
            GLOBALS.totalCoins = PlayerPrefs.GetInt("totalCoins2");
            PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
            PlayerPrefs.Save();
        }
        // Concatenating with an empty string turns the int into its decimal text, so the label
        // matches what was just loaded or seeded.
        totalCoinsText.text = "" + GLOBALS.totalCoins;

        print("Current Selected Weapon Index: " + GLOBALS.currSelectedWeaponIndex);

        // Index 0 is always shown as owned with the equip button, and no PlayerPrefs flag is read
        // for it here.
        if (GLOBALS.currSelectedWeaponIndex == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        // Indices 1 to 8 follow one pattern: a purchase flag of 0 (or a missing key) shows the
        // price display and buy button, and any other value shows the owned label and equip
        // button. Example: with index 3 selected and "isWeapon3Purchased2" equal to 1, only the
        // branch at 246 runs. An index outside 0 to 8 matches no branch and leaves the UI as it
        // was.
        if (GLOBALS.currSelectedWeaponIndex == 1 && PlayerPrefs.GetInt("isWeapon1Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 1 && PlayerPrefs.GetInt("isWeapon1Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 1 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        // Each weapon's check is a separate if, but at most one of them can run because each tests
        // a different index.
        if (GLOBALS.currSelectedWeaponIndex == 2 && PlayerPrefs.GetInt("isWeapon2Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 2 && PlayerPrefs.GetInt("isWeapon2Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 2 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        if (GLOBALS.currSelectedWeaponIndex == 3 && PlayerPrefs.GetInt("isWeapon3Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 3 && PlayerPrefs.GetInt("isWeapon3Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 3 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        if (GLOBALS.currSelectedWeaponIndex == 4 && PlayerPrefs.GetInt("isWeapon4Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 4 && PlayerPrefs.GetInt("isWeapon4Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 4 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        if (GLOBALS.currSelectedWeaponIndex == 5 && PlayerPrefs.GetInt("isWeapon5Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 5 && PlayerPrefs.GetInt("isWeapon5Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 5 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        if (GLOBALS.currSelectedWeaponIndex == 6 && PlayerPrefs.GetInt("isWeapon6Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 6 && PlayerPrefs.GetInt("isWeapon6Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 6 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        if (GLOBALS.currSelectedWeaponIndex == 7 && PlayerPrefs.GetInt("isWeapon7Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 7 && PlayerPrefs.GetInt("isWeapon7Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 7 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }

        if (GLOBALS.currSelectedWeaponIndex == 8 && PlayerPrefs.GetInt("isWeapon8Purchased2") == 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = false;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = true;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = true;
            buyButton.SetActive(true);
            equipButton.SetActive(false);
        }
        else if (GLOBALS.currSelectedWeaponIndex == 8 && PlayerPrefs.GetInt("isWeapon8Purchased2") != 0)
        {
            isWeaponPurchasedText.GetComponent<Text>().enabled = true;
            isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
            isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
            print("Weapon 8 Already Purchased...");
            buyButton.SetActive(false);
            equipButton.SetActive(true);
        }
    }

    /// <summary>
    /// Buys the weapon at GLOBALS.currSelectedWeaponIndex; each case from 0 to 8 is identical apart
    /// from its PlayerPrefs key, and an index outside that range falls through the switch without
    /// doing anything.
    /// </summary>
    public void Update_Weapon_By_Coins()
    {
        int currentWeaponIndex = GLOBALS.currSelectedWeaponIndex;
        switch (currentWeaponIndex)
        {
            case 0:
                // The purchase flag is read again even though SetDefaultValues already chose the
                // buttons, so a repeated call on an owned weapon only logs and changes nothing.
                if (PlayerPrefs.GetInt("isWeapon0Purchased2") == 0)
                {
                    // The price is read from weaponDetails at the GLOBALS index, and an exact
                    // match is enough: 300 coins and a price of 300 complete the purchase and
                    // leave a balance of 0.
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        // A purchase also makes this weapon the unlocked one, the same value
                        // Equip_Weapon_For_Fight stores, and saves it at once.
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        // Example: 500 coins and a price of 300 give 200, which is saved to
                        // "totalCoins2" and shown before the weapon is flagged as owned. The
                        // balance is saved before the ownership flag, so if the app stops between
                        // the two saves, the coins are spent and the weapon still reads as
                        // unbought.
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon0Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        // With too few coins, both store flags are set in GLOBALS and the pause
                        // screen prefab opens over this screen; BackToWeaponStoreScreen later
                        // resets only isCallingFromWeaponStoreScreen.
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon1Purchased2".
            case 1:
                if (PlayerPrefs.GetInt("isWeapon1Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon1Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon2Purchased2".
            case 2:
                if (PlayerPrefs.GetInt("isWeapon2Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon2Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon3Purchased2".
            case 3:
                if (PlayerPrefs.GetInt("isWeapon3Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon3Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon4Purchased2".
            case 4:
                if (PlayerPrefs.GetInt("isWeapon4Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon4Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon5Purchased2".
            case 5:
                if (PlayerPrefs.GetInt("isWeapon5Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon5Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon6Purchased2".
            case 6:
                if (PlayerPrefs.GetInt("isWeapon6Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon6Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon7Purchased2".
            case 7:
                if (PlayerPrefs.GetInt("isWeapon7Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon7Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
            // Same steps as case 0, keyed on "isWeapon8Purchased2"; its short-coin branch also
            // logs a message before opening the pause screen.
            case 8:
                if (PlayerPrefs.GetInt("isWeapon8Purchased2") == 0)
                {
                    if (weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice <= GLOBALS.totalCoins)
                    {
                        print("You Have Successfully Purchased Weapon" + currentWeaponIndex + "...");
                        equipButton.SetActive(true);
                        buyButton.SetActive(false);
                        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
                        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
                        PlayerPrefs.Save();
                        isWeaponPurchasedText.GetComponent<Text>().enabled = true;
                        isWeaponPurchasedText.GetChild(1).GetComponent<Image>().enabled = false;
                        isWeaponPurchasedText.GetChild(2).GetComponent<Text>().enabled = false;
                        GLOBALS.totalCoins -= weaponDetails[GLOBALS.currSelectedWeaponIndex].weaponPrice;
                        PlayerPrefs.SetInt("totalCoins2", GLOBALS.totalCoins);
                        PlayerPrefs.Save();
                        totalCoinsText.text = "" + GLOBALS.totalCoins;
                        PlayerPrefs.SetInt("isWeapon8Purchased2", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        print("Not Enough Coins We're Showing Store Confirmation Screen...");
                        GLOBALS.isCallingFromWeaponStoreScreen = true;
                        GLOBALS.isCalledFromWeaponStoreScreen = true;
                        OnGamePaused(true);
                    }
                }
                else
                {
                    print("Weapon " + currentWeaponIndex + " is already purchased...");
                }
                break;
        }
    }

    /// <summary>
    /// Closes the screen opened by OnGamePaused and rebuilds the store; it requires pause to be
    /// set, so calling it with no pause screen open throws on the null reference.
    /// </summary>
    public void BackToWeaponStoreScreen()
    {
        // Only the stand is reactivated here, because DisplayCharacterInfo destroys the hidden
        // preview character and spawns a new, active one.
        playerStandClone.SetActive(true);
        Destroy(this.pause.gameObject);
        GLOBALS.isCallingFromWeaponStoreScreen = false;
        // Rebuilding through DisplayCharacterInfo also reloads the coin balance from PlayerPrefs,
        // so coins gained while the pause screen was open show up in the label and the button
        // state.
        DisplayCharacterInfo();
    }

    /// <summary>
    /// Stores the selected index as the unlocked one, saves it, clears the main-menu flag in
    /// GLOBALS and moves on to character selection; it does not check the purchase flag, and it
    /// relies on SetDefaultValues showing the equip button only for owned weapons.
    /// </summary>
    public void Equip_Weapon_For_Fight()
    {
        GLOBALS.currUnlockCharIndex = GLOBALS.currSelectedWeaponIndex;
        PlayerPrefs.SetInt("currUnlockCharIndex2", GLOBALS.currUnlockCharIndex);
        PlayerPrefs.Save();
        GLOBALS.isCallingFromMainMenuScreen = false;
        UFE.StartCharacterSelectionScreen();
    }

    /// <summary>
    /// Called with the new index; it is saved to PlayerPrefs, but OnShow resets
    /// GLOBALS.currSelectedWeaponIndex to 0 on the next visit and does not read the saved value
    /// back.
    /// </summary>
    public void Current_Selected_Weapon(int weaponIndex)
    {
        GLOBALS.currSelectedWeaponIndex = weaponIndex;
        PlayerPrefs.SetInt("currSelectedWeaponIndex2", GLOBALS.currSelectedWeaponIndex);
        PlayerPrefs.Save();
        // Refreshes buttons, labels and the preview character for the new index in one pass.
        DisplayCharacterInfo();
    }

    public void Next_Weapon()
    {
        // Steps the scroll panel one entry forward; the store view itself is only refreshed when
        // DisplayCharacterInfo next runs.
        scrollPanel.GetComponent<ScrollPanelManager>().MoveBy(1);
    }

    public void Previous_Weapon()
    {
        // Steps the scroll panel one entry back; as with Next_Weapon, the labels and preview
        // character stay as they are until DisplayCharacterInfo next runs.
        scrollPanel.GetComponent<ScrollPanelManager>().MoveBy(-1);
    }
}
