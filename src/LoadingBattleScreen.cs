/*
 * Keeps the bottom banner up while the loading screen is active, hides it on disable when GLOBALS
 * reports it shown, and starts the match when asked.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UFE3D;

public class LoadingBattleScreen : UFEScreen {

	#region Protected Members
	
	void OnEnable () {
		SampleSceneController.instance.ShowBottomBanner();

	}

	void OnDisable () {

		if(GLOBALS.isAdMobBannerShow){
			SampleSceneController.instance.HideBanner();
		}		
	}
	
	
	#endregion

	#region UI Buttons
	
	public virtual void StartBattle () {
		UFE.StartGame(UFE.config.gameGUI.gameFadeDuration);
	}
	
	#endregion
}
