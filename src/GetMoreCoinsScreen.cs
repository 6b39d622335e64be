/*
 * Keeps a bottom ad banner up while the get-more-coins screen is active and sends its buttons to
 * other UFE screens. Global GLOBALS flags choose the banner handling and which screen the
 * character-selection button reopens.
 */
using UnityEngine;
using UnityEngine.UI;
using UFE3D;

public class GetMoreCoinsScreen : UFEScreen {
	#region Protected Members
	
	void OnEnable () {
		SampleSceneController.instance.ShowBottomBanner();

	}

	void OnDisable () {
		// The banner is hidden only when the shared flag reports it as showing.
		if(GLOBALS.isAdMobBannerShow){
			SampleSceneController.instance.HideBanner();
		}

	}

	// Update is called once per frame
	void Update () {
		
	}
	#endregion

	#region UI Buttons
	
	public virtual void GoToStoreScreen () {
		UFE.StartWeaponStoreScreen();
	}

	public virtual void GoToMainMenuScreen () {
		GLOBALS.isCallingFromMapScreen = false;
		UFE.StartMainMenuScreen();
	}

	public virtual void GoToCharacterSelectionScreen () {
		// Both flags are checked separately, so if both are set both screens start in turn, and if
		// neither is set nothing happens.
		if(GLOBALS.isCalledFromBattleModePlayerUnlockScreen){
			UFE.StartBattleModePlayerUnlockScreen();

		}
		if(GLOBALS.isCalledFromWeaponStoreScreen){
			UFE.StartWeaponStoreScreen();
		}

	}
	
	#endregion
}
