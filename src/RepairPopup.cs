/*
 * Repairs boat damage for coins at a fixed price per point of lost life. Refresh offers the
 * smaller of the damage taken and the damage the player can afford, prices it, and updates the
 * button, texts and life slider. The repair button pays, repairs through DamageManager, copies the
 * life into GameStatus, saves, and then refreshes with animation. When nothing can be bought, the
 * coin shop opens instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class RepairPopup : GenericPopup
{
    [SerializeField] private Text serviceText;
    [SerializeField] private Text damageText;
    [SerializeField] private Text repairText;
    [SerializeField] private Text yourCoinsText;
    [SerializeField] private Text priceToRepairText;
    [SerializeField] private Text totalMoneyText;
    [SerializeField] private MyButton repairButton;
    [SerializeField] private Slider damageBar;

    /// <summary>
    /// Coins per point of life restored.
    /// </summary>
    private int pricePerDamage = 5000;
    private int totalPrice;
    private int damagesVal;

    /// <summary>
    /// Seconds for a full 0-to-1 slider sweep.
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
        serviceText.text = TextLoaderManager.GetText(TextIds.Repair.ToString());
        damageText.text = TextLoaderManager.GetText(TextIds.Damage.ToString());
        repairText.text = TextLoaderManager.GetText(TextIds.Repair.ToString());
        yourCoinsText.text = TextLoaderManager.GetText(TextIds.YourCoins.ToString());
    }

    /// <summary>
    /// Example: MaxLife 100, Life 97 gives 3 damage points. With 12000 coins only 2 are affordable,
    /// so damagesVal is 2 and totalPrice is 10000.
    /// </summary>
    private void Refresh(bool animate)
    {
        int damages = (int)(DamageManager.Instance.MaxLife - DamageManager.Instance.Life);
        int damages2 = GameStatus.TotalCoins / pricePerDamage;

        if(damages2 >= damages)
        {
            damagesVal = damages;
        }
        else
        {
            damagesVal = damages2;
        }

        totalPrice = damagesVal * pricePerDamage;

        // The button is disabled only at full life; nothing here re-enables it.
        if (damages == 0)
        {
            repairButton.interactable = false;
        }

        // The slider shows remaining life, not damage, as Life / MaxLife.
        StartCoroutine(AnimateSlideBar(animate));

        priceToRepairText.text = totalPrice.ToString("N0");
        totalMoneyText.text = GameStatus.TotalCoins.ToString("N0");
    }

    private IEnumerator AnimateSlideBar(bool animate)
    {
        float currentValue = DamageManager.Instance.Life / DamageManager.Instance.MaxLife;

        sliderValDefault = damageBar.value;
        if (animate)
        {
            // Steps toward the target each frame until it matches exactly.
            while (sliderValDefault != currentValue)
            {
                sliderValDefault = Mathf.MoveTowards(sliderValDefault, currentValue, 1 / animateSliderTime * Time.deltaTime);
                damageBar.value = sliderValDefault;
                yield return null;
            }
        }
        else
        {
            damageBar.value = currentValue;
        }
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "RepairButton")
        {
            RepairPressed();
        }

        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
    }
    #endregion

    private void RepairPressed()
    {
        // Under 5000 coins with some damage taken, damagesVal is 0 and the player goes to the coin
        // shop.
        if(GameStatus.TotalCoins >= totalPrice && damagesVal > 0)
        {
            // Coins are deducted first so the following Refresh offers from the reduced balance.
            GameStatus.TotalCoins -= totalPrice;
            Repair();
        }
        else
        {
            CoinsShopPopup.shopType = ShopType.Coins;
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString());
        }
    }

    private void Repair()
    {
        DamageManager.Instance.RepairBoat(damagesVal);
        // Life is copied into GameStatus before saving so the saved state includes the repair.
        GameStatus.SetBoatLife(DamageManager.Instance.Life);
        GameStatus.SaveGameStatus(false);
        Refresh(true);
    }
}
