/*
 * Fills one shop entry's texts once at Start, according to productName. Free coins and free
 * credits show the reward amount and a Watch label. Ads removal and buying all boats show a fixed
 * text and the localized price. The navigator and explorer packs show coin and credit amounts from
 * GameStatus. Every other product shows its amount from IAPManager, with an optional badge.
 * InteractableButton dims or restores the entry's visuals.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopProductElement : MonoBehaviour {
  private GameStatusTracker gameStatus;
  public ShopProductNames productName;
  public Text valueReceived;
  public Text valueReceivedSecond;
  public Text price;
  public Text buyText;

  public Text specialOfferText;
  public Image symbolImage;
  public Image packageImage;

  /// <summary>
  /// Looked up from GameManager on first use and then cached.
  /// </summary>
  private GameStatusTracker GameStatus {
    get {
      if (gameStatus == null) {
        gameStatus = Singleton<GameManager>.Instance.GameStatus;
      }
      return gameStatus;
    }
  }
  // Start is called before the first frame update
  void Start() {
    if (productName == ShopProductNames.FreeCoins) {
      valueReceived.text = IAPManager.Instance.GetValue(productName).ToString("N0");
      price.text = TextLoaderManager.GetText(TextIds.Watch.ToString());
      buyText.text = TextLoaderManager.GetText(TextIds.Free.ToString()) + " " + TextLoaderManager.GetText(TextIds.Coins.ToString());
    } else if (productName == ShopProductNames.FreeCredits) {
      valueReceived.text = IAPManager.Instance.GetValue(productName).ToString("N0");
      price.text = TextLoaderManager.GetText(TextIds.Watch.ToString());
      buyText.text = TextLoaderManager.GetText(TextIds.Free.ToString()) + " " + TextLoaderManager.GetText(TextIds.Credits.ToString());
    } else if (productName == ShopProductNames.AdsFree) {
      valueReceived.text = TextLoaderManager.GetText(TextIds.RemoveAds.ToString());
      price.text = IAPManager.Instance.GetLocalizedPriceString(productName);
      buyText.text = TextLoaderManager.GetText(TextIds.Buy.ToString());
    } else if (productName == ShopProductNames.BuyAllBoats) {
      valueReceived.text = TextLoaderManager.GetText(TextIds.BuyAllShips.ToString());
      price.text = IAPManager.Instance.GetLocalizedPriceString(productName);
      buyText.text = TextLoaderManager.GetText(TextIds.Buy.ToString());
    } else if (productName == ShopProductNames.NavigatorPack) {
      valueReceived.text = GameStatus.navigatorPackCoins.ToString("N0");
      // valueReceivedSecond is written only for the two packs, so other products may leave it
      // unassigned.
      valueReceivedSecond.text = GameStatus.navigatorPackCredits.ToString("N0");
      price.text = IAPManager.Instance.GetLocalizedPriceString(productName);
      buyText.text = TextLoaderManager.GetText(TextIds.Buy.ToString());
    } else if (productName == ShopProductNames.ExplorerPack) {
      valueReceived.text = GameStatus.explorerPackCoins.ToString("N0");
      valueReceivedSecond.text = GameStatus.explorerPackCredits.ToString("N0");
      price.text = IAPManager.Instance.GetLocalizedPriceString(productName);
      buyText.text = TextLoaderManager.GetText(TextIds.Buy.ToString());
    } else {
      // The badge text is optional, so entries without it skip the badge.
      if (specialOfferText != null) {
        if (productName == ShopProductNames.SecondOfficerPack || productName == ShopProductNames.SecondOfficerPackHard) {
          specialOfferText.text = TextLoaderManager.GetText(TextIds.MostPopular.ToString());
        } else if (productName == ShopProductNames.FirstOfficerPack || productName == ShopProductNames.FirstOfficerPackHard) {
          // These badge percentages are fixed strings in the code, not values read from
          // IAPManager.
          specialOfferText.text = "50% " + TextLoaderManager.GetText(TextIds.Bonus.ToString());
        } else if (productName == ShopProductNames.Captain || productName == ShopProductNames.CaptainHard) {
          specialOfferText.text = "200% " + TextLoaderManager.GetText(TextIds.Bonus.ToString());
        }
      }

      // N0 formatting uses no decimals and the culture's grouping, so in en-US 12500 shows as
      // "12,500".
      valueReceived.text = IAPManager.Instance.GetValue(productName).ToString("N0");
      price.text = IAPManager.Instance.GetLocalizedPriceString(productName);
      buyText.text = TextLoaderManager.GetText(TextIds.Buy.ToString());
    }
  }

  /// <summary>
  /// Changes only alpha and keeps each colour's RGB. True sets alpha to 1 and false sets it to 0.5.
  /// The two images are optional and null-checked, but valueReceived must be assigned.
  /// </summary>
  public void InteractableButton(bool val) {
    if (val) {
      if (symbolImage != null) {
        symbolImage.color = new Color(symbolImage.color.r, symbolImage.color.g, symbolImage.color.b, 1);
      }
      if (packageImage != null) {
        packageImage.color = new Color(packageImage.color.r, packageImage.color.g, packageImage.color.b, 1);
      }
      valueReceived.color = new Color(valueReceived.color.r, valueReceived.color.g, valueReceived.color.b, 1);
    } else {
      if (symbolImage != null) {
        symbolImage.color = new Color(symbolImage.color.r, symbolImage.color.g, symbolImage.color.b, .5f);
      }
      if (packageImage != null) {
        packageImage.color = new Color(packageImage.color.r, packageImage.color.g, packageImage.color.b, .5f);
      }
      valueReceived.color = new Color(valueReceived.color.r, valueReceived.color.g, valueReceived.color.b, .5f);
    }
  }
}
