/*
 * Lets the player edit the words and colours on the selected boat's hull one text slot at a time,
 * and pay credits to keep them. Awake copies the saved words and colours from the boat's upgrade
 * record into two working arrays and onto the 3D text components. Typing and the colour picker
 * then change those arrays and the 3D text live. The buy actions write every slot of the arrays
 * back into the record and save it. Reverting, switching slot or leaving rebuilds the arrays from
 * the record, so unbought edits are lost, and the picker is re-seeded per slot with its UI refresh
 * and button dimming deferred to LateUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using uCPf;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CustomizeTextInterface : GenericInterfaceController
{
    #region SerializedFields

    [SerializeField]
    private ColorPicker colorPicker;

    [SerializeField]
    private Text coinsValueText;

    [SerializeField]
    private Text creditsValueText;

    [SerializeField]
    private Text xpValueText;

    [SerializeField]
    private Text applyText;

    [SerializeField]
    private Text discardText;

    [SerializeField]
    private Text applyColorTextText;

    [SerializeField]
    private MyButton buyColorTextButton;

    [SerializeField]
    private MyButton buyTextButton;

    [SerializeField]
    private MyButton discardTextButton;

    [SerializeField]
    private Text applyColorPriceText;

    [SerializeField]
    private Text changeTextPriceText;

    [SerializeField]
    private InputField inputField;

    [SerializeField]
    private Image coinsSymbolImage;

    [SerializeField]
    private Text slotText;

    [SerializeField]
    private GameObject arrowLeft;

    [SerializeField]
    private GameObject arrowRight;

    #endregion SerializedFields

    #region Variables

    /// <summary>
    /// Working colour per slot, indexed by slot number. It starts as the saved colour and is
    /// overwritten by picker changes until they are bought or reverted.
    /// </summary>
    private CustomColor[] defaultTextColors;

    /// <summary>
    /// Working word per slot. It is filled from the saved words and replaced when an input-field
    /// edit is committed.
    /// </summary>
    private string[] defaultTexts;

    private List<BodyTextComponents> bodyTextComponents;

    private List<TextBodyProperties> textBody;

    private BoatVisual boatVisuals;

    private UpgradeVisual boatUpgradeVisual;

    /// <summary>
    /// One-frame flags set by SetColorPickerListener and the arrow buttons and consumed in
    /// LateUpdate.
    /// </summary>
    private bool updateRequired;

    private bool disableButtons;

    /// <summary>
    /// Kept equal to (int)textPosition. Both start at 0, so the first slot shown is TextPosition
    /// value 0.
    /// </summary>
    private int intCurrentSlot;

    /// <summary>
    /// Prices are in credits and are deducted by CanBuyColor and CanBuyText.
    /// </summary>
    private int colorTextPrice = 20;

    private int changeTextPrice = 50;

    private TextPosition textPosition;

    private string newInputText;

    /// <summary>
    /// Overwritten in Awake with the number of TextPosition values. A count of 1 hides both arrows.
    /// </summary>
    private int slotsNumber = 4;

    #endregion Variables

    #region UnityFunctions

    public override void Awake()
    {
        base.Awake();
        RefreshPlayerStats();

        slotsNumber = System.Enum.GetValues(typeof(TextPosition)).Length;

        HarborManager.Instance.MoveCameraInPosition(CameraPosition.Body);

        slotText.text = TextLoaderManager.GetText(TextIds.Text.ToString()) + " " + (intCurrentSlot + 1);
        applyText.text = TextLoaderManager.GetText(TextIds.Apply.ToString());
        discardText.text = TextLoaderManager.GetText(TextIds.Discard.ToString());
        applyColorTextText.text = TextLoaderManager.GetText(TextIds.ColorText.ToString());

        boatVisuals = HarborManager.Instance.GetBoatVisual();
        boatUpgradeVisual = GameStatus.GetMyBoatVisualUpgrade(GameStatus.SelectedBoat);

        // Each component entry is matched to a slot through its textPosition, and all of its texts
        // are set together.
        bodyTextComponents = boatVisuals.bodyTextComponents;

        // Both arrays must be loaded before the input field is seeded below and before
        // EnableButtons seeds the picker, because both index them by intCurrentSlot.
        UpdateDefaultTexts();
        UpdateDefaultColors();

        UpdatePrice();

        ShowTextButtons(false);

        inputField.text = defaultTexts[intCurrentSlot];

        // End-of-edit commits the word to the working array, while value-changed only previews it
        // on the boat. Both listeners are removed in OnDestroy.
        inputField.onEndEdit.AddListener(TextInputEndToEdit);

        inputField.onValueChanged.AddListener(TextInputOnValueChanged);

        if (slotsNumber == 1)
        {
            arrowLeft.SetActive(false);
            arrowRight.SetActive(false);
        }
    }

    private void UpdatePrice()
    {
        applyColorPriceText.text = colorTextPrice.ToString("N0");

        changeTextPriceText.text = changeTextPrice.ToString("N0");
    }

    private void UpdateDefaultColors()
    {
        textBody = boatUpgradeVisual.textBody;
        // Entry i is later read as the colour of slot i, so the record is expected to hold one
        // entry per slot in TextPosition order.
        defaultTextColors = new CustomColor[textBody.Count];
        for (int i = 0; i < textBody.Count; i++)
        {
            defaultTextColors[i] = textBody[i].colorWord;

            // A slot with no matching component gets no recolouring, but its saved colour is still
            // kept in the array.
            BodyTextComponents b = bodyTextComponents.FirstOrDefault(cond => cond.textPosition == textBody[i].textPosition);

            if (b != null)
            {
                for (int j = 0; j < b.texts.Count; j++)
                {
                    b.texts[j].color = new Color(textBody[i].colorWord.r, textBody[i].colorWord.g, textBody[i].colorWord.b, textBody[i].colorWord.a);
                }
            }
        }
    }

    private void UpdateDefaultTexts()
    {
        textBody = boatUpgradeVisual.textBody;
        defaultTexts = new string[textBody.Count];
        for (int i = 0; i < textBody.Count; i++)
        {
            defaultTexts[i] = textBody[i].word;

            BodyTextComponents b = bodyTextComponents.FirstOrDefault(cond => cond.textPosition == textBody[i].textPosition);

            if (b != null)
            {
                for (int j = 0; j < b.texts.Count; j++)
                {
                    b.texts[j].text = textBody[i].word;
                }
            }
        }
    }

    /// <summary>
    /// Picker callback. Any change re-enables the buy-colour button and recolours every text of the
    /// current slot. The colour is stored as the slot's working value only when a component
    /// matches.
    /// </summary>
    private void TextColorChange(Color color)
    {
        EnableColorButtons(true);

        BodyTextComponents b = bodyTextComponents.FirstOrDefault(cond => cond.textPosition == textPosition);

        if (b != null)
        {
            for (int j = 0; j < b.texts.Count; j++)
            {
                b.texts[j].color = color;
            }
            defaultTextColors[intCurrentSlot] = new CustomColor(color.r, color.g, color.b, color.a);
        }
    }

    private void SetColorPickerListener(UnityAction<Color> listener, CustomColor defaultColor)
    {
        // Cleared first so the picker drives a single slot, and any change raised while seeding
        // the new colour reaches no listener.
        colorPicker.OnChange.RemoveAllListeners();

        colorPicker.hsv = new HSV(defaultColor.r, defaultColor.g, defaultColor.b);
        colorPicker.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a);

        colorPicker.OnChange.AddListener(listener);

        // The picker refresh and button dimming run in LateUpdate, which comes after every Update
        // of the frame. The buy button therefore ends the frame disabled even if the picker
        // reported a change meanwhile, and only a later user change enables it.
        updateRequired = true;
        disableButtons = true;
    }

    private void LateUpdate()
    {
        if (updateRequired)
        {
            updateRequired = false;
            colorPicker.UpdateUI();
        }
        if (disableButtons)
        {
            disableButtons = false;
            EnableColorButtons(false);
        }
    }

    /// <summary>
    /// True enables the color purchase; the price, coin icon and label go half
    /// transparent when it is disabled.
    /// </summary>
    private void EnableColorButtons(bool val)
    {
        buyColorTextButton.interactable = val;
        if (val)
        {
            // Only alpha changes here: RGB is copied from the current colour, so tints set in the
            // scene are kept.
            coinsSymbolImage.color = new Color(coinsSymbolImage.color.r, coinsSymbolImage.color.g, coinsSymbolImage.color.b, 1);
            applyColorPriceText.color = new Color(applyColorPriceText.color.r, applyColorPriceText.color.g, applyColorPriceText.color.b, 1);
            applyColorTextText.color = new Color(applyColorTextText.color.r, applyColorTextText.color.g, applyColorTextText.color.b, 1);
        }
        else
        {
            coinsSymbolImage.color = new Color(coinsSymbolImage.color.r, coinsSymbolImage.color.g, coinsSymbolImage.color.b, 0.5f);
            applyColorPriceText.color = new Color(applyColorPriceText.color.r, applyColorPriceText.color.g, applyColorPriceText.color.b, 0.5f);
            applyColorTextText.color = new Color(applyColorTextText.color.r, applyColorTextText.color.g, applyColorTextText.color.b, 0.5f);
        }
    }

    private void ShowTextButtons(bool val)
    {
        buyTextButton.gameObject.SetActive(val);
        discardTextButton.gameObject.SetActive(val);
    }

    #endregion UnityFunctions

    public override void EnableButtons()
    {
        base.EnableButtons();

        // Each time the base enables input, the picker is re-seeded with the current slot's
        // working colour, which also queues disabling the buy-colour button.
        SetColorPickerListener(TextColorChange, defaultTextColors[intCurrentSlot]);
    }

    #region Update_UI

    private void RefreshPlayerStats()
    {
        RefreshTotalCoins();
        RefreshTotalCredits();
        RefreshXP();
    }

    private void RefreshTotalCoins()
    {
        coinsValueText.text = GameStatus.TotalCoins.ToString("N0");
    }

    private void RefreshTotalCredits()
    {
        creditsValueText.text = GameStatus.TotalCredits.ToString("N0");
    }

    private void RefreshXP()
    {
        xpValueText.text = GameStatus.TotalXP.ToString("N0");
    }

    #endregion

    #region Sounds

    public override void TapButtonSound() { }

    #endregion

    #region OnClick_Functions

    public override void PerformClickActions(GameObject button, int id)
    {
        base.PerformClickActions(button, id);

        if (button.name == "BackButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            // Restores the saved words and colours of every slot on the boat before returning to
            // the harbour.
            RevertTextChanges();
            RevertColorChanges();
            AssetsLoader.Load(GUIInterfaceNames.HarborInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
        }

        if (button.name == "CreditsButton")
        {
            CoinsShopPopup.shopType = ShopType.Credits;
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
        }

        if (button.name == "CoinsButton")
        {
            CoinsShopPopup.shopType = ShopType.Coins;
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
        }

        if (button.name == "MainMenuButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(SceneNames.Harbor.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
        }

        if (button.name == "ProgressButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.StatisticsPopup.ToString(), this);
        }

        if (button.name == "LeftArrow")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            SwitchSlot(-1);
            disableButtons = true;
            UpdatePrice();
        }

        if (button.name == "RightArrow")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            SwitchSlot(1);
            disableButtons = true;
            UpdatePrice();
        }

        if (button.name == "ApplyTextColorButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            // Both purchases charge credits; when the balance is short they open the credits shop
            // instead.
            CanBuyColor();
        }

        if (button.name == "ApplyTextButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            CanBuyText();
        }

        if (button.name == "DiscardTextButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            // Restores the saved words of every slot; colours are left as they are.
            RevertTextChanges();
        }
    }

    #endregion OnClick_Functions

    #region Text editing functions

    /// <summary>
    /// Runs when editing ends. The buy and discard buttons appear only if the word differs from the
    /// slot's working word, so retyping the same word shows nothing.
    /// </summary>
    private void TextInputEndToEdit(string txt)
    {
        newInputText = txt;

        if (newInputText != defaultTexts[intCurrentSlot])
        {
            defaultTexts[intCurrentSlot] = newInputText;
            ShowTextButtons(true);
        }
    }

    /// <summary>
    /// Preview only: repaints the current slot's 3D texts on every change without touching
    /// defaultTexts, so any revert undoes an uncommitted word.
    /// </summary>
    private void TextInputOnValueChanged(string txt)
    {
        newInputText = txt;

        BodyTextComponents b = bodyTextComponents.FirstOrDefault(cond => cond.textPosition == textPosition);

        if (b != null)
        {
            for (int j = 0; j < b.texts.Count; j++)
            {
                b.texts[j].text = newInputText;
            }
        }
    }

    #endregion Text editing functions

    #region Text editing

    private void SwitchSlot(int step)
    {
        // Wraps around: with 4 slots, 3 + 1 = 4 becomes 0, and 0 - 1 = -1 becomes 3.
        intCurrentSlot += step;

        if (intCurrentSlot >= slotsNumber)
        {
            intCurrentSlot = 0;
        }
        else if (intCurrentSlot < 0)
        {
            intCurrentSlot = (slotsNumber - 1);
        }

        // The cast relies on TextPosition values running from 0 to slotsNumber - 1.
        textPosition = (TextPosition)intCurrentSlot;

        inputField.text = defaultTexts[intCurrentSlot];

        // Reloads every slot from the saved record, which drops unbought edits, and re-seeds the
        // picker for the new slot.
        RevertTextChanges();
        RevertColorChanges();

        ShowTextButtons(false);

        SetColorPickerListener(TextColorChange, defaultTextColors[intCurrentSlot]);

        slotText.text = TextLoaderManager.GetText(TextIds.Text.ToString()) + " " + (intCurrentSlot + 1);

        // Only the Body slot moves the camera; other slots keep the current view.
        if (textPosition == TextPosition.Body)
        {
            HarborManager.Instance.MoveCameraInPosition(CameraPosition.Body);
        }
    }

    #endregion Text editing

    #region Purchases

    private void CanBuyText()
    {
        // Example: with 120 credits and a price of 50, 70 remain, and the working words of all
        // slots are then saved.
        if (GameStatus.TotalCredits >= changeTextPrice)
        {
            GameStatus.TotalCredits -= changeTextPrice;
            ApplyTextChanges();
            RefreshPlayerStats();

            ShowTextButtons(false);
        }
        else
        {
            CoinsShopPopup.shopType = ShopType.Credits;
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
        }
    }

    private void ApplyTextChanges()
    {
        // Copies every slot's working word into the record, then stores the record and saves the
        // game.
        for (int i = 0; i < boatUpgradeVisual.textBody.Count; i++)
        {
            boatUpgradeVisual.textBody[i].word = defaultTexts[i];
        }

        GameStatus.SetMyBoatVisualUpgrade(boatUpgradeVisual);
        GameStatus.SaveGameStatus(false);
    }

    private void CanBuyColor()
    {
        if (GameStatus.TotalCredits >= colorTextPrice)
        {
            GameStatus.TotalCredits -= colorTextPrice;
            ApplyColorChanges();
            RefreshPlayerStats();
        }
        else
        {
            CoinsShopPopup.shopType = ShopType.Credits;
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
        }
    }

    private void ApplyColorChanges()
    {
        // Dims the buy button at once; only the next picker change enables it again.
        EnableColorButtons(false);

        for (int i = 0; i < boatUpgradeVisual.textBody.Count; i++)
        {
            boatUpgradeVisual.textBody[i].colorWord = defaultTextColors[i];
        }

        GameStatus.SetMyBoatVisualUpgrade(boatUpgradeVisual);
        GameStatus.SaveGameStatus(false);
    }

    private void RevertColorChanges()
    {
        // Reloads the saved colours onto the boat, then re-seeds the picker for the current slot.
        UpdateDefaultColors();

        SetColorPickerListener(TextColorChange, defaultTextColors[intCurrentSlot]);
    }

    private void RevertTextChanges()
    {
        UpdateDefaultTexts();

        ShowTextButtons(false);

        inputField.text = defaultTexts[intCurrentSlot];
    }

    #endregion Purchases

    #region OnPopupWasClosed_Functions

    public override void PopupWasClosed(string name)
    {
        // Popups such as the coins shop can change balances, so the stats are refreshed on every
        // close.
        base.PopupWasClosed(name);

        RefreshPlayerStats();
    }

    #endregion OnPopupWasClosed_Functions

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Detaches the listeners added in Awake.
        inputField.onEndEdit.RemoveListener(TextInputEndToEdit);
        inputField.onValueChanged.RemoveListener(TextInputOnValueChanged);
    }
}
