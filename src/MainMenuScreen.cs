/*
 * Resets the main camera whenever the menu appears and sends each button to a UFE screen, an
 * external store or social page, or the native share sheet.
 */
using UnityEngine;
using UnityEngine.UI;
using UFE3D;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

public class MainMenuScreen : UFEScreen {
	#region Private Properties
	/// <summary>
	/// These share targets are hidden from the share sheet; the array is empty by default, so none
	/// are excluded.
	/// </summary>
	[SerializeField, Header("Share Sheet Properties")]
	private eShareOptions[]			m_excludedOptions	= new eShareOptions[0];
	#endregion

	#region Protected Members
	
	public override void OnShow () {
		// A fixed camera pose is applied each time the menu shows: 45 units back on Z, tilted 6.95
		// degrees about X, with a 60-degree field of view.
		Camera.main.transform.position = new Vector3(0,0,-45.0f);
		Camera.main.transform.rotation = Quaternion.AngleAxis(6.95f, Vector3.right);
		Camera.main.fieldOfView = 60.0f;
		
	}
	

	#endregion

	#region UI Buttons

	public virtual void Quit () {
		UFE.Quit();
	}

	public virtual void GoToCharacterSelectionScreen() {
		// The flag is set before the mode starts, unlike GoToStoryModeScreen, which starts the
		// same mode without setting it.
		GLOBALS.isCallingFromMainMenuScreen = true;
		UFE.StartStoryMode();
	}
	public virtual void GoToTerraFighter_2(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.fightergame2");
	}
	public virtual void GoToTerraFighter_1(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.fightergame");
	}
	public virtual void OnShareUs()
	{
		ShareSheet _shareSheet	= new ShareSheet();
		_shareSheet.Text		= "Play Ultimate Fighting Game !!!";
		_shareSheet.URL			= "https://play.google.com/store/apps/details?id=com.example.fightergame&hl=en";
		_shareSheet.ExcludedShareOptions = m_excludedOptions;
		
		// The popover is anchored at the last touch before the view opens, and FinishedSharing
		// receives the result.
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		NPBinding.Sharing.ShowView(_shareSheet, FinishedSharing);
	}
	public virtual void OnRateUs()
	{
		// GetInt returns 0 for a missing key, so the flag is written and saved only on the first
		// press; the store page opens on every press.
		if(PlayerPrefs.GetInt("isRatingGiven2") == 0){
			PlayerPrefs.SetInt("isRatingGiven2",1);
			PlayerPrefs.Save();
		}

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.fightergame2");
	}
	public virtual void OnFacebook(){
		Application.OpenURL("https://www.facebook.com/ExampleFighterGame/");
	}

	void FinishedSharing (eShareResult _result)
	{
		// The share result is only logged to the console.
		print ("Finished sharing");
		print("Share Result = " + _result);
	}

	public void OnMoreApps(){
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
	}

	public virtual void GoToBluetoothPlayScreen() {
		UFE.StartBluetoothGameScreen();
	}
	public virtual void GoToStoryModeScreen() {

		UFE.StartStoryMode();
	}
	public virtual void GoToVersusModeScreen() {
		UFE.StartVersusModeScreen();
	}
	public virtual void GoToTrainingModeScreen() {
		UFE.StartTrainingMode();
	}
	public virtual void GoToNetworkPlayScreen() {
        UFE.StartNetworkGameScreen();
    }
    public virtual void GoToOptionsScreen() {
        UFE.StartOptionsScreen();
    }
	public virtual void GoToCreditsScreen() {
        UFE.StartCreditsScreen();
    }
	#endregion
}
