/*
 * Hub of the customization menu. It shows coin, credit and XP totals with localized labels for the
 * text, paint and flags sections, and turns button taps into loads of other interfaces, the harbor
 * scene or popups. It keeps no state of its own: balances are read from GameStatus on Awake and
 * again whenever a popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeInterface : GenericInterfaceController {

  //// variables

  [SerializeField] private Text coinsValueText;
  [SerializeField] private Text creditsValueText;
  [SerializeField] private Text xpValueText;
  [SerializeField] private Text textText;
  [SerializeField] private Text paintText;
  [SerializeField] private Text flagsText;

  //// START

  public override void Awake () {
    base.Awake ();

    RefreshPlayerStats ();

    // Labels are fetched by the TextIds member's name through TextLoaderManager, so each id needs
    // a text entry of that name.
    textText.text = TextLoaderManager.GetText (TextIds.Text.ToString (), true);
    paintText.text = TextLoaderManager.GetText (TextIds.Paint.ToString (), true);
    flagsText.text = TextLoaderManager.GetText (TextIds.Flags.ToString (), true);
  }

  //// UPDATE & DATA

  void RefreshPlayerStats (){
    RefreshTotalCoins ();
    RefreshTotalCredits ();
    RefreshXP ();
  }

  void RefreshTotalCoins () {
    coinsValueText.text = GameStatus.TotalCoins.ToString ("N0");
  }

  void RefreshTotalCredits () {
    creditsValueText.text = GameStatus.TotalCredits.ToString ("N0");
  }

  void RefreshXP () {
    xpValueText.text = GameStatus.TotalXP.ToString ("N0");
  }

  /// <summary>
  /// Left empty; each button handled in PerformClickActions plays the generic tap sound itself
  /// through SoundLoader.
  /// </summary>
  public override void TapButtonSound(){
  }

  //// COLLISION

  public override void PerformClickActions (GameObject button, int id) {
    // Buttons are told apart only by GameObject name. Renaming one in the scene leaves its branch
    // here unreachable, with no error.
    base.PerformClickActions (button, id);

    if (button.name == "BackButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (GUIInterfaceNames.HarborInterface.ToString (), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
    }

    if (button.name == "CreditsButton") {
      // The static shop type is set before the popup loads, so the same CoinsShopPopup opens on
      // credits or coins.
      CoinsShopPopup.shopType = ShopType.Credits;

      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (PopupNames.CoinsShopPopup.ToString (), this);      
    }

    if (button.name == "CoinsButton") {
      CoinsShopPopup.shopType = ShopType.Coins;

      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (PopupNames.CoinsShopPopup.ToString (), this);      
    }

    if (button.name == "MainMenuButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      // The main menu goes through a full Harbor scene load with a loading screen, unlike the
      // customization screens below, which swap in with an interface animation.
      AssetsLoader.Load (SceneNames.Harbor.ToString (), GUIInterfaceNames.TitleScreenInterface.ToString (), InterfaceLoadingType.UseLoadingScreen);
    }

    if (button.name == "ProgressButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (PopupNames.StatisticsPopup.ToString (), this);      
    }

    if (button.name == "CustomizeTextButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (GUIInterfaceNames.CustomizeTextInterface.ToString (), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);      
    }

    if (button.name == "CustomizePaintButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (GUIInterfaceNames.CustomizePaintInterface.ToString (), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);      
    }

    if (button.name == "CustomizeFlagsButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (GUIInterfaceNames.CustomizeFlagsInterface.ToString (), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);      
    }
  }

  public override void PopupWasClosed (string name){
    base.PopupWasClosed (name);

    // Refreshes the displayed balances, since a popup such as the shop is opened from this screen.
    RefreshPlayerStats ();
  }
}
