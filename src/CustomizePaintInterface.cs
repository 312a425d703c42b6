/*
 * Lets the player recolor the boat body one material slot at a time with a color picker and pay
 * credits to save the result. Awake treats each material on the body renderer as a slot and copies
 * the saved colors into a working list. Picker changes write to that list, to the slot's material
 * and to any small parts matched to it. Apply spends credits and stores a copy of the list, while
 * switching slots or pressing Back reloads the saved colors and drops unapplied edits. Rebinding
 * the picker sets flags that LateUpdate consumes to refresh the picker UI and grey out Apply.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using uCPf;

public class CustomizePaintInterface : GenericInterfaceController {

	//// variables

	[SerializeField] private ColorPicker colorPicker;
	[SerializeField] private Text coinsValueText;
	[SerializeField] private Text creditsValueText;
	[SerializeField] private Text xpValueText;
	[SerializeField] private Text applyText;
	[SerializeField] private Text slotText;
	[SerializeField] private Text applyColorPriceText;
	[SerializeField] private MyButton buyColorTextButton;
	[SerializeField] private Image coinsSymbolImage;
	[SerializeField] private GameObject arrowLeft;
	[SerializeField] private GameObject arrowRight;

	private Image colorTextBgImage;

	/// <summary>
	/// Credit cost of each Apply, whichever slot was edited.
	/// </summary>
	private int colorTextPrice = 30;
	/// <summary>
	/// Awake replaces this with the body renderer's material count; each material is one slot.
	/// </summary>
	private int slotsNumber = 4;

	private BoatVisual boatVisual;
	private UpgradeVisual boatUpgradeVisual;

	private Renderer bodyRederer;

	/// <summary>
	/// Set by SetColorPickerListener and cleared in LateUpdate once acted on, which defers the
	/// picker refresh and the Apply greying to the end of the frame.
	/// </summary>
	private bool updateRequired;
	private bool disableButtons;

	/// <summary>
	/// Working colors, one per slot. They are edited live and reach boatUpgradeVisual only through
	/// ApplyColorChanges.
	/// </summary>
	private List<CustomColor> defaultBodyColorList;

	private int intCurrentSlot;

	List<BodyColorComponents> bodyColorComponents;

	//// START

	public override void Awake () {
		base.Awake ();

		RefreshPlayerStats ();

		// Slot indices start at 0 and are shown one-based, so the first slot reads as 1.
		slotText.text = TextLoaderManager.GetText (TextIds.Slot.ToString(), true) + " 1";
		applyText.text = TextLoaderManager.GetText (TextIds.Apply.ToString(), true);

		colorTextBgImage = buyColorTextButton.GetComponent<Image> ();

		boatVisual = HarborManager.Instance.GetBoatVisual();
		boatUpgradeVisual = GameStatus.GetMyBoatVisualUpgrade(GameStatus.SelectedBoat);

		bodyRederer = boatVisual.bodyColor;

		slotsNumber = bodyRederer.materials.Length;
		bodyColorComponents = boatVisual.bodyColorComponents;

		UpdateDefaultColors ();

		UpdatePrice ();
		EnableApplyButton (false);

		if (slotsNumber == 1) {
			arrowLeft.SetActive (false);
			arrowRight.SetActive (false);
		}
	}

	void UpdatePrice () {
		applyColorPriceText.text = colorTextPrice.ToString ("N0");
	}

	/// <summary>
	/// Rebuilds the working list from the saved colors and paints them back. The saved list must
	/// not be longer than the material array, and the slot index needs an entry at every material
	/// index, since both are indexed by the same i.
	/// </summary>
	void UpdateDefaultColors() {
		defaultBodyColorList = new List<CustomColor> ();
		for (int i = 0; i < boatUpgradeVisual.bodyColor.Count; i++) {
			defaultBodyColorList.Add (boatUpgradeVisual.bodyColor [i]);
		}
		for (int i = 0; i < defaultBodyColorList.Count; i++) {
			bodyRederer.materials [i].color = new Color (defaultBodyColorList [i].r, defaultBodyColorList [i].g, defaultBodyColorList [i].b, defaultBodyColorList [i].a);

			ColorPlaneSmallComponents (bodyRederer.materials [i]);
		}
	}

	void ColorPlaneSmallComponents (Material material) {
		// Uses Contains rather than equality, so a material name with a suffix, such as Unity's
		// instance suffix, still matches its type. The first match wins, and no match means no
		// small parts are recolored.
		BodyColorComponents colorComponent = (from cond in bodyColorComponents where material.name.Contains(cond.type.ToString()) select cond).FirstOrDefault();

		if (colorComponent == null) {
			return;
		}


		if (colorComponent.components.Count > 0) {
			for (int i = 0; i < colorComponent.components.Count; i++) {
				colorComponent.components [i].material.color = material.color;
			}
		}

	}

	/// <summary>
	/// Greys the Apply group by dropping alpha to 0.5, or restores it to 1, while keeping each
	/// graphic's RGB.
	/// </summary>
	void EnableApplyButton (bool val) {
		buyColorTextButton.interactable = val;

		if (val) {
			coinsSymbolImage.color = new Color (coinsSymbolImage.color.r, coinsSymbolImage.color.g, coinsSymbolImage.color.b, 1);
			applyText.color = new Color (applyText.color.r, applyText.color.g, applyText.color.b, 1);
			applyColorPriceText.color = new Color (applyColorPriceText.color.r, applyColorPriceText.color.g, applyColorPriceText.color.b, 1);
		} else {
			coinsSymbolImage.color = new Color (coinsSymbolImage.color.r, coinsSymbolImage.color.g, coinsSymbolImage.color.b, 0.5f);
			applyText.color = new Color (applyText.color.r, applyText.color.g, applyText.color.b, 0.5f);
			applyColorPriceText.color = new Color (applyColorPriceText.color.r, applyColorPriceText.color.g, applyColorPriceText.color.b, 0.5f);
		}
	}

	void BodyColorChange (Color color) {
		EnableApplyButton (true);

		// The edit stays unsaved until Apply. Switching slots or Back reloads the saved colors and
		// loses it.
		defaultBodyColorList [intCurrentSlot] = new CustomColor (color.r, color.g, color.b, color.a);

		bodyRederer.materials [intCurrentSlot].color = color;

		ColorPlaneSmallComponents (bodyRederer.materials [intCurrentSlot]);
	}

	void SetColorPickerListener(UnityEngine.Events.UnityAction<Color> listener, CustomColor defaultColor) {
		// Clearing all listeners first keeps exactly one BodyColorChange registered, however often
		// the picker is rebound. The listener is added only after the picker's values are set.
		colorPicker.OnChange.RemoveAllListeners();
		colorPicker.hsv = new HSV (defaultColor.r, defaultColor.g, defaultColor.b);
		colorPicker.color = new Color (defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a);
		colorPicker.OnChange.AddListener (listener);

		updateRequired = true;
		disableButtons = true;
	}

	void LateUpdate() {
		if (updateRequired) {
			updateRequired = false;
			colorPicker.UpdateUI();
		}

		// This runs after UpdateUI, so if the refresh triggers BodyColorChange, Apply still ends
		// the frame disabled.
		if (disableButtons) {
			disableButtons = false;
			EnableApplyButton (false);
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

	//// COLLISION

	public override void PerformClickActions (GameObject button, int id) {
		base.PerformClickActions (button, id);

		if (button.name == "BackButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

			RevertColorChanges ();

			AssetsLoader.Load (GUIInterfaceNames.HarborInterface.ToString (), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
		}

		if (button.name == "CreditsButton") {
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

			SwitchSlot (-1);
			// LateUpdate greys Apply, because a slot switch leaves nothing unsaved.
			disableButtons = true;
			UpdatePrice ();
		}

		if (button.name == "RightArrow") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

			SwitchSlot (1);
			disableButtons = true;
			UpdatePrice ();
		}

		if (button.name == "ApplyTextColorButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonGenericTap);

			CanBuyColor ();
		}
	}

	public override void EnableButtons () {
		base.EnableButtons ();

		// Rebinds the picker to the current slot's working color each time buttons are re-enabled.
		SetColorPickerListener (BodyColorChange, defaultBodyColorList [intCurrentSlot]);
	}

	//// BUTTON SWITCH ACTIONS

	void SwitchSlot(int step) {
		intCurrentSlot += step;

		// Wraps in both directions. With 3 materials, slot 2 + 1 gives 3, which becomes 0; slot 0
		// - 1 gives -1, which becomes 2.
		if (intCurrentSlot >= slotsNumber) {
			intCurrentSlot = 0;
		}else if (intCurrentSlot < 0) {
			intCurrentSlot = slotsNumber - 1;
		}

		// Unapplied edits on every slot are discarded, not only on the slot being left.
		RevertColorChanges ();

		SetColorPickerListener (BodyColorChange, defaultBodyColorList [intCurrentSlot]);

		slotText.text = TextLoaderManager.GetText (TextIds.Slot.ToString(), true) + " " + (intCurrentSlot + 1);
	}

	void CanBuyColor () {
		// With 30 credits Apply succeeds and leaves 0. With 29 credits nothing is deducted and the
		// credits shop opens.
		if (GameStatus.TotalCredits >= colorTextPrice) {
			/* valid purchase */
			GameStatus.TotalCredits -= colorTextPrice;
			ApplyColorChanges ();
			RefreshPlayerStats ();
		} else {
			CoinsShopPopup.shopType = ShopType.Credits;

			AssetsLoader.Load (PopupNames.CoinsShopPopup.ToString (), this);      
		}
	}


	void ApplyColorChanges() {
		// Apply is greyed first, since after saving nothing is pending until the picker changes
		// again.
		EnableApplyButton (false);

		// Stores a copy, so later edits of the working list stay unsaved until the next Apply.
		boatUpgradeVisual.bodyColor = new List<CustomColor> (defaultBodyColorList);

		GameStatus.SetMyBoatVisualUpgrade (boatUpgradeVisual);
		GameStatus.SaveGameStatus(false);
	}

	void RevertColorChanges(){
		// Reloads the saved colors and rebinds the picker, so the picker shows the current slot's
		// saved color.
		UpdateDefaultColors ();

		SetColorPickerListener (BodyColorChange, defaultBodyColorList [intCurrentSlot]);
	}


	public override void PopupWasClosed (string name){
		base.PopupWasClosed (name);

		// Refreshes the balances, since the shop can be opened from here, including by a failed
		// purchase.
		RefreshPlayerStats ();
	}

}
