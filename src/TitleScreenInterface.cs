/*
 * Drives the title screen. On Start it shows the harbor with a tanker, loops harbor ambience, adds
 * seagull sounds and shows a bottom banner ad, and if automatic settings are on it starts the FPS
 * counter shortly afterwards. Button clicks are dispatched by name to popups, the game scene or a
 * Facebook share, and several disable the buttons. Whenever a popup closes, the harbor is redrawn
 * at the current quality level and the save-dependent buttons are refreshed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TitleScreenInterface : GenericInterfaceController
{
	[SerializeField] Text continueText, newGameUpText, newGameDownText;
	[SerializeField] GameObject newGameUpButton, newGameDownButton, continueButton;
	FbFunctions facebookManager;
	SeagullSound seagullSound;

	public override void Start ()
	{
		base.Start ();
		
		facebookManager = Singleton<GameManager>.Instance.FbFunctions;
		HarborManager.Instance.ShowHarbor (true);
		HarborManager.Instance.InstantiateBoat (BoatName.Tanker_Ship_0, true);
		UpdateTexts ();
		SoundLoader.AddLoopSound (SoundNames.HarborSound, true, true);

		seagullSound = gameObject.AddComponent<SeagullSound>();
		seagullSound.AllowSound = true;

		Advertisements.Instance.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
		if (Singleton<GameManager>.Instance.SettingsManager.autoSet) 
		{
			// Invoke finds StartFPSCounter by its string name after a 0.2 second delay, so
			// renaming that method would break this call silently.
			Invoke ("StartFPSCounter", 0.2f);
		}
	}

	void StartFPSCounter()
	{
		FpsCounter.Instance.Init ();
	}

	/// <summary>
	/// Overridden with an empty body, so whatever the base version does is skipped.
	/// PerformClickActions plays its own tap or play sound for each button instead.
	/// </summary>
	public override void TapButtonSound()
	{
	}

	void UpdateTexts()
	{
		// With a save, Continue and the lower New Game button are shown; without one, only the
		// upper New Game button is shown. Exactly one New Game button is therefore active.
		if (GameStatus.HasSave ()) {
			newGameDownButton.SetActive (true);
			continueButton.SetActive (true);
			newGameUpButton.SetActive (false);
		} else {
			newGameDownButton.SetActive (false);
			continueButton.SetActive (false);
			newGameUpButton.SetActive (true);
		}
		continueText.text = TextLoaderManager.GetText (TextIds.Continue.ToString (), true);
		newGameUpText.text = TextLoaderManager.GetText (TextIds.New.ToString (), true) + " " + TextLoaderManager.GetText (TextIds.Game.ToString (), true);
		newGameDownText.text = TextLoaderManager.GetText (TextIds.New.ToString (), true) + " " + TextLoaderManager.GetText (TextIds.Game.ToString (), true);
		
	}

	public override void PerformClickActions (GameObject button, int id)
	{
		base.PerformClickActions (button, id);

		if (button.name == "FacebookButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap, false);
			facebookManager.ShareOnFacebook (new UnityAction (FacebookShareSuccess));
		}
		if (button.name == "ExitButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load (PopupNames.ExitPopup.ToString (), this);
		}

		if (button.name == "AboutButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load (PopupNames.AboutPopup.ToString (), this);
		}
		if (button.name == "SettingsButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load (PopupNames.SettingsPopup.ToString (), this);
			DisableButtons ();
		}
		if (button.name == "CloudSaveButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load (PopupNames.CloudPopup.ToString (), this);
			DisableButtons ();
		}
		if (button.name == "ContinueButton") {
			Advertisements.Instance.HideBanner ();
			SoundLoader.AddFxSound (SoundNames.PlayButton, false);
			AssetsLoader.Load (SceneNames.Game.ToString (), GUIInterfaceNames.InGameInterface.ToString (), InterfaceLoadingType.UseLoadingScreen, false);
			DisableButtons ();
		}
		if (button.name == "NewGameButton") {
			Advertisements.Instance.HideBanner ();
			SoundLoader.AddFxSound (SoundNames.PlayButton, false);
			// When a save exists, overwriting it goes through NewGamePopup. Otherwise progress is
			// cleared and the new game starts from the map popup at once.
			if (GameStatus.HasSave ())
				AssetsLoader.Load (PopupNames.NewGamePopup.ToString (), this);
			else {
				GameStatus.ClearProgress();
				// These flags are read after ClearProgress, so they grant the Facebook reward
				// boats and, if set, all boats to the fresh progress.
				if (GameStatus.ShareOnFacebook) {
					Singleton<GameManager>.Instance.BuyBoatManager.BuyBoat (BoatName.Cruise_Ship_2, null);
					Singleton<GameManager>.Instance.BuyBoatManager.BuyBoat (BoatName.Tanker_Ship_0, null);
				}
				if (GameStatus.BuyAllBoats) {
					Singleton<GameManager>.Instance.BuyBoatManager.BuyAllBoats ();
				}
				GameStatus.currentLoadingOption = LoadGameOptions.NewGame;
				AssetsLoader.Load (PopupNames.MapPopup.ToString(), this);
			}
			DisableButtons ();
		}
	}
	void FacebookShareSuccess ()
	{
		// The reward is granted once: if the cruise ship is already owned, a repeated share
		// changes nothing and nothing is saved.
		if (!GameStatus.OwnedBoat (BoatName.Cruise_Ship_2)) {
			GameStatus.ShareOnFacebook = true;
			Singleton<GameManager>.Instance.BuyBoatManager.BuyBoat(BoatName.Cruise_Ship_2, null);
			GameStatus.SaveGameStatus (false);
		}
	}
	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public override void PopupWasClosed (string name)
	{
		base.PopupWasClosed (name);

		// Runs for every closed popup, whatever its name, so a quality level changed while a popup
		// was open is applied to the harbor here.
		HarborManager.Instance.RefreshScene (Singleton<GameManager>.Instance.SettingsManager.QualityLevel);
		UpdateTexts ();
	}
}
