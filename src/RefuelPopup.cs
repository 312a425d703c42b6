/*
 * Sells fuel for coins at a fixed price per liter. Refresh works out how many liters to offer and
 * what they cost, updates the button and texts, and moves the fuel slider. The refuel button pays,
 * refuels through FuelManager, copies the fuel into GameStatus, saves, and then refreshes with
 * animation. When nothing can be bought, the coin shop opens instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class RefuelPopup : GenericPopup
{
    [SerializeField] private Text serviceText;
    [SerializeField] private Text fuelText;
    [SerializeField] private Text refillText;
    [SerializeField] private Text yourCoinsText;
    [SerializeField] private Text priceToRefuelText;
    [SerializeField] private Text totalMoneyText;
    [SerializeField] private MyButton refuelButton;
    [SerializeField] private Slider fuelBar;

    /// <summary>
    /// Coins per liter; it is used both to find how many liters the player can afford and to price
    /// them.
    /// </summary>
    private int pricePerFuel = 80;
    private int totalPrice;
    private int liters;

    /// <summary>
    /// Seconds for a full 0-to-1 slider sweep; the slider speed is 1 / animateSliderTime per
    /// second.
    /// </summary>
    private float animateSliderTime = 1.0f;
    private float sliderValDefault;

    #region Popup
    public override void Start()
    {
        base.Start();
        UpdateTexts();
        Refresh(false);
    }

    private void UpdateTexts()
    {
        serviceText.text = TextLoaderManager.GetText(TextIds.Fuel.ToString());
        fuelText.text = TextLoaderManager.GetText(TextIds.Fuel.ToString());
        refillText.text = TextLoaderManager.GetText(TextIds.Refill.ToString());
        yourCoinsText.text = TextLoaderManager.GetText(TextIds.YourCoins.ToString());
    }

    /// <summary>
    /// The offer is the smaller of the missing liters and the affordable liters. Example: MaxFuel
    /// 100, Fuel 62.5 gives 37 missing (truncated); 2000 coins buys 25 liters, so liters is 25 and
    /// totalPrice is 2000.
    /// </summary>
    private void Refresh(bool animate)
    {
        int liters1 = (int)(FuelManager.Instance.MaxFuel - FuelManager.Instance.Fuel);
        int liters2 = GameStatus.TotalCoins / pricePerFuel;

        if (liters2 >= liters1)
        {
            liters = liters1;
        }else
        {
            liters = liters2;
        }

        totalPrice = liters * pricePerFuel;

        // The button is disabled only when the tank is already full; nothing here turns it back
        // on.
        if (liters1 == 0)
        {
            refuelButton.interactable = false;
        }

        // Runs as a coroutine so the slider can ease across frames while the texts update at once.
        StartCoroutine(AnimateSlideBar(animate));

        priceToRefuelText.text = totalPrice.ToString("N0");
        totalMoneyText.text = GameStatus.TotalCoins.ToString("N0");
    }

    private IEnumerator AnimateSlideBar(bool animate)
    {
        float currentValue = FuelManager.Instance.Fuel / FuelManager.Instance.MaxFuel;
        sliderValDefault = fuelBar.value;
        if (animate)
        {
            // The loop ends when MoveTowards lands exactly on the target, which it does once the
            // remaining gap is smaller than one step.
            while (sliderValDefault != currentValue)
            {
                sliderValDefault = Mathf.MoveTowards(sliderValDefault, currentValue, 1 / animateSliderTime * Time.deltaTime);
                fuelBar.value = sliderValDefault;
                yield return null;
            }
        }
        else
        {
            fuelBar.value = currentValue;
        }
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "RefuelButton")
        {
            RefuelPressed();
        }
        
        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
    }
    #endregion

    private void RefuelPressed()
    {
        // With fewer than 80 coins but a tank that is not full, liters is 0 and the player is sent
        // to the coin shop.
        if(GameStatus.TotalCoins >= totalPrice && liters > 0)
        {
            // Coins are taken before fuel is added; Refresh then recomputes the offer from the new
            // balance.
            GameStatus.TotalCoins -= totalPrice;
            Refuel();
        }
        else
        {
            CoinsShopPopup.shopType = ShopType.Coins;
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString());
        }
    }

    private void Refuel()
    {
        FuelManager.Instance.RefuelBoat(liters);
        // The new fuel level is copied into GameStatus before the save so the saved state includes
        // it.
        GameStatus.SetBoatFuel(FuelManager.Instance.Fuel);
        GameStatus.SaveGameStatus(false);
        Refresh(true);
    }
}
