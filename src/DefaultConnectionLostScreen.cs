/*
 * Connection-lost screen that highlights its first selectable option when shown, plays optional
 * music and a load sound after a short delay, and navigates with sound effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultConnectionLostScreen : ConnectionLostScreen {

	#region public members
	public AudioClip onLoadSound;
	public AudioClip music;
	public AudioClip selectSound;
	public AudioClip cancelSound;
	public AudioClip moveCursorSound;
	public float delayBeforePlayingMusic = .1f;
	#endregion

	#region implementation
	public override void DoFixedUpdate() {
		base.DoFixedUpdate ();

		// Runs each fixed update; the lambda given to the navigation helper opens the main menu.
		this.DefaultNavigationSystem(moveCursorSound, selectSound, cancelSound, () => {
			GoToMainMenu();
		});
	}

	public override void OnShow() {
		base.OnShow ();
		var firstSelectableOption = this.FindFirstSelectable();
		this.HighlightOption (firstSelectableOption);

		if(music != null) {
			UFE.DelayLocalAction(() => {
				UFE.PlayMusic(music);
			}, delayBeforePlayingMusic);
		}

		if(onLoadSound != null) {
			// Uses the music delay, so both sounds start together.
			UFE.DelayLocalAction(() => {
				UFE.PlaySound(onLoadSound);
			}, delayBeforePlayingMusic);
		}
	}
	#endregion
}
