/*
 * Runs the character selection screen for story, versus and training room modes, choosing which
 * slot grids, boss panels, counters and popups are visible from UFE.gameMode and from progress
 * keys kept in PlayerPrefs. Awake sets up the 3D stand, camera and canvas and decides which
 * one-time popups to open. OnShow then fills the portrait slots, text counters and audio, and
 * places player 1's hover on the default character. Hovering through SetHoverIndex rebuilds a
 * single idle 3D model of the hovered fighter in playerToDisplay, and the instruction-box Show and
 * Hide methods swap that model and the canvas render mode in and out. DoFixedUpdate sends input
 * each fixed step into the MoveCursor overloads, which turn axis input into a neighbouring
 * portrait slot and then back into an index. OnDisable restores the overlay canvas and destroys
 * the model and the stand.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// p1HoverIndex, p2HoverIndex, selectableCharacters, wrapInput and closing are not declared in this
/// class and are inherited from CharacterSelectionScreen.
/// </summary>
public class DefaultCharacterSelectionScreen : CharacterSelectionScreen
{
    // Cache
    public static DefaultCharacterSelectionScreen instance;
    #region Public Attributes

    /// <summary>
    /// Seconds OnShow waits before starting the music and also before playing onLoadSound.
    /// </summary>
    public float delayBeforePlayingMusic = 0.1f;
    public enum DisplayMode
    {
        CharacterPortrait,
        CharacterGameObject,
    }

    #endregion

    #region Public variables

	public AudioClip moveCursorSound;
	public AudioClip onLoadSound;

    public AudioClip music;
	/// <summary>
	/// When true, OnShow stops sounds at once, before the delayed music and load sound begin.
	/// </summary>
	public bool stopPreviousSoundEffectsOnLoad;

    public Text namePlayer1;
    public Text namePlayer2;
    public DisplayMode displayMode;
    public Image portraitPlayer1, portraitPlayer2;
    public GameObject background3dPrefab;
    public Animator hudPlayer1, hudPlayer2, hudBothPlayers;
    /// <summary>
    /// OnShow clamps this into the range of selectable characters before it places player 1's hover
    /// on it.
    /// </summary>
    public int defaultCharacterPlayer1;
    public Vector3 positionPlayer1 = new Vector3(-4f, 0f, 0f);
    public Vector3 positionPlayer2 = new Vector3(4f, 0f, 0f);
    public int defaultCharacterPlayer2 = 999;
    /// <summary>
    /// Used only by numberOfRows; a value of 0 or less makes that property return 0.
    /// </summary>
    public int charactersPerRow = 4;
	
	
	
	#region Play State variables
	/// <summary>
	/// The podium under the displayed fighter. Awake creates it in training and versus modes and
	/// ShowInstructionBox_UpdateYourPlayer creates one too, each time with its MeshRenderer off;
	/// OnDisable destroys it.
	/// </summary>
	GameObject playerStandClone;
	#endregion 

    #region Dev
    [Header("Dev")]

	public Image[] characters;
	/// <summary>
	/// Placed in portrait slots beyond the number of selectable characters; when null, those slots
	/// are hidden instead.
	/// </summary>
	public Sprite noCharacterSprite;



    public GameObject rateUsPopUp;

    public GameObject popup_Take_Training;

    public GameObject storyModeObjects;

    public Text nameOfCurrentBoss;
    public Image currentBossImage;

    /// <summary>
    /// Indexed by footer tab number, in step with bossSmallImage.
    /// </summary>
    public List<Sprite> bossSpritesSmall = new List<Sprite>();

    /// <summary>
    /// Awake hides these until isBattleModeActivated2 is set and shows them when currentBattle2 is
    /// 2.
    /// </summary>
    public List<GameObject> battleModeButton = new List<GameObject>();
    public List<GameObject> storyModeButton = new List<GameObject>();
    /// <summary>
    /// The first child of each entry holds the Image that receives the matching bossSpritesSmall
    /// sprite.
    /// </summary>
    public List<GameObject> bossSmallImage = new List<GameObject>();

    /// <summary>
    /// Footer tabs; FooterButtonNext enlarges the chosen one with the enabled sprite and shrinks
    /// all the others with the disabled sprite.
    /// </summary>
    public Image[] footerButtons;
    public Sprite footerEnabledButtonImage;
    public Sprite footerDisabledButtonImage;

    public List<Sprite> mapBackgroundSprites = new List<Sprite>();
    public GameObject mapBackground;
    
    public List<Sprite> playerDetailsBackgroundSprites = new List<Sprite>();
    public GameObject playerDetailBackground;


    public Sprite fight_Won_Img_Small_New;


    public GameObject kappo_Levels_Slot_New;
    public Sprite Kappo_Image;

    public GameObject terro_Levels_Slot_New;
    public Sprite Terro_Image;

    public GameObject dracco_Levels_Slot_New;
    public Sprite Dracco_Image;

    public Sprite unknownSprite;

   


    /// <summary>
    /// OnShow shows these only in training room and hides them in story mode.
    /// </summary>
    public List<GameObject> battleModeDaleksLevelTextList = new List<GameObject>();

    /// <summary>
    /// One thumbnail per story fight, indexed from 0; ShowCurrentLevelGUI marks indexes 0 through
    /// currentBattle2.
    /// </summary>
    public List<Image> currBattleThumbnailList = new List<Image>();

    public GameObject playerStand;

    public GameObject upgradePlayer_Btn;

    public GameObject fightButton;
    public GameObject storeButton;

    /// <summary>
    /// OnShow activates the 16-slot grid in versus, the 8-slot grid in training room and neither in
    /// story mode.
    /// </summary>
    public GameObject characterSelectionSlot_16_Players;
    public GameObject characterSelectionSlot_8_Players;

    public GameObject RemainingBattlesSlot;



    public Text totalCoinsText;
    public Text BM_Fight_WonCoins_Text;

    public Text playerLevel_Player1_Text;
    public Text playerLevel_Player2_Text;



    public GameObject instructionBox_GodOfWar;
    public GameObject instructionBox_BlackMagician;
    public GameObject instructionBox_UpdateYourPlayer;
    public GameObject instructionBox_Kappo;
    public GameObject instructionBox_Terro;
    public GameObject instructionBox_Dracco;
    public GameObject instructionBox_BattleModeEnabled;

    public Text currentBattleText;





    public Image upgradableDalekSprite_InstructionBox;


    #endregion

	
    #endregion
    /// <summary>
    /// Ceiling of the selectable character count divided by charactersPerRow. For example, 10
    /// characters at 4 per row gives 10 / 4 = 2, plus one for the remainder of 2, so 3 rows. When
    /// charactersPerRow is 0 or negative the division is skipped and 0 is returned.
    /// </summary>
    public int numberOfRows
    {
        get
        {
            int numberOfChars = GetSelectableCharacters().Length;
            int numberOfRows = 0;
            if(charactersPerRow > 0)
            {
                numberOfRows = numberOfChars / charactersPerRow;
                if (numberOfChars % charactersPerRow != 0)
                    numberOfRows++;
            }        

            return numberOfRows;
        }
    }

    #region Protected Attributes

    protected GameObject background, gameObjectPlayer1, gameObjectPlayer2;

    protected List<Selectable> characterButtonsWhiteList = new List<Selectable>(); //To avoid buttons not allowed on the navigation

    #endregion
    #region Player stands

    /// <summary>
    /// The single 3D fighter model on display; each method that builds a new one destroys the
    /// previous one first, and OnDisable destroys it.
    /// </summary>
    public GameObject playerToDisplay;

    int currentPlayerInVersusMode;
    #endregion
    #region Monobehaviour Methods

    /// <summary>
    /// Sets up the scene for the current mode and opens the popups that are due. Their once-only
    /// behaviour rests on PlayerPrefs flags written here or in the Show methods, so the same box
    /// does not reopen on later visits.
    /// </summary>
    void Awake () {
        instance = this;

        // Story mode uses its own boss panel, so both character grids are hidden.
        if ( UFE.gameMode == GameMode.StoryMode )
		{
            storyModeObjects.SetActive(true);
            characterSelectionSlot_16_Players.SetActive(false);
            characterSelectionSlot_8_Players.SetActive(false);
        }
			
		else
		{
            // Code is to instantiate Dalek Stand as soon as the screen loads and hide the mesh-renderer until or unless a Dalek has been selected
            storyModeObjects.SetActive(false);
            characterSelectionSlot_16_Players.SetActive(true);

            // The stand is created in both modes and stays hidden while the versus intro box is
            // open. The mesh renderer stays off until a fighter is displayed.
            if (UFE.gameMode == GameMode.TrainingRoom)
            {
                // GameObject.Find returns null when no active object named Managers exists, and
                // reading .transform would then throw, so the scene must contain that object.
                playerStandClone = Instantiate(playerStand);
                playerStandClone.transform.parent = GameObject.Find("Managers").transform;
                playerStandClone.transform.position = new Vector3(-36f, -32.5f, 22.0f);
                playerStandClone.transform.rotation = Quaternion.Euler(20.2f, 0f, -4.5f);
                playerStandClone.GetComponent<MeshRenderer>().enabled = false;
            }

            if (UFE.gameMode == GameMode.VersusMode)
            {
                playerStandClone = Instantiate(playerStand);
                playerStandClone.transform.parent = GameObject.Find("Managers").transform;
                playerStandClone.transform.position = new Vector3(-36f, -32.5f, 22.0f);
                playerStandClone.transform.rotation = Quaternion.Euler(20.2f, 0f, -4.5f);
                playerStandClone.GetComponent<MeshRenderer>().enabled = false;
            }

            // This check runs before the intro box may be opened further down in Awake, so on a
            // first visit it is DoFixedUpdate that hides the stand.
            if (instructionBox_BlackMagician.gameObject.activeSelf)
            {
                playerStandClone.gameObject.SetActive(false);
            }

            //Camera code
            Camera.main.transform.position = new Vector3(0f, 0f, -45f);
            // Camera pose and field of view are reset so the 3D stand and model line up with the
            // canvas once it renders through this camera.
            Camera.main.transform.eulerAngles = (UFE.config.cameraOptions.initialRotation);
            Camera.main.fieldOfView = 60.0f;

            UFE.canvas.planeDistance = 100f;   // This is to show the 3d magic circle and the dalek stand being the in the canvas panel
            UFE.canvas.worldCamera = Camera.main;  // This is to show the 3d magic circle and the dalek stand being the in the canvas panel
            UFE.canvas.renderMode = RenderMode.ScreenSpaceCamera;  // This is to show the 3d magic circle and the dalek stand being the in the canvas panel
        }

        // StoryMode DialogueBoxes
        if (UFE.gameMode == GameMode.StoryMode)
        {
            // Each story threshold, currentBattle2 equal to 2, 5, 10 or 15, has its own
            // PlayerPrefs flag. The popup therefore opens at most once per threshold, and only
            // when the count matches exactly.
            if (PlayerPrefs.GetInt("isRatingGiven2") == 0)
            {
                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter2Fights2") == 0) && (PlayerPrefs.GetInt("currentBattle2") == 2))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter2Fights2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                        rateUsPopUp.SetActive(true);
                }

                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter5Fights2") == 0) && (PlayerPrefs.GetInt("currentBattle2") == 5))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter5Fights2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                        rateUsPopUp.SetActive(true);
                }

                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter10Fights2") == 0) && (PlayerPrefs.GetInt("currentBattle2") == 10))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter10Fights2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                        rateUsPopUp.SetActive(true);
                }

                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter15Fights2") == 0) && (PlayerPrefs.GetInt("currentBattle2") == 15))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter15Fights2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                        rateUsPopUp.SetActive(true);
                }
            }
            else
            {
                // Once a rating is recorded, the popup is forced closed in this mode.
                if(rateUsPopUp.activeSelf)
                {
                    rateUsPopUp.SetActive(false);
                }
            }
        }

        // Versus Mode
        if (UFE.gameMode == GameMode.VersusMode)
        {
            if (PlayerPrefs.GetInt("isRatingGiven2") == 0)
            {
                // Versus thresholds count GLOBALS.totalFightsPlayedInVersusMode instead of
                // currentBattle2, and the popup is moved to x = 300, keeping its y and z.
                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter2FightsInVsMode2") == 0) && (GLOBALS.totalFightsPlayedInVersusMode == 2))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter2FightsInVsMode2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                    {
                        rateUsPopUp.gameObject.transform.localPosition = new Vector3(300f, rateUsPopUp.transform.localPosition.y, rateUsPopUp.transform.localPosition.z);
                        rateUsPopUp.SetActive(true);
                    }
                }

                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter5FightsInVsMode2") == 0) && (GLOBALS.totalFightsPlayedInVersusMode == 5))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter5FightsInVsMode2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                    {
                        rateUsPopUp.gameObject.transform.localPosition = new Vector3(300f, rateUsPopUp.transform.localPosition.y, rateUsPopUp.transform.localPosition.z);
                        rateUsPopUp.SetActive(true);
                    }
                }

                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter10FightsInVsMode2") == 0) && (GLOBALS.totalFightsPlayedInVersusMode == 10))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter10FightsInVsMode2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                    {
                        rateUsPopUp.gameObject.transform.localPosition = new Vector3(300f, rateUsPopUp.transform.localPosition.y, rateUsPopUp.transform.localPosition.z);
                        rateUsPopUp.SetActive(true);
                    }
                }

                if ((PlayerPrefs.GetInt("isRateUsPopUpShownAfter15FightsInVsMode2") == 0) && (GLOBALS.totalFightsPlayedInVersusMode == 15))
                {
                    PlayerPrefs.SetInt("isRateUsPopUpShownAfter15FightsInVsMode2", 1);
                    PlayerPrefs.Save();

                    if (!rateUsPopUp.activeSelf)
                    {
                        rateUsPopUp.gameObject.transform.localPosition = new Vector3(300f, rateUsPopUp.transform.localPosition.y, rateUsPopUp.transform.localPosition.z);
                        rateUsPopUp.SetActive(true);
                    }
                }
            }
            else
            {
                if (rateUsPopUp.activeSelf)
                {
                    rateUsPopUp.SetActive(false);
                }
            }
        }
        

        // The counter key acts as a once-only flag: the box opens while the stored value is below
        // 1 and the value is raised right after. The GodOfWar box therefore opens only on the
        // first story-mode visit, and the BlackMagician box below only on the first versus visit.
        if ((PlayerPrefs.GetInt("InstructionBox_GodOfWar_Counter2") < 1) && (UFE.gameMode == GameMode.StoryMode))
        {
            ShowInstructionBox_GodOfWar();
            int counter = PlayerPrefs.GetInt("InstructionBox_GodOfWar_Counter2");
            counter += 1;
            PlayerPrefs.SetInt("InstructionBox_GodOfWar_Counter2", counter);
            PlayerPrefs.Save();
        }

        if ((PlayerPrefs.GetInt("InstructionBox_BlackMagician_Counter2") < 1) && (UFE.gameMode == GameMode.VersusMode))
        {
            ShowInstructionBox_BlackMagician();
            int counter = PlayerPrefs.GetInt("InstructionBox_BlackMagician_Counter2");
            counter += 1;
            PlayerPrefs.SetInt("InstructionBox_BlackMagician_Counter2", counter);
            PlayerPrefs.Save();
        }

        // Boss boxes open when the battle-mode counter is exactly 12, 18 or 25. Each Show method
        // writes its activated flag, so each box appears once. These checks apply in every game
        // mode.
        if ((PlayerPrefs.GetInt("BattleCounter_BattleMode2") == 12) && (PlayerPrefs.GetInt("isKappoActivated2") == 0))
        {
            ShowInstructionBox_Kappo();
        }

        if ((PlayerPrefs.GetInt("BattleCounter_BattleMode2") == 18) && (PlayerPrefs.GetInt("isTerroActivated2") == 0))
        {
            ShowInstructionBox_Terro();
        }
        if ((PlayerPrefs.GetInt("BattleCounter_BattleMode2") == 25) && (PlayerPrefs.GetInt("isDraccoActivated2") == 0))
        {
            ShowInstructionBox_Dracco();
        }

        // BattleModeEnabled Condition

        if (PlayerPrefs.GetInt("isBattleModeActivated2") == 0)
        {
            // Until the battle-mode flag is set, the buttons are hidden. Once it is set, Awake
            // leaves them as they are in the scene, except at currentBattle2 == 2.
            for (int i = 0; i < battleModeButton.Count; i++)
            {
                battleModeButton[i].SetActive(false);
            }

         }

        // Runs after the hiding loop, so at currentBattle2 == 2 the buttons end up visible even on
        // the visit that first sets the flag through ShowInstructionBox_BattleModeEnabled.
        if ((PlayerPrefs.GetInt("currentBattle2") == 2))
        {
            if (PlayerPrefs.GetInt("isBattleModeActivated2") == 0)
            {
                ShowInstructionBox_BattleModeEnabled();
            }

            for (int i = 0; i < battleModeButton.Count; i++)
            {
                battleModeButton[i].SetActive(true);
            }
        }
    }
    #endregion
    #region Instruction Box Methods

    /// <summary>
    /// Closes the training hint popup after five seconds and records that it has been shown.
    /// </summary>
    IEnumerator TrainingPopup()
    {
        // The shown flag is written only after the wait. If the coroutine is stopped first, for
        // example because the object is disabled, the flag stays 0 and HideInstructionBox_GodOfWar
        // will open the popup again.
        yield return new WaitForSeconds(5f);

        PlayerPrefs.SetInt("isTrainHerePopupShown2", 1);
        PlayerPrefs.Save();

        popup_Take_Training.SetActive(false);
    }
    #endregion


    #region Level GUI
    /// <summary>
    /// Updates the story panel for fight number currentBattle2 + 1. currBattleThumbnailList must
    /// hold at least currentBattle2 + 1 entries; for example, currentBattle2 = 3 marks thumbnails 0
    /// to 3 as won.
    /// </summary>
    public void ShowCurrentLevelGUI()
    {
        for (int i = 0; i < (PlayerPrefs.GetInt("currentBattle2") + 1); i++)
        {
            currBattleThumbnailList[i].sprite = fight_Won_Img_Small_New; //sets all the fights which are won in the current section
        }

        // Fight numbers here are currentBattle2 + 1. Fights 1–20 show the first boss and fights
        // 21–40 the second.
        if ((PlayerPrefs.GetInt("currentBattle2") + 1) <= 20)
        {
            currentBossImage.sprite = Kappo_Image;
            // bossSmallImage and bossSpritesSmall both need an entry at index 0 here and at index
            // 1 in the branch below.
            bossSmallImage[0].transform.GetChild(0).GetComponent<Image>().sprite = bossSpritesSmall[0];
            kappo_Levels_Slot_New.SetActive(true);
            terro_Levels_Slot_New.SetActive(false);
            storyModeButton[0].gameObject.SetActive(false);
            dracco_Levels_Slot_New.SetActive(false);
            nameOfCurrentBoss.text = "KAPPO";
        }

        // Fight numbers above GLOBALS.totalFights match neither branch, so the panels keep
        // whatever state they had.
        if ((PlayerPrefs.GetInt("currentBattle2") + 1) > 20 && (PlayerPrefs.GetInt("currentBattle2") + 1) <= GLOBALS.totalFights)
        {
            bossSmallImage[1].transform.GetChild(0).GetComponent<Image>().sprite = bossSpritesSmall[1];
            currentBossImage.sprite = Terro_Image;
            kappo_Levels_Slot_New.SetActive(false);
            terro_Levels_Slot_New.SetActive(true);
            storyModeButton[0].gameObject.SetActive(true);
            dracco_Levels_Slot_New.SetActive(false);
            nameOfCurrentBoss.text = "TERRO";
        }
    }
    #endregion

    #region Rating Methods

    public void HideRateUsPopup()
    {
        if (rateUsPopUp.activeSelf)
            rateUsPopUp.SetActive(false);
    }
    #endregion


    #region Daleks unlocking instruction methods

    // This function is used for upgrading button check

    void CheckForUpdatePlayer()
    {
        // The else-if chain pairs battle thresholds 4, 9, 14, 19, 24, 29, 34 and 38 with unlock
        // index limits 1 to 8, and only the first matching branch runs. For example,
        // currentBattle2 = 10 with currUnlockCharIndex2 = 1 fails the first branch because 1 < 1
        // is false, then matches the second because 10 >= 9 and 1 < 2.
        if (PlayerPrefs.GetInt("currentBattle2") >= 4 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 1)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp12") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp12", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }

            // In every matching branch the upgrade button is shown on each visit, but the popup
            // opens only the first time, guarded by that branch's own key. When no branch matches,
            // the button is left as it was.
            upgradePlayer_Btn.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("currentBattle2") >= 9 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 2)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp22") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp22", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }
            
            upgradePlayer_Btn.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("currentBattle2") >= 14 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 3)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp32") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp32", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }

            upgradePlayer_Btn.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("currentBattle2") >= 19 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 4)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp42") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp42", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }

            upgradePlayer_Btn.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("currentBattle2") >= 24 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 5)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp52") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp52", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }

            upgradePlayer_Btn.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("currentBattle2") >= 29 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 6)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp62") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp62", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }

            upgradePlayer_Btn.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("currentBattle2") >= 34 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 7)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp72") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp72", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }

            upgradePlayer_Btn.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("currentBattle2") >= 38 && PlayerPrefs.GetInt("currUnlockCharIndex2") < 8)
        {
            if (PlayerPrefs.GetInt("isShownUpdateYourPlayerPopUp82") == 0)
            {
                PlayerPrefs.SetInt("isShownUpdateYourPlayerPopUp82", 1);
                PlayerPrefs.Save();

                ShowInstructionBox_UpdateYourPlayer();
            }

            upgradePlayer_Btn.SetActive(true);
        }
    }


    #endregion


    #region Training Mode character display method

    /// <summary>
    /// Gives the same grid swap that OnShow already applies for training room just before it calls
    /// this.
    /// </summary>
    public void TrainingModeCharactersDisplay()
    {
        // This code is to maually shuffle the character panel in Training Mode...
        characterSelectionSlot_8_Players.SetActive(true);
        characterSelectionSlot_16_Players.SetActive(false);
        // Nothing else required in this case...
    }

    #endregion


    #region Blocking Option Method

    /// <summary>
    /// Writes into the shared UFE.config, so the chosen block type stays in effect for matches
    /// started afterwards. Training room always uses HoldBack, whatever GLOBALS.isAutoBlockingOn
    /// says.
    /// </summary>
    public void CheckingForAutoBlocking()
    {
        if (UFE.gameMode == GameMode.TrainingRoom)
        {
            UFE.config.blockOptions.blockType = BlockType.HoldBack;
        }
        else
        {
            if (GLOBALS.isAutoBlockingOn)
            {
                UFE.config.blockOptions.blockType = BlockType.AutoBlock;
            }
            else
            {
                UFE.config.blockOptions.blockType = BlockType.HoldBack;
            }
        }
    }
    #endregion


    #region OnClick Methods

    /// <summary>
    /// Records the rating so that Awake closes the popup on later visits and no further threshold
    /// opens it, then closes the popup and opens the store page through Application.OpenURL.
    /// </summary>
    public virtual void OnRateUs()
    {
        if (PlayerPrefs.GetInt("isRatingGiven2") == 0)
        {
            PlayerPrefs.SetInt("isRatingGiven2", 1);
            PlayerPrefs.Save();
        }

        rateUsPopUp.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.terrafighter");
    }


    public void ShowInstructionBox_GodOfWar()
    {
        instructionBox_GodOfWar.SetActive(true);
    }

    /// <summary>
    /// Closing the GodOfWar box leads straight into the training hint, unless that hint has already
    /// completed its five-second showing.
    /// </summary>
    public void HideInstructionBox_GodOfWar()
    {
        instructionBox_GodOfWar.SetActive(false);

        if (PlayerPrefs.GetInt("isTrainHerePopupShown2") == 0)
        {
            popup_Take_Training.SetActive(true);
            // StartCoroutine with a string finds the method by name, so TrainingPopup must keep
            // that exact name.
            StartCoroutine("TrainingPopup");
        }
    }


    public void ShowInstructionBox_BlackMagician()
    {
        instructionBox_BlackMagician.SetActive(true);
    }

    /// <summary>
    /// Closing the versus intro box brings back the stand, which was hidden while the box was open,
    /// and builds the opening preview model.
    /// </summary>
    public void HideInstructionBox_BlackMagician()
    {
        instructionBox_BlackMagician.SetActive(false);

        // Most important code
        playerStandClone.gameObject.SetActive(true);

        CharacterInfo[] selectableCharacters = GetSelectableCharacters();
        // At least one selectable character is required; the preview shows the first one, not the
        // hovered one.
        CharacterInfo charInfo = selectableCharacters[0];
        if (playerToDisplay != null)
        {
            Destroy(playerToDisplay);
        }
        // The idle clip is taken from the first entry of moves, so that entry and its idle move
        // must be present.
        AnimationClip animationClip = charInfo.moves[0].basicMoves.idle.clip1;

        playerToDisplay = Instantiate(charInfo.characterPrefab);
        playerToDisplay.transform.position = new Vector3(-4.7f, -5.5f, -34.0f);

        playerToDisplay.transform.rotation = Quaternion.Euler(0, 90, 0);    // for Black Magician...
        // The preview copy only displays the fighter, so its HitBoxesScript is switched off.
        playerToDisplay.GetComponent<HitBoxesScript>().enabled = false;

        // The Animator path needs a RuntimeAnimatorController asset named controller1 in a
        // Resources folder with a state named State2. If it is missing, the override controller
        // has no base controller to play.
        if (charInfo.animationType == AnimationType.Legacy)
        {
            Animation anim = playerToDisplay.GetComponent<Animation>();
            if (anim == null)
            {
                anim = playerToDisplay.AddComponent<Animation>();
            }
            anim.AddClip(animationClip, "Idle");
            anim.wrapMode = WrapMode.Loop;
            anim.Play("Idle");
        }
        else
        {
            Animator animator = playerToDisplay.GetComponent<Animator>();
            if (animator == null)
            {
                animator = playerToDisplay.AddComponent<Animator>();
            }
            AnimatorOverrideController animOverrideContr = new AnimatorOverrideController();
            animOverrideContr.runtimeAnimatorController = Resources.Load("controller1") as RuntimeAnimatorController;
            animOverrideContr["State2"] = animationClip;
            animator.avatar = charInfo.avatar;
            animator.applyRootMotion = charInfo.applyRootMotion;
            animator.runtimeAnimatorController = animOverrideContr;
            animator.Play("State2");
        }
    }


    /// <summary>
    /// Puts the camera and canvas in the same state Awake uses for 3D display, then previews the
    /// next character to unlock before it opens the upgrade box.
    /// </summary>
    public void ShowInstructionBox_UpdateYourPlayer()
    {
        Camera.main.transform.position = new Vector3(0f, 0f, -45f);
        Camera.main.transform.eulerAngles = (UFE.config.cameraOptions.initialRotation);
        Camera.main.fieldOfView = 60.0f;

        UFE.canvas.planeDistance = 100f;   // This is to show the 3d magic circle and the dalek stand being the in the canvas panel
        UFE.canvas.worldCamera = Camera.main;  // This is to show the 3d magic circle and the dalek stand being the in the canvas panel
        UFE.canvas.renderMode = RenderMode.ScreenSpaceCamera;  // This is to show the 3d magic circle and the dalek stand being the in the canvas panel

        if (playerStand != null)
        {
            // A new stand is created with its mesh hidden and assigned to playerStandClone, the
            // field that OnDisable destroys.
            playerStandClone = Instantiate(playerStand);
            playerStandClone.GetComponent<MeshRenderer>().enabled = false;
        }


        // The index goes into the full UFE.config.characters list, not the selectable list. For
        // example, GLOBALS.currUnlockCharIndex = 2 previews entry 3, and the list must extend that
        // far.
        CharacterInfo charInfo = UFE.config.characters[GLOBALS.currUnlockCharIndex + 1];
        if (playerToDisplay != null)
        {
            Destroy(playerToDisplay);
        }
        AnimationClip animationClip = charInfo.moves[0].basicMoves.idle.clip1;

        playerToDisplay = Instantiate(charInfo.characterPrefab);
        playerToDisplay.transform.position = new Vector3(-4.9f, -5.5f, -34.5f);
        playerToDisplay.transform.rotation = Quaternion.Euler(0, 90, 0);
        playerToDisplay.GetComponent<HitBoxesScript>().enabled = false;

        if (charInfo.animationType == AnimationType.Legacy)
        {
            Animation anim = playerToDisplay.GetComponent<Animation>();
            if (anim == null)
            {
                anim = playerToDisplay.AddComponent<Animation>();
            }
            anim.AddClip(animationClip, "Idle");
            anim.wrapMode = WrapMode.Loop;
            anim.Play("Idle");
        }
        else
        {
            Animator animator = playerToDisplay.GetComponent<Animator>();
            if (animator == null)
            {
                animator = playerToDisplay.AddComponent<Animator>();
            }
            AnimatorOverrideController animOverrideContr = new AnimatorOverrideController();
            animOverrideContr.runtimeAnimatorController = Resources.Load("controller1") as RuntimeAnimatorController;
            animOverrideContr["State2"] = animationClip;
            animator.avatar = charInfo.avatar;
            animator.applyRootMotion = charInfo.applyRootMotion;
            animator.runtimeAnimatorController = animOverrideContr;
            animator.Play("State2");
        }


        instructionBox_UpdateYourPlayer.SetActive(true);
    }

    /// <summary>
    /// Overlay mode draws the canvas over the scene again, hiding the 3D view, and the preview
    /// model is removed; the stand stays until OnDisable.
    /// </summary>
    public void HideInstructionBox_UpdateYourPlayer()
    {
        // This is just for the upgrading popUpBox in Story mode...
        UFE.canvas.renderMode = RenderMode.ScreenSpaceOverlay;

        Destroy(playerToDisplay);
        instructionBox_UpdateYourPlayer.SetActive(false);
    }




    /// <summary>
    /// Writing isKappoActivated2 is what stops Awake from reopening this box. The Terro and Dracco
    /// pairs below work the same way with their own keys.
    /// </summary>
    public void ShowInstructionBox_Kappo()
    {
        instructionBox_Kappo.SetActive(true);               // Here instruction-box for bosses are called

        PlayerPrefs.SetInt("isKappoActivated2", 1);
        PlayerPrefs.Save();
    }

    public void HideInstructionBox_Kappo()
    {
        instructionBox_Kappo.SetActive(false);
    }




    public void ShowInstructionBox_Terro()
    {
        instructionBox_Terro.SetActive(true);

        PlayerPrefs.SetInt("isTerroActivated2", 1);
        PlayerPrefs.Save();
    }

    public void HideInstructionBox_Terro()
    {
        instructionBox_Terro.SetActive(false);
    }





    public void ShowInstructionBox_Dracco()
    {
        instructionBox_Dracco.SetActive(true);

        PlayerPrefs.SetInt("isDraccoActivated2", 1);
        PlayerPrefs.Save();
    }

    public void HideInstructionBox_Dracco()
    {
        instructionBox_Dracco.SetActive(false);
    }


    /// <summary>
    /// Sets isBattleModeActivated2, which stops Awake from hiding the battle-mode buttons on later
    /// visits and from opening this box again.
    /// </summary>
    public void ShowInstructionBox_BattleModeEnabled()
    {
        instructionBox_BattleModeEnabled.SetActive(true);

        PlayerPrefs.SetInt("isBattleModeActivated2", 1);
        PlayerPrefs.Save();
    }

    public void HideInstructionBox_BattleModeEnabled()
    {
        instructionBox_BattleModeEnabled.SetActive(false);
    }

    #endregion




    public virtual void StartTrainingMode()        // this is done so that we can  over-write the gameMode later on if required
    {
        UFE.StartTrainingMode();
    }

    /// <summary>
    /// Puts the unknown sprite on the boss image before UFE starts a player-versus-CPU match.
    /// </summary>
    public virtual void StartVersusMode()          // this is done so that we can  over-write the gameMode later on if required
    {
        currentBossImage.sprite = unknownSprite;
        UFE.StartPlayerVersusCpu();
    }


    /// <summary>
    /// Returns the canvas to overlay and removes the 3D objects this screen created, so none of
    /// them carry over to the next screen.
    /// </summary>
    public void OnDisable()
    {
        UFE.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        Destroy(playerToDisplay);
        Destroy(playerStandClone);
    }



    /// <summary>
    /// Switches the boss tab. buttonNo must be a valid index into footerButtons, and the tabs that
    /// use it also index bossSmallImage and bossSpritesSmall with it.
    /// </summary>
    public void FooterButtonNext(int buttonNo)
    {
        // The chosen tab becomes 55 by 55 with the enabled sprite; the loop below sets every other
        // tab to 45 by 45 with the disabled sprite.
        footerButtons[buttonNo].GetComponent<RectTransform>().sizeDelta = new Vector2(55f, 55f);
        footerButtons[buttonNo].sprite = footerEnabledButtonImage;

        for (int i = 0; i < footerButtons.Length; i++)
        {
            if (i != buttonNo)
            {
                footerButtons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(45f, 45f);
                footerButtons[i].sprite = footerDisabledButtonImage;
            }
        }



        switch (buttonNo)
        {
            case 0:
                fightButton.SetActive(true);
                storeButton.SetActive(true);

                currentBossImage.sprite = Kappo_Image;
                bossSmallImage[buttonNo].transform.GetChild(0).GetComponent<Image>().sprite = bossSpritesSmall[buttonNo];
                playerDetailBackground.GetComponent<Image>().sprite = playerDetailsBackgroundSprites[0];

                kappo_Levels_Slot_New.SetActive(true);
                terro_Levels_Slot_New.SetActive(false);
                dracco_Levels_Slot_New.SetActive(false);

                nameOfCurrentBoss.text = "KAPPO";

                // On this tab the story-mode button appears only once the player has passed fight
                // 20.
                if ((PlayerPrefs.GetInt("currentBattle2") + 1) <= 20)
                {
                    storyModeButton[0].gameObject.SetActive(false);
                }
                else
                {
                    storyModeButton[0].gameObject.SetActive(true);
                }
                break;

            case 1:
                currentBossImage.sprite = Terro_Image;
                bossSmallImage[buttonNo].transform.GetChild(0).GetComponent<Image>().sprite = bossSpritesSmall[buttonNo];
                playerDetailBackground.GetComponent<Image>().sprite = playerDetailsBackgroundSprites[0];

                // Both sides compare the fight number, currentBattle2 + 1, so this tab is active
                // for fights 21 to 40.
                if ((PlayerPrefs.GetInt("currentBattle2") + 1) > 20 && (PlayerPrefs.GetInt("currentBattle2") + 1) <= GLOBALS.totalFights)
                {
                    kappo_Levels_Slot_New.SetActive(false);
                    terro_Levels_Slot_New.SetActive(true);
                    storyModeButton[0].gameObject.SetActive(true);

                    fightButton.SetActive(true);
                    storeButton.SetActive(true);
                }
                else
                {
                    // Before fight 21 this tab is a locked preview: no level slots are shown and
                    // the fight and store buttons are hidden.
                    kappo_Levels_Slot_New.SetActive(false);
                    terro_Levels_Slot_New.SetActive(false);
                    storyModeButton[0].gameObject.SetActive(false);

                    fightButton.SetActive(false);
                    storeButton.SetActive(false);
                }
                dracco_Levels_Slot_New.SetActive(false);

                nameOfCurrentBoss.text = "TERRO";
                break;

            case 2:
                currentBossImage.sprite = Dracco_Image;
                // The small boss image is revealed from currentBattle2 = 34, which is fight 35,
                // and this method never hides it again. The fight and store buttons are always
                // hidden on this tab.
                if (PlayerPrefs.GetInt("currentBattle2") >= 34)
                {
                    bossSmallImage[buttonNo].SetActive(true);
                }
                playerDetailBackground.GetComponent<Image>().sprite = playerDetailsBackgroundSprites[0];

                kappo_Levels_Slot_New.SetActive(false);
                terro_Levels_Slot_New.SetActive(false);
                dracco_Levels_Slot_New.SetActive(false);      

                nameOfCurrentBoss.text = "DRACCO";

                fightButton.SetActive(false);
                storeButton.SetActive(false);
                break;

            default:
                // Any other tab number turns on children 6 and 7 of the player detail background
                // and shows the first-boss layout. That background must have at least eight
                // children.
                playerDetailBackground.transform.GetChild(6).gameObject.SetActive(true);
                playerDetailBackground.transform.GetChild(7).gameObject.SetActive(true);

                currentBossImage.sprite = Kappo_Image;
                bossSmallImage[buttonNo].transform.GetChild(0).GetComponent<Image>().sprite = bossSpritesSmall[buttonNo];
                playerDetailBackground.GetComponent<Image>().sprite = playerDetailsBackgroundSprites[0];

                kappo_Levels_Slot_New.SetActive(true);
                terro_Levels_Slot_New.SetActive(false);
                dracco_Levels_Slot_New.SetActive(false);

                nameOfCurrentBoss.text = "KAPPO";
                break;
        }
    }

    #region Public Methods

    /// <summary>
    /// Rebuilds the navigation callbacks every fixed step and keeps the stand hidden while the
    /// versus intro box is open.
    /// </summary>
    public override void DoFixedUpdate()
	{
        base.DoFixedUpdate();
        // Two human players in a non-story mode: each player's input moves that player's own
        // cursor and fires that player's own select and deselect.
        if (UFE.gameMode != GameMode.StoryMode && !UFE.GetCPU(2))
		{
			this.SpecialNavigationSystem(1, new UFEScreenExtensions.MoveCursorCallback((float horizontalAxis, float verticalAxis, bool horizontalAxisDown, bool verticalAxisDown,
			bool confirmButtonDown, bool cancelButtonDown, AudioClip sound) =>
			{
				MoveCursor(1, horizontalAxis, verticalAxis, horizontalAxisDown, verticalAxisDown,
					confirmButtonDown, cancelButtonDown, sound);
			}, null),
            new UFEScreenExtensions.ActionCallback((AudioClip sound) =>
            {
                TrySelectCharacter(p1HoverIndex, 1);
            }, null),

            	new UFEScreenExtensions.ActionCallback((AudioClip sound) => {
				TryDeselectCharacter(1);
			}, null));

			this.SpecialNavigationSystem(2, new UFEScreenExtensions.MoveCursorCallback((float horizontalAxis, float verticalAxis, bool horizontalAxisDown, bool verticalAxisDown,
			bool confirmButtonDown, bool cancelButtonDown, AudioClip sound) =>
			{
				MoveCursor(2, horizontalAxis, verticalAxis, horizontalAxisDown, verticalAxisDown,
					confirmButtonDown, cancelButtonDown, sound);
			}, null),
            new UFEScreenExtensions.ActionCallback((AudioClip sound) =>
            {
                TrySelectCharacter(p2HoverIndex, 2);
            }, null),

            new UFEScreenExtensions.ActionCallback((AudioClip sound) => { TryDeselectCharacter(2); }, null));
		}
		else
		{
            
			// Story mode, or a CPU as player 2: player 1's input moves player 1's cursor until
			// player 1 has a character, then moves player 2's cursor.
			this.SpecialNavigationSystem(1, new UFEScreenExtensions.MoveCursorCallback((float horizontalAxis, float verticalAxis, bool horizontalAxisDown, bool verticalAxisDown,
			bool confirmButtonDown, bool cancelButtonDown, AudioClip sound) =>
			{
				MoveCursor(UFE.config.player1Character == null ? 1 : 2, horizontalAxis, verticalAxis, horizontalAxisDown, verticalAxisDown,
					confirmButtonDown, cancelButtonDown, sound);
			}, null), new UFEScreenExtensions.ActionCallback(TrySelectCharacter, null), new UFEScreenExtensions.ActionCallback(TryDeselectCharacter, null));
		}

        // Checked every fixed step, so the stand stays hidden for as long as the box is open,
        // including the first visit, when Awake opens the box after its own check.
        if (instructionBox_BlackMagician.activeSelf == true)
        {
            playerStandClone.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Ignored while the screen is closing. Otherwise the base class records the hover, a new 3D
	/// model may be built for player 1, and the HUD is refreshed.
	/// </summary>
	public override void SetHoverIndex(int player, int characterIndex)
	{
		if (!closing)
		{
			base.SetHoverIndex(player, characterIndex);

			CharacterInfo[] selectableCharacters = GetSelectableCharacters();
			// The index must be valid for both the selectable characters and the portrait slots. A
			// -1 or out-of-range index skips the model but still refreshes the HUD.
			if (characterIndex >= 0 && characterIndex < selectableCharacters.Length && characterIndex < characters.Length)
			{
				CharacterInfo charInfo = selectableCharacters[0];

				// Only player 1's hover rebuilds the model; player 2 moving changes only the HUD.
				if (player == 1)
				{
					if (UFE.gameMode == GameMode.VersusMode)
					{
                         // No model is built while the intro box is open; closing it builds the
                         // first character's preview instead.
                         if (instructionBox_BlackMagician.gameObject.activeSelf == false)
                        {
                            charInfo = selectableCharacters[characterIndex];
                            if (playerToDisplay != null)
                            {
                                Destroy(playerToDisplay);
                            }
                            AnimationClip animationClip = charInfo.moves[0].basicMoves.idle.clip1;

                            playerToDisplay = Instantiate(charInfo.characterPrefab);

                            // Parented under Managers like the stand, and placed in the same pose
                            // as the intro preview.
                            playerToDisplay.transform.parent = GameObject.Find("Managers").transform;
                            playerToDisplay.transform.position = new Vector3(-4.7f, -5.5f, -34.0f);
                            playerToDisplay.transform.rotation = Quaternion.Euler(0, 90, 0);
                            playerToDisplay.GetComponent<HitBoxesScript>().enabled = false;

                            // Legacy fighters use an Animation component looping the idle clip
                            // under the name "Idle". Others get an Animator whose override
                            // controller maps the idle clip onto State2.
                            if (charInfo.animationType == AnimationType.Legacy)
                            {
                                Animation anim = playerToDisplay.GetComponent<Animation>();
                                if (anim == null)
                                {
                                    anim = playerToDisplay.AddComponent<Animation>();
                                }
                                anim.AddClip(animationClip, "Idle");
                                anim.wrapMode = WrapMode.Loop;
                                anim.Play("Idle");
                            }
                            else
                            {
                                Animator animator = playerToDisplay.GetComponent<Animator>();
                                if (animator == null)
                                {
                                    animator = playerToDisplay.AddComponent<Animator>();
                                }
                                AnimatorOverrideController animOverrideContr = new AnimatorOverrideController();
                                animOverrideContr.runtimeAnimatorController = Resources.Load("controller1") as RuntimeAnimatorController;
                                animOverrideContr["State2"] = animationClip;
                                animator.avatar = charInfo.avatar;
                                animator.applyRootMotion = charInfo.applyRootMotion;
                                animator.runtimeAnimatorController = animOverrideContr;
                                animator.Play("State2");
                            }
                        }
                    } 
					else if (UFE.gameMode == GameMode.TrainingRoom )
					{
                            // Same model setup as versus mode, with no intro-box check, because
                            // that box opens only in versus mode.
                            charInfo = selectableCharacters[characterIndex];
                            if (playerToDisplay != null)
                            {
                                Destroy(playerToDisplay);
                            }
                            AnimationClip animationClip = charInfo.moves[0].basicMoves.idle.clip1;

                            playerToDisplay = Instantiate(charInfo.characterPrefab);

                            playerToDisplay.transform.parent = GameObject.Find("Managers").transform;
                            playerToDisplay.transform.position = new Vector3(-4.7f, -5.5f, -34.0f);
                            playerToDisplay.transform.rotation = Quaternion.Euler(0, 90, 0);
                            playerToDisplay.GetComponent<HitBoxesScript>().enabled = false;

                            if (charInfo.animationType == AnimationType.Legacy)
                            {
                                Animation anim = playerToDisplay.GetComponent<Animation>();
                                if (anim == null)
                                {
                                    anim = playerToDisplay.AddComponent<Animation>();
                                }
                                anim.AddClip(animationClip, "Idle");
                                anim.wrapMode = WrapMode.Loop;
                                anim.Play("Idle");
                            }
                            else
                            {
                                Animator animator = playerToDisplay.GetComponent<Animator>();
                                if (animator == null)
                                {
                                    animator = playerToDisplay.AddComponent<Animator>();
                                }
                                AnimatorOverrideController animOverrideContr = new AnimatorOverrideController();
                                animOverrideContr.runtimeAnimatorController = Resources.Load("controller1") as RuntimeAnimatorController;
                                animOverrideContr["State2"] = animationClip;
                                animator.avatar = charInfo.avatar;
                                animator.applyRootMotion = charInfo.applyRootMotion;
                                animator.runtimeAnimatorController = animOverrideContr;
                                animator.Play("State2");
                            }
                    }
                }
			}

			UpdateHud();
		}
    }
	
    /// <summary>
    /// Refreshes the HUD after the base class accepts a pick, so the IsSelected flags reflect the
    /// new choice.
    /// </summary>
    public override void OnCharacterSelectionAllowed(int characterIndex, int player)
	{
		base.OnCharacterSelectionAllowed(characterIndex, player);

		UpdateHud();
	}
	
	/// <summary>
	/// Sets up the mode-specific layout and counters, fills the portrait slots, starts the audio
	/// and places player 1's hover before running the base show logic.
	/// </summary>
	public override void OnShow()
	{
        #region Levels GUI code

        totalCoinsText.text = GLOBALS.totalCoins.ToString();

        if (UFE.gameMode == GameMode.StoryMode)
		{           
            // The popup is centred in story mode and moved to x = 300 in versus mode, the position
            // Awake also uses.
            rateUsPopUp.gameObject.transform.localPosition = Vector3.zero;
            playerLevel_Player1_Text.gameObject.SetActive(true);
            playerLevel_Player2_Text.gameObject.SetActive(true);

            characterSelectionSlot_8_Players.SetActive(false);
            characterSelectionSlot_16_Players.SetActive(false);

            BM_Fight_WonCoins_Text.gameObject.SetActive(false);

            // Shows the 1-based fight number against the total; for example, currentBattle2 = 4
            // displays "Fight : 5/" followed by GLOBALS.totalFights.
            currentBattleText.text = "Fight : " + (PlayerPrefs.GetInt("currentBattle2") + 1).ToString() + "/" + GLOBALS.totalFights.ToString();
            // CheckForUpdatePlayer may open the upgrade box, which switches the canvas to
            // screen-space camera and builds a preview model before the rest of OnShow runs.
            CheckForUpdatePlayer();

            ShowCurrentLevelGUI();

            for (int i = 0; i < battleModeDaleksLevelTextList.Count; i++)
            {
                battleModeDaleksLevelTextList[i].SetActive(false);
            }

        }
        else if (UFE.gameMode == GameMode.VersusMode)
        {
            rateUsPopUp.gameObject.transform.localPosition = new Vector3(300f, 0f, 0f);

            upgradePlayer_Btn.SetActive(false);
            playerLevel_Player1_Text.gameObject.SetActive(false);
            playerLevel_Player2_Text.gameObject.SetActive(false);

            characterSelectionSlot_8_Players.SetActive(false);
            characterSelectionSlot_16_Players.SetActive(true);

            // The versus counter shows the stored battle-mode win count as it is, without adding
            // 1.
            currentBattleText.text = "Won Fight : " + PlayerPrefs.GetInt("BattleCounter_BattleMode2");
        }
        else if (UFE.gameMode == GameMode.TrainingRoom)
        {
            playerLevel_Player1_Text.gameObject.SetActive(false);
            playerLevel_Player2_Text.gameObject.SetActive(false);

            characterSelectionSlot_8_Players.SetActive(true);
            characterSelectionSlot_16_Players.SetActive(false);

            TrainingModeCharactersDisplay();

            BM_Fight_WonCoins_Text.gameObject.SetActive(false);

            currentBattleText.text = "";

            for (int i = 0; i < battleModeDaleksLevelTextList.Count; i++)
            {
                battleModeDaleksLevelTextList[i].SetActive(true);
            }
        }

        #endregion

        // Fills the first min(selectable characters, portrait slots) slots with character
        // portraits, then fills or hides the remaining slots.
        if (characters != null)
		{
			CharacterInfo[] availableChars = GetSelectableCharacters();
			for (int i = 0; i < availableChars.Length && i < characters.Length; i++)
			{
                characters[i].gameObject.SetActive(true);

                // A new sprite is built from the whole small profile texture on every OnShow.
                characters[i].sprite = Sprite.Create(availableChars[i].profilePictureSmall, new Rect(0, 0, availableChars[i].profilePictureSmall.width, availableChars[i].profilePictureSmall.height), new Vector2(0.5f * availableChars[i].profilePictureSmall.width, 0.5f * availableChars[i].profilePictureSmall.height));
            }

            // Starts at the count of available characters, so it does nothing when there are at
            // least as many characters as slots. For example, 6 characters and 8 slots fill slots
            // 6 and 7.
            for (int i = availableChars.Length; i < characters.Length; i++)
            {
                if (noCharacterSprite != null)
                {
                    characters[i].gameObject.SetActive(true);
                    characters[i].sprite = noCharacterSprite;
                }
                else
                {
                    characters[i].gameObject.SetActive(false);
                }
            }
        }

        // Runs after the slots are filled and before the whitelist is cleared.
        base.OnShow();
        // Leaves the list empty; it is the list that the axis-down MoveCursor overload passes to
        // FindSelectableGameObject.
        characterButtonsWhiteList.Clear();

        if (music != null)
        {
			// Music and the load sound both wait delayBeforePlayingMusic, while StopSounds below
			// runs at once, so it does not cut them off.
			UFE.DelayLocalAction(() => { UFE.PlayMusic(music); }, delayBeforePlayingMusic);

        }

        if (stopPreviousSoundEffectsOnLoad)
            UFE.StopSounds();

		if (onLoadSound != null)
		{
			UFE.DelayLocalAction(() => { UFE.PlaySound(onLoadSound); }, delayBeforePlayingMusic);
		}

		// Keeps the default within 0 to count - 1; for example, a default of 9 with 8 characters
		// gives 7. With no characters, Mathf.Clamp returns -1, and SetHoverIndex then skips the
		// model.
		SetHoverIndex(1,
			Mathf.Clamp(defaultCharacterPlayer1, 0, GetSelectableCharacters().Length - 1));

		// In non-story modes the SetHoverIndex call above has already refreshed the HUD, so only
		// the player 2 portrait is turned on here.
		if (UFE.gameMode == GameMode.StoryMode)
		{
			UpdateHud();
		}
		else
		{
            if (portraitPlayer2 != null)
            {
                portraitPlayer2.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Limits the cursor to slots that have both a character and a portrait; for example, 8
    /// characters and 16 slots give 7. If either count is 0 the result is -1.
    /// </summary>
    protected override int GetMaxCharacterIndex()
    {
        return Mathf.Min(selectableCharacters.Length, characters.Length) - 1;
    }
    /// <summary>
    /// Drives the HUD Animators through their IsHidden and IsSelected bools. IsSelected is true
    /// once the player's character is set in UFE.config.
    /// </summary>
    protected virtual void UpdateHud()
	{
		// Story mode only ever shows player 1's HUD; player 2's HUD and the combined HUD are
		// hidden.
		if (UFE.gameMode == GameMode.StoryMode)
		{
			if (hudPlayer1 != null)
			{
				hudPlayer1.SetBool("IsHidden", false);
				hudPlayer1.SetBool("IsSelected", UFE.config.player1Character != null);
            }
			if (hudPlayer2 != null)
			{
                hudPlayer2.SetBool("IsHidden", true);
                hudPlayer2.SetBool("IsSelected", UFE.config.player2Character != null);
            }

			if (hudBothPlayers != null)
			{
				hudBothPlayers.SetBool("IsHidden", true);
				hudBothPlayers.SetBool("IsSelected", UFE.config.player1Character != null && UFE.config.player2Character != null);
            }
        }
		else
		{
			// When both cursors are on the same slot, the combined HUD is shown in place of the
			// two single ones. For example, p1HoverIndex = 3 and p2HoverIndex = 3 hide the player
			// 1 and player 2 HUDs and show hudBothPlayers.
			if (hudPlayer1 != null)
			{
				hudPlayer1.SetBool("IsHidden", p1HoverIndex == p2HoverIndex);
				hudPlayer1.SetBool("IsSelected", UFE.config.player1Character != null);
			}

			if (hudPlayer2 != null)
			{
				hudPlayer2.SetBool("IsHidden", p1HoverIndex == p2HoverIndex);
				hudPlayer2.SetBool("IsSelected", UFE.config.player2Character != null);
			}

			if (hudBothPlayers != null)
			{
				hudBothPlayers.SetBool("IsHidden", p1HoverIndex != p2HoverIndex);
				hudBothPlayers.SetBool("IsSelected", UFE.config.player1Character != null && UFE.config.player2Character != null);
			}
		}
	}


	#region Navigation Methods

	/// <summary>
	/// Final step for every cursor move: both input overloads turn input into a target index and
	/// call this, which applies it through SetHoverIndex. That call may leave the index unchanged,
	/// for example while the screen is closing.
	/// </summary>
	protected virtual void MoveCursor(int player, int characterIndex)
	{
		//If there is no change, don't play the sound
		int prevIndex = GetHoverIndex(player);
		SetHoverIndex(player, characterIndex);
		int currIndex = GetHoverIndex(player);

		if (prevIndex != currIndex && moveCursorSound != null)
			UFE.PlaySound(moveCursorSound);
    }

    /// <summary>
    /// Offline, it moves player 1 until player 1 has a character, then player 2, except in story
    /// mode. Online, it moves only the local player's cursor, and only while that player has no
    /// character.
    /// </summary>
    protected virtual void MoveCursor(AbstractInputController controller)
	{
		if (!UFE.isConnected)
		{
			if (UFE.config.player1Character == null)
			{
				MoveCursor(controller, 1);
			}
			else if (UFE.config.player2Character == null && UFE.gameMode != GameMode.StoryMode)
			{
				MoveCursor(controller, 2);
			}
		}
		else
		{
			int player = UFE.GetLocalPlayer();
			if (player == 1 && UFE.config.player1Character == null)
			{
				MoveCursor(controller, 1);
			}
			else if (player == 2 && UFE.config.player2Character == null)
			{
				MoveCursor(controller, 2);
			}
		}
	}

	/// <summary>
	/// Reads raw axis values, so it reacts every call while a direction is held, not just when a
	/// direction is first pressed.
	/// </summary>
	protected virtual void MoveCursor(AbstractInputController controller, int player)
	{
		float horizontalAxisValue = controller.GetAxisRaw(controller.horizontalAxis);
		float verticalAxisValue = controller.GetAxisRaw(controller.verticalAxis);

		// The cursor moves only before this player has picked a character.
		bool characterSelected = true;
		int currHoverIndex = -1;
		if (player == 1)
		{
			currHoverIndex = p1HoverIndex;
			characterSelected = UFE.config.player1Character != null;
		}
		else if (player == 2)
		{
			currHoverIndex = p2HoverIndex;
			characterSelected = UFE.config.player2Character != null;
		}

		if (!characterSelected
			&& currHoverIndex >= 0)
		{
			Vector3 direction = Vector3.zero;
			if (horizontalAxisValue > 0)
			{
				direction = Vector3.right;
			}
			else if (horizontalAxisValue < 0)
			{
				direction = Vector3.left;
			}

			// Vertical is checked after horizontal and overwrites it, so a diagonal input moves up
			// or down.
			if (verticalAxisValue > 0)
			{
				direction = Vector3.up;
			}
			else if (verticalAxisValue < 0)
			{
				direction = Vector3.down;
			}

			GameObject currentGameObject = characters[currHoverIndex].gameObject;
			GameObject nextGameObject = currentGameObject.FindSelectableGameObject(direction, wrapInput);

			// With no neighbour in that direction the cursor stays on its own slot, so the next
			// MoveCursor call sees no change and plays no sound.
			if (nextGameObject == null)
			{
				nextGameObject = currentGameObject;
			}

			if (nextGameObject != null)
			{
				// Stays -1 if the object found is not one of the portrait slots, and is passed on
				// as is.
				int newIndex = -1;

				for (int i = 0; i < characters.Length; i++)
				{
					if (characters[i].gameObject == nextGameObject)
					{
						newIndex = i;
						break;
					}
				}

				MoveCursor(player, newIndex);
			}
		}
	}

	/// <summary>
	/// Callback path used by DoFixedUpdate. It moves only on the frame an axis goes down, so each
	/// press moves at most one slot, and it uses characterButtonsWhiteList when searching for the
	/// neighbour.
	/// </summary>
	protected virtual void MoveCursor(int player, float horizontalAxis, float verticalAxis,
		bool horizontalAxisDown, bool verticalAxisDown,
		bool confirmButtonDown, bool cancelButtonDown, AudioClip sound)
	{
		// As above, input is ignored after a pick.
		bool characterSelected = true;
		int currHoverIndex = -1;
		if (player == 1)
		{
			currHoverIndex = p1HoverIndex;
			characterSelected = UFE.config.player1Character != null;
		}
		else if (player == 2)
		{
			currHoverIndex = p2HoverIndex;
			characterSelected = UFE.config.player2Character != null;
		}
		if (!characterSelected
			&& currHoverIndex >= 0)
		{
			Vector3 direction = Vector3.zero;
			if (horizontalAxisDown)
			{
				if (horizontalAxis > 0f)
					direction = Vector3.right;
				else if (horizontalAxis < 0f)
					direction = Vector3.left;

			}
			if (verticalAxisDown)
			{
				if (verticalAxis > 0f)
					direction = Vector3.up;
				else if (verticalAxis < 0f)
					direction = Vector3.down;

			}

			if (direction != Vector3.zero)
			{
				GameObject currentGameObject = characters[currHoverIndex].gameObject;
				GameObject nextGameObject = currentGameObject.FindSelectableGameObject(direction, wrapInput, characterButtonsWhiteList);

				// Finding no neighbour or the same slot ends the move here, so SetHoverIndex is
				// not called; the raw-axis overload calls it anyway.
				if (nextGameObject != null && nextGameObject != currentGameObject)
				{
					int newIndex = -1;

					for (int i = 0; i < characters.Length; i++)
					{
						if (characters[i].gameObject == nextGameObject)
						{
							newIndex = i;
							break;
						}
					}

					MoveCursor(player, newIndex);
				}
			}
		}
	}

	/// <summary>
	/// Adapters that match the ActionCallback signature for DoFixedUpdate; the clip is ignored and
	/// the call goes to the parameterless base method.
	/// </summary>
	protected virtual void TryDeselectCharacter(AudioClip sound)
	{
		TryDeselectCharacter();
	}

	protected virtual void TrySelectCharacter(AudioClip sound)
	{
		TrySelectCharacter();
	}
	#endregion

	#endregion
}
