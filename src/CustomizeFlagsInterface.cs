/*
 * Lets the player preview, buy and equip a boat flag in the harbor. Awake reads the selected
 * boat's saved upgrade data and shows its flag. The arrows step through the FlagsEnum values,
 * putting the matching texture on the boat's flag renderers and the matching sprite in the UI
 * image. Reaching a flag the player already owns equips and saves it at once, while an unowned
 * flag shows Apply and Discard. Apply spends credits, adds the flag to the owned set and saves;
 * Discard and Back restore the saved flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeFlagsInterface : GenericInterfaceController {

  //// variables

  [SerializeField] private Text coinsValueText;
  [SerializeField] private Text creditsValueText;
  [SerializeField] private Text xpValueText;
  [SerializeField] private Text applyText;
  [SerializeField] private Text discardText;
  [SerializeField] private MyButton applyFlagButton;
  [SerializeField] private MyButton discardFlagButton;
  [SerializeField] private Text flagPriceText;
  [SerializeField] private Image flagImage;
  [SerializeField] private GameObject arrowLeft;
  [SerializeField] private GameObject arrowRight;  

  /// <summary>
  /// Credit cost of any one flag. CanBuyFlag checks and deducts this value, and UpdatePrice
  /// displays it.
  /// </summary>
  private int flagPrice = 70;
  /// <summary>
  /// Awake replaces this with the number of FlagsEnum values, and SwitchFlag wraps the slot index
  /// within that range.
  /// </summary>
  private int slotsNumber = 4;

  private BoatVisual boatVisuals;
  private UpgradeVisual boatUpgradeVisual;

  /// <summary>
  /// Index of the previewed flag. It is cast to and from FlagsEnum, so it reaches every flag only
  /// when the enum values run from zero to the count minus one.
  /// </summary>
  private int intCurrentSlot;
  private FlagsEnum flagCurrent;  
  private string newInputText;  
  /// <summary>
  /// The last equipped flag, which Discard and Back restore; flagCurrent is only the preview.
  /// </summary>
  private FlagsEnum defaultFlag;

  //// START

  public override void Awake () {
    base.Awake ();

    RefreshPlayerStats ();

    slotsNumber = System.Enum.GetValues(typeof(FlagsEnum)).Length;
    HarborManager.Instance.MoveCameraInPosition (CameraPosition.Flag);

    applyText.text = TextLoaderManager.GetText (TextIds.Apply.ToString(), true);
    discardText.text = TextLoaderManager.GetText (TextIds.Discard.ToString(), true);

    boatVisuals = HarborManager.Instance.GetBoatVisual();
    boatUpgradeVisual = GameStatus.GetMyBoatVisualUpgrade(GameStatus.SelectedBoat);

    UpdateDefaultFlag ();
    flagImage.sprite = GetFlagSprite (defaultFlag);

    UpdatePrice ();
    DisableFlagButtons ();

    // With a single flag there is nothing to step to, so both arrows are hidden.
    if (slotsNumber == 1) {
      arrowLeft.SetActive (false);
      arrowRight.SetActive (false);
    }
  }

  void UpdatePrice () {
    flagPriceText.text = flagPrice.ToString ("N0");
  }

  /// <summary>
  /// Resets the preview to the saved flag. The texture path is "FlagsTextures/" plus the enum name,
  /// so each member needs a texture of exactly that name; Renderer.material gives each renderer its
  /// own material instance.
  /// </summary>
  void UpdateDefaultFlag() {
    defaultFlag = boatUpgradeVisual.currentFlag;
    flagCurrent = defaultFlag;
    intCurrentSlot = (int)defaultFlag;

    Texture flagTexture = Resources.Load<Texture>("FlagsTextures/" + defaultFlag.ToString());
    for (int i = 0; i < boatVisuals.flagRenderer.Length; i++) {
      boatVisuals.flagRenderer [i].material.mainTexture = flagTexture;
    }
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

  public override void TapButtonSound(){
  }

  /// <summary>
  /// Besides toggling the buttons, this commits an owned preview: the flag becomes the equipped one
  /// and game status is saved. Because Awake calls it, opening the screen with an owned flag saves
  /// straight away.
  /// </summary>
  void DisableFlagButtons () {
    if (boatUpgradeVisual.OwnedFlag (flagCurrent)) {
      defaultFlag = flagCurrent;
      intCurrentSlot = (int)defaultFlag;

      boatUpgradeVisual.currentFlag = defaultFlag;
      GameStatus.SetMyBoatVisualUpgrade (boatUpgradeVisual);
      GameStatus.SaveGameStatus(false);

      applyFlagButton.gameObject.SetActive (false);
      discardFlagButton.gameObject.SetActive (false);
    } else {
      applyFlagButton.gameObject.SetActive (true);
      discardFlagButton.gameObject.SetActive (true);
    }
  }

  //// COLLISION

  public override void PerformClickActions (GameObject button, int id) {
    // Each branch is chosen only by the tapped GameObject's name, so the scene object names must
    // match these strings.
    base.PerformClickActions (button, id);

    if (button.name == "BackButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      // The saved flag is restored first, so an unbought preview does not stay on the boat after
      // leaving.
      RevertFlagChanges ();

      AssetsLoader.Load (GUIInterfaceNames.HarborInterface.ToString (), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
    }

    if (button.name == "CreditsButton") {
      // The static shop type is set before loading, so one popup serves both currencies.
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

      AssetsLoader.Load (SceneNames.Harbor.ToString (), GUIInterfaceNames.TitleScreenInterface.ToString (), InterfaceLoadingType.UseLoadingScreen);
    }

    if (button.name == "ProgressButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      AssetsLoader.Load (PopupNames.StatisticsPopup.ToString (), this);      
    }

    if (button.name == "LeftArrow") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      SwitchFlag(-1);
      // The price is fixed, so this redraws the same 70.
      UpdatePrice ();
    }

    if (button.name == "RightArrow") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      SwitchFlag(1);
      UpdatePrice ();
    }

    if (button.name == "ApplyFlagButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      CanBuyFlag ();
    }

    if (button.name == "DiscardFlagButton") {
      SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

      RevertFlagChanges ();
    }
  }

  //// BUTTON SWITCH ACTIONS

  void SwitchFlag(int step) {
    intCurrentSlot += step;

    // Wraps in both directions. With 4 flags, slot 3 + 1 gives 4, which becomes 0; slot 0 - 1
    // gives -1, which becomes 3.
    if (intCurrentSlot >= slotsNumber) {
      intCurrentSlot = 0;
    }else if (intCurrentSlot < 0) {
      intCurrentSlot = slotsNumber - 1;
    }

    flagCurrent = (FlagsEnum)intCurrentSlot;
    // This runs before the texture swap, so an owned flag is saved as equipped as soon as it is
    // reached.
    DisableFlagButtons ();

    Texture flagTexture = Resources.Load<Texture>("FlagsTextures/" + flagCurrent.ToString());
    for (int i = 0; i < boatVisuals.flagRenderer.Length; i++) {
      boatVisuals.flagRenderer [i].material.mainTexture = flagTexture;
    }

    flagImage.sprite = GetFlagSprite (flagCurrent);
    HarborManager.Instance.MoveCameraInPosition (CameraPosition.Flag);
  }

  Sprite GetFlagSprite(FlagsEnum flag) {
    return Resources.Load<Sprite>("FlagsSprites/" + flag.ToString());
  }

  void CanBuyFlag () {
    // With 70 credits the flag is bought and the balance drops to 0. With 69 credits nothing is
    // deducted and the credits shop opens instead.
    if (GameStatus.TotalCredits >= flagPrice) {
      /* valid purchase */
      GameStatus.TotalCredits -= flagPrice;
      ApplyFlagChanges ();
      RefreshPlayerStats ();

      //save value
      DisableFlagButtons ();
    } else {
      CoinsShopPopup.shopType = ShopType.Credits;

      AssetsLoader.Load (PopupNames.CoinsShopPopup.ToString (), this);  
    }
  }

  void ApplyFlagChanges() {
    boatUpgradeVisual.currentFlag = flagCurrent;
    defaultFlag = flagCurrent;
    // The flag is marked current and owned before DisableFlagButtons runs, so that call sees it as
    // owned, hides Apply and Discard, and saves.
    boatUpgradeVisual.AddFlag(flagCurrent);
    DisableFlagButtons ();

    GameStatus.SetMyBoatVisualUpgrade (boatUpgradeVisual);
    GameStatus.SaveGameStatus(false);
  }

  void RevertFlagChanges(){
    UpdateDefaultFlag ();
    // UpdateDefaultFlag has already put the saved texture back on the renderers; this restores the
    // UI sprite to match.
    flagImage.sprite = GetFlagSprite (defaultFlag);

    DisableFlagButtons ();
  }
    
  public override void PopupWasClosed (string name){
    base.PopupWasClosed (name);

    // Balances are read again so any change made while the popup was open is shown.
    RefreshPlayerStats ();
  }

  //// DESTROY

  public override void OnDestroy () {
    base.OnDestroy ();
  }
}
