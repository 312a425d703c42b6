/*
 * Runs a Unity boat shop screen. The player browses boats grouped into Tanker, Container and
 * Cruise lists, sees each boat's stats as numbers and fill circles, and buys or selects it. Awake
 * reads the saved boat and category from GameStatus, builds the per-category lists, fills
 * localized labels, then calls RefreshBoatInfo and RefreshButtons. Clicks arrive in
 * PerformClickActions and are matched by button name. Arrows and category buttons go through
 * NextBoat, which wraps the index within currentCategorySelected and runs the refresh chain again.
 * BuyBoat pays from GameStatus and hands the boat to BuyBoatManager, then SelectBoat saves the
 * choice and loads the harbor interface, whose mid-transition event spawns the selected boat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BuyBoatInterface : GenericInterfaceController
{
	#region Variables

	/// <summary>
	/// One stat row: a localized title, the value in display units, its unit label, and a circle
	/// whose fillAmount RefreshBoatInfo sets to value divided by that stat's maximum.
	/// </summary>
	[Serializable]
	public struct BoatStats
	{
		public Text titleText;
		public Text valueText;
		public Text valueUnitText;
		public Image circleImage;
	}

	/// <summary>
	/// A fuel or damage bar. RefreshButtons shows the slider only for owned boats and sets it to
	/// the stored amount divided by the tracker's maximum.
	/// </summary>
	[Serializable]
	public struct ConsumableProperties
	{
		public Slider slider;
		public Text name;
	}

	/// <summary>
	/// A category tab. UpdateCategoryButtonSprite swaps its sprite between selected and unselected,
	/// and NewBoatInCategoryToShow toggles newBoatSymbol when that category holds unseen new boats.
	/// </summary>
	[Serializable]
	public class CategoryButton
	{
		public BoatCategory category;
		public Image categoryImage;
		public Sprite selectSprite;
		public Sprite unselectSprite;
		public GameObject newBoatSymbol;
	}

	/// <summary>
	/// Pairs a category with its boats in list order; intCurrentBoat is an index into boatName.
	/// </summary>
	[Serializable]
	public struct BoatCategorySort
	{
		public BoatCategory category;
		public List<BoatName> boatName;
	}

	#region Serialized unity inspector fields

	[SerializeField] private Text		coinsValueText;
	[SerializeField] private Text		creditsValueText;
	[SerializeField] private Text		xpValueText;

	[SerializeField] private Text		priceCoinsText;
	[SerializeField] private Text		priceCreditsText;
	[SerializeField] private Text		selectText;
	[SerializeField] private Text		shareText;
	[SerializeField] private Text		getMoneyText;

	[SerializeField] private MyButton	buyCoinsBoatButton;
	[SerializeField] private MyButton	buyCreditsBoatButton;
	[SerializeField] private MyButton	selectBoatButton;
	[SerializeField] private MyButton	shareButton;
	[SerializeField] private MyButton	subscribeButton;

	[SerializeField] private GameObject statsHolder;
	[SerializeField] private GameObject	newBoatSymbol;

	[SerializeField] private BoatStats	topSpeedChar;
	[SerializeField] private BoatStats	rangeChar;
	[SerializeField] private BoatStats	cargoCapacityChar;
	[SerializeField] private BoatStats	lengthChar;
	[SerializeField] private BoatStats	weightChar;
	[SerializeField] private BoatStats	earningsChar;
	[SerializeField] private List<CategoryButton>  categoryButton;

	[SerializeField] private ConsumableProperties fuelBar;
	[SerializeField] private ConsumableProperties damageBar;

	#endregion // Serialized unity inspector fields

	/// <summary>
	/// Caps used as denominators for the stat circles. For example, a top speed of 60 fills the
	/// circle to 60/120 = 0.5. minFactor and maxFactor bound the earnings multiplier.
	/// </summary>
	private float		topSpeedMax = 120f;
	private float		rangeMax = 50000f;
	private float		cargoMax = 20000f;
	private float		persMax = 7000f;
	private float		barrelMax = 200000f;
	private float		lengthMax = 500f;
	private float		weightMax = 60000f;
	private float		earningsMax = 2.2f;
	private float		coinsToCreditsConverter = 60f;
	private float		minFactor = 1f;
	private float		maxFactor = 2f;

	/// <summary>
	/// Set by RefreshBoatInfo for currentBoat. BuyBoat reads its price, and RefreshButtons reads
	/// priceInCoins.
	/// </summary>
	private BoatCharacteristic boatsCharacteristic;

	private BoatName	currentBoat;
	private BoatCategory currentCategory;
	/// <summary>
	/// Count of boats in the current category, recomputed on each NextBoat call before the index
	/// wraps.
	/// </summary>
	private int			boatNumber;
	/// <summary>
	/// Number of BoatName enum members; SelectBoat submits the ILikeShips achievement when the
	/// owned count equals it.
	/// </summary>
	private int			allBoatNumber;
	private int			intCurrentBoat;
	/// <summary>
	/// Copied from the same price field the coins text shows, so coin and credit purchases cost the
	/// same amount.
	/// </summary>
	private int			priceInCredits;

	/// <summary>
	/// Most recent boat visual created by HarborManager, passed to BuyBoatManager when the shown
	/// boat is bought or granted.
	/// </summary>
	private BoatVisual	boatVisual;

	private bool		boatForSubscription;
	#endregion // Variables

	#region Methods

	public override void Awake()
	{
		base.Awake();

		// Fills the coins, credits and XP header from GameStatus before anything else is shown.
		RefreshPlayerStats();
		allBoatNumber = Enum.GetValues(typeof(BoatName)).Length;

		currentBoat = GameStatus.SelectedBoat;
		currentCategory = GameStatus.GetBoatCategory();
		UpdateCategoryButtonSprite(currentCategory);
		// Must run before GetIndex, which searches boatCategorySort.
		SortBoatsCategory();
		intCurrentBoat = GetIndex(currentBoat, currentCategory);

		topSpeedChar.titleText.text		= TextLoaderManager.GetText(TextIds.TopSpeed.ToString(), true);
		rangeChar.titleText.text		= TextLoaderManager.GetText(TextIds.Range.ToString(), true);
		cargoCapacityChar.titleText.text= TextLoaderManager.GetText(TextIds.Cargo.ToString(), true);
		lengthChar.titleText.text		= TextLoaderManager.GetText(TextIds.Length.ToString(), true);
		weightChar.titleText.text		= TextLoaderManager.GetText(TextIds.Weight.ToString(), true);
		earningsChar.titleText.text		= TextLoaderManager.GetText(TextIds.Earnings.ToString(), true);

		selectText.text					= TextLoaderManager.GetText(TextIds.Select.ToString(), true);
		shareText.text					= TextLoaderManager.GetText(TextIds.Share.ToString(), true);
		getMoneyText.text				= TextLoaderManager.GetText(TextIds.GetMoney.ToString(), true);

		fuelBar.name.text				= TextLoaderManager.GetText(TextIds.Fuel.ToString(), true);
		damageBar.name.text				= TextLoaderManager.GetText(TextIds.Damage.ToString(), true);

		// Fills stats for the saved boat and sets boatsCharacteristic, which RefreshButtons reads
		// just below.
		RefreshBoatInfo();

		// Puts the buttons in a default state; RefreshButtons then chooses the final set for the
		// current boat.
		buyCoinsBoatButton.gameObject.SetActive(false);
		buyCreditsBoatButton.gameObject.SetActive(false);
		selectBoatButton.gameObject.SetActive(true);
		shareButton.gameObject.SetActive(false);
		subscribeButton.gameObject.SetActive(false);

		RefreshButtons();

		// A one-shot request: it switches to the requested category, which picks its first owned
		// boat, and clears the flag so later visits open normally.
		if (GameStatus.buyBoatCategoryMissing)
		{
			ChangeCategory(GameStatus.boatCategoryMissing);
			GameStatus.buyBoatCategoryMissing = false;
		}

		NewBoatInCategoryToShow();
		NewBoatToShow();
	}

	/// <summary>
	/// Built once in Awake, one entry per category in the order Tanker, Container, Cruise.
	/// </summary>
	private List<BoatCategorySort> boatCategorySort;
	/// <summary>
	/// The list NextBoat browses; replaced in ChangeCategory.
	/// </summary>
	private BoatCategorySort currentCategorySelected;
	private void SortBoatsCategory()
	{
		// The locals are structs, so both fields are assigned before each Add copies them into the
		// list.
		boatCategorySort = new List<BoatCategorySort>();
		BoatCategorySort tankerCategory, containerCategory, cruiseCategory;

		tankerCategory.category = BoatCategory.Tanker;
		containerCategory.category = BoatCategory.Container;
		cruiseCategory.category = BoatCategory.Cruise;


		tankerCategory.boatName = new List<BoatName>();
		containerCategory.boatName = new List<BoatName>();
		cruiseCategory.boatName = new List<BoatName>();

		tankerCategory.boatName = BoatCharacteristicList.GetBoats(BoatCategory.Tanker);
		containerCategory.boatName = BoatCharacteristicList.GetBoats(BoatCategory.Container);
		cruiseCategory.boatName = BoatCharacteristicList.GetBoats(BoatCategory.Cruise);

		boatCategorySort.Add(tankerCategory);
		boatCategorySort.Add(containerCategory);
		boatCategorySort.Add(cruiseCategory);

		// FirstOrDefault on a struct list yields a default entry with a null boatName when no
		// category matches.
		currentCategorySelected = boatCategorySort.FirstOrDefault(cond => cond.category == currentCategory);
	}

	/// <summary>
	/// Returns the position of boat in the category's list, or 0 when the boat is not in it or the
	/// list is empty. For example, with Tanker holding [A, B, C] and boat B, the result is 1.
	/// </summary>
	public int GetIndex(BoatName boat, BoatCategory category)
	{
		int result = 0;
		BoatCategorySort tempCategory = boatCategorySort.FirstOrDefault(cond => cond.category == category);
		if (tempCategory.boatName.Count > 0)
		{
			for (int i = 0; i < tempCategory.boatName.Count; i++)
			{
				if (tempCategory.boatName[i] == boat)
				{
					return i;
				}
			}
			return result;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Refreshs the boat information want to show.
	/// </summary>
	private void RefreshBoatInfo()
	{
		// First throws when no characteristic entry matches currentBoat, so every BoatName shown
		// must have one.
		boatsCharacteristic = BoatCharacteristicList.boatCharacteristicList.First(cond => cond.boatName == currentBoat);

		priceInCredits = boatsCharacteristic.price;

		topSpeedChar.valueText.text		= GeneralFunctions.GetSpeed(boatsCharacteristic.topSpeed).ToString("N0");
		topSpeedChar.valueUnitText.text = GeneralFunctions.GetSpeedUnit();
		// Both the value and the cap go through the same unit conversion, so the ratio holds in
		// whichever unit is displayed.
		topSpeedChar.circleImage.fillAmount = (float)GeneralFunctions.GetSpeed(boatsCharacteristic.topSpeed) / (float)GeneralFunctions.GetSpeed(topSpeedMax);

		rangeChar.valueText.text		= GeneralFunctions.GetDistance(boatsCharacteristic.range).ToString("N0");
		rangeChar.valueUnitText.text	= GeneralFunctions.GetDistanceUnit();
		rangeChar.circleImage.fillAmount = (float)GeneralFunctions.GetDistance(boatsCharacteristic.range) / (float)GeneralFunctions.GetDistance(rangeMax);

		cargoCapacityChar.valueText.text = boatsCharacteristic.cargoCapacity.ToString("N0");
		cargoCapacityChar.valueUnitText.text = GeneralFunctions.GetCargoUnit(currentCategory);

		// The divisor depends on category. A Container boat carrying 10,000 fills 10000/20000 =
		// 0.5; a Tanker divides by 200,000 and a Cruise boat by 7,000.
		if (currentCategory == BoatCategory.Tanker)
			cargoCapacityChar.circleImage.fillAmount = boatsCharacteristic.cargoCapacity / barrelMax;
		else if (currentCategory == BoatCategory.Container)
			cargoCapacityChar.circleImage.fillAmount = boatsCharacteristic.cargoCapacity / cargoMax;
		else
			cargoCapacityChar.circleImage.fillAmount = boatsCharacteristic.cargoCapacity / persMax;

		lengthChar.valueText.text		= GeneralFunctions.GetLength(boatsCharacteristic.length).ToString("N0");
		lengthChar.valueUnitText.text	= GeneralFunctions.GetLengthUnit();
		// Length and weight fills use the raw values, not the unit-converted ones shown in the
		// text.
		lengthChar.circleImage.fillAmount = boatsCharacteristic.length / lengthMax;

		weightChar.valueText.text		= GeneralFunctions.GetWeight(boatsCharacteristic.weight).ToString("N0");
		weightChar.valueUnitText.text	= GeneralFunctions.GetWeightUnit();
		weightChar.circleImage.fillAmount = boatsCharacteristic.weight / weightMax;

		int minCapacity = BoatCharacteristicList.GetMinCapacity(currentCategory);
		int maxCapacity = BoatCharacteristicList.GetMaxCapacity(currentCategory);
		int myCapacity	= BoatCharacteristicList.GetBoatCapacity(currentBoat);

		// Linear map of capacity onto 1 to 2 within the category. With min 1000, max 5000 and this
		// boat 3000: 1 + (1/4000)·2000 = 1.5, shown as "x1.5", with the circle filled to 1.5/2.2 ≈
		// 0.68.
		float factor	= minFactor + (maxFactor - minFactor)/(maxCapacity - minCapacity) * (myCapacity - minCapacity);

		earningsChar.valueText.text		= "x" + factor.ToString("G3");
		earningsChar.circleImage.fillAmount = factor / earningsMax;

		priceCoinsText.text				= boatsCharacteristic.price.ToString("N0");
		priceCreditsText.text			= boatsCharacteristic.price.ToString("N0");
	}

	/// <summary>
	/// Refreshs the statistics.
	/// </summary>
	private void RefreshPlayerStats()
	{
		RefreshTotalCoins();
		RefreshTotalCredits();
		RefreshXP();
	}

	/// <summary>
	/// Called when a player earn money or spend money.
	/// </summary>
	private void RefreshTotalCoins()
	{
		coinsValueText.text = GameStatus.TotalCoins.ToString("N0");
	}

	private void RefreshTotalCredits()
	{
		creditsValueText.text = GameStatus.TotalCredits.ToString("N0");
	}

	/// <summary>
	/// Called when a player earn or loss xp.
	/// </summary>
	private void RefreshXP()
	{
		xpValueText.text	 = GameStatus.TotalXP.ToString("N0");
	}

	#endregion //Methods

	#region Events Methods

	public override void TapButtonSound()
	{
	}

	/// <summary>
	/// Each button name is tested in its own if, so a click runs the single branch whose name
	/// matches, after the base handling. Category buttons play no tap sound.
	/// </summary>
	public override void PerformClickActions(GameObject button, int id)
	{
		base.PerformClickActions(button, id);

		if (button.name == "BackButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			// Subscribes before loading so the harbor transition's midpoint spawns the selected
			// boat; the handler removes itself.
			AssetsLoaderManager.onMiddleTransitionReached += AssetsLoaderManager_onMiddleTransitionReached;
			AssetsLoader.Load(GUIInterfaceNames.HarborInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
		}
		if (button.name == "CreditsButton")
		{
			Debug.Log("CREDITS");
			// The static shopType is set before loading so the shop popup opens on the credits
			// tab; the coins and special-offers branches do the same with their own type.
			CoinsShopPopup.shopType = ShopType.Credits;
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
		}
		if (button.name == "CoinsButton")
		{
			Debug.Log("COINS");
			CoinsShopPopup.shopType = ShopType.Coins;
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
		}
		if (button.name == "MainMenuButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load(SceneNames.Harbor.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
		}
		if (button.name == "ProgressButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load(PopupNames.StatisticsPopup.ToString(), this);
		}

		if (button.name == "BuyCoinsBoatButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			BuyBoat(true);
		}

		if (button.name == "BuyCreditsBoatButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			BuyBoat(false);
		}

		if (button.name == "SelectBoatButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			SelectBoat();
		}

		if (button.name == "ShareButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			// FacebookShareSuccess is passed as the completion callback and grants the share
			// reward.
			FbFunctions.Instance.ShareOnFacebook(FacebookShareSuccess);
		}

		if (button.name == "LeftArrowButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			NextBoat(-1);
		}

		if (button.name == "RightArrowButton")
		{
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			NextBoat(1);
		}

		if (button.name == "ShopButton")
		{
			CoinsShopPopup.shopType = ShopType.SpecialOffers;
			SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
			AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
		}

		if (button.name == "SubscribeButton")
		{
		}

		#region Category Button
		
		if (button.name == "TankerButton")
		{
			ChangeCategory(BoatCategory.Tanker);		
		}
		if (button.name == "ContainerButton")
		{
			ChangeCategory(BoatCategory.Container);
		}
		if (button.name == "CruiseButton")
		{
			ChangeCategory(BoatCategory.Cruise);
		}
		#endregion
	}

	/// <summary>
	/// Returns the first owned boat in list order. If the category has none, it returns
	/// Container_Ship_0, which GetIndex then maps to index 0 when the boat is not in that list.
	/// </summary>
	private BoatName GetFirstBoatFromCategory(BoatCategorySort categeorySort)
	{
		BoatName result = BoatName.Container_Ship_0;
		for (int i = 0; i < categeorySort.boatName.Count; i++)
		{
			if (GameStatus.OwnedBoat(categeorySort.boatName[i]))
				return categeorySort.boatName[i];
		}
		return result;
	}

	/// <summary>
	/// currentCategory is set before NextBoat(0) because RefreshBoatInfo uses it for cargo units
	/// and the earnings range. NextBoat(0) keeps the index but reloads currentBoat from the list,
	/// so when the fallback boat lies outside the category, the first boat of the category is
	/// shown.
	/// </summary>
	private void ChangeCategory(BoatCategory category)
	{
		UpdateCategoryButtonSprite(category);
		currentCategorySelected	= boatCategorySort.FirstOrDefault(cond => cond.category == category);
		currentBoat				= GetFirstBoatFromCategory(currentCategorySelected);
		currentCategory			= category;
		intCurrentBoat			= GetIndex(currentBoat, currentCategory);

		NextBoat(0);
	}

	private void UpdateCategoryButtonSprite(BoatCategory category)
	{
		for (int i = 0; i < categoryButton.Count; i++)
		{
			if (categoryButton[i].category == category)
			{
				categoryButton[i].categoryImage.sprite = categoryButton[i].selectSprite;
			}
			else
			{
				categoryButton[i].categoryImage.sprite = categoryButton[i].unselectSprite;
			}
		}
	}

	/// <summary>
	/// Unsubscribes first so one subscription spawns exactly one boat. It uses
	/// GameStatus.SelectedBoat, the saved choice, not the browsed boat.
	/// </summary>
	private void AssetsLoaderManager_onMiddleTransitionReached()
	{
		AssetsLoaderManager.onMiddleTransitionReached -= AssetsLoaderManager_onMiddleTransitionReached;
		boatVisual = HarborManager.Instance.InstantiateBoat(GameStatus.SelectedBoat);
	}

	/// <summary>
	/// Buys the boat.
	/// </summary>
	private void BuyBoat(bool coins, bool subscription = false)
	{
		// With subscription true, no payment is taken. SelectBoat uses that path to grant an
		// unowned boat.
		if (!subscription)
		{
			if (coins)
			{
				// When funds are short, the matching shop tab opens and nothing is bought or
				// deducted.
				if (GameStatus.TotalCoins < boatsCharacteristic.price)
				{
					CoinsShopPopup.shopType = ShopType.Coins;
					AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
					return;
				}
				else
				{
					GameStatus.TotalCoins -= boatsCharacteristic.price;
				}
			}
			else
			{
				if (GameStatus.TotalCredits < priceInCredits)
				{
					CoinsShopPopup.shopType = ShopType.Credits;
					AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
					return;
				}
				else
				{
					GameStatus.TotalCredits -= priceInCredits;
				}
			}
		}

		// Runs only after payment succeeded or was skipped, then selects the boat, which saves it
		// and returns to the harbor.
		GameManager.Instance.BuyBoatManager.BuyBoat(currentBoat, boatVisual);

		SelectBoat();
		RefreshPlayerStats();
		NewBoatInCategoryToShow();
		NewBoatToShow();
	}

	/// <summary>
	/// Counts unseen entries in NewBoatsName per category and lights each tab whose count is above
	/// zero. Any category other than Container or Cruise is counted as Tanker. When no new boats
	/// are flagged, every tab symbol is hidden.
	/// </summary>
	private void NewBoatInCategoryToShow()
	{
		if (GameStatus.NewBoatToShow)
		{
			int tanker		= 0;
			int cruise		= 0;
			int container	= 0;
			for (int i = 0; i < GameStatus.NewBoatsName.Length; i++)
			{
				if (!GameStatus.BoatWasSeen(GameStatus.NewBoatsName[i].name))
				{
					if (GameStatus.NewBoatsName[i].category == BoatCategory.Container)
						container++;
					else if (GameStatus.NewBoatsName[i].category == BoatCategory.Cruise)
						cruise++;
					else
						tanker++;
				}
			}

			if (container > 0)
			{
				CategoryButton containerButton = categoryButton.FirstOrDefault(cond => cond.category == BoatCategory.Container);
				containerButton.newBoatSymbol.SetActive(true);
			}
			else
			{
				CategoryButton containerButton = categoryButton.FirstOrDefault(cond => cond.category == BoatCategory.Container);
				containerButton.newBoatSymbol.SetActive(false);
			}

			if (cruise > 0)
			{
				CategoryButton cruiseButton = categoryButton.FirstOrDefault(cond => cond.category == BoatCategory.Cruise);
				cruiseButton.newBoatSymbol.SetActive(true);
			}
			else
			{
				CategoryButton cruiseButton = categoryButton.FirstOrDefault(cond => cond.category == BoatCategory.Cruise);
				cruiseButton.newBoatSymbol.SetActive(false);
			}

			if (tanker > 0)
			{
				CategoryButton tankerButton = categoryButton.FirstOrDefault(cond => cond.category == BoatCategory.Tanker);
				tankerButton.newBoatSymbol.SetActive(true);
			}
			else
			{
				CategoryButton tankerButton = categoryButton.FirstOrDefault(cond => cond.category == BoatCategory.Tanker);
				tankerButton.newBoatSymbol.SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < categoryButton.Count; i++)
			{
				categoryButton[i].newBoatSymbol.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows the new-boat badge the first time a flagged boat is viewed and records it as seen. The
	/// next view finds it seen and hides the badge.
	/// </summary>
	private void NewBoatToShow()
	{
		if (GameStatus.NewBoatToShow)
		{
			for (int i = 0; i < GameStatus.NewBoatsName.Length; i++)
			{
				if (GameStatus.NewBoatsName[i].name == currentBoat)
				{
					if (!GameStatus.BoatWasSeen(currentBoat))
					{
						GameStatus.NewBoatsName[i].seen = true;
						newBoatSymbol.SetActive(true);
						GameStatus.AddNewBoatWasSeen(currentBoat);
						GameStatus.SaveGameStatus();
						// The break stops later non-matching entries from turning the badge back
						// off. For example, with entries [X, current, Y] and current unseen, the
						// badge is on after the loop; without the break, Y would hide it.
						break;
					}
					else
					{
						newBoatSymbol.SetActive(false);
					}
				}
				else
				{
					newBoatSymbol.SetActive(false);
				}
			}
		}
		else
		{
			newBoatSymbol.SetActive(false);
		}
	}

	private void SelectBoat()
	{
		// Both achievement checks run before the ownership check, so they count boats owned before
		// this selection.
		if (GameStatus.GetMyOwnedBoatNumber() == 2)
		{
			GameServices.Instance.SubmitAchievement(AchievementNames.TryingNewThings);
		}
		if (allBoatNumber == GameStatus.GetMyOwnedBoatNumber())
		{
			GameServices.Instance.SubmitAchievement(AchievementNames.ILikeShips);
		}

		// An unowned boat is granted through BuyBoat's subscription path, which ends by calling
		// SelectBoat again.
		if (!GameStatus.OwnedBoat(currentBoat))
		{
			BuyBoat(true, true);
			return;
		}

		GameStatus.SelectedBoat = currentBoat;
		GameStatus.SaveGameStatus();
		// Subscribed just before the load so the harbor transition's midpoint spawns the newly
		// saved boat.
		AssetsLoaderManager.onMiddleTransitionReached += AssetsLoaderManager_onMiddleTransitionReached;
		AssetsLoader.Load(GUIInterfaceNames.HarborInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
	}

	/// <summary>
	/// Moves by step and wraps: with 3 boats, index 2 plus 1 gives 0, and index 0 minus 1 gives 2.
	/// A step of 0 only reloads the current entry. Each call instantiates a fresh visual.
	/// </summary>
	private void NextBoat(int step)
	{
		boatNumber = currentCategorySelected.boatName.Count;
		intCurrentBoat += step;
		if (intCurrentBoat >= boatNumber)
		{              
			intCurrentBoat = 0;
		}          
		else if(intCurrentBoat < 0)	         
		{          
			intCurrentBoat = boatNumber - 1;
		}

		currentBoat = currentCategorySelected.boatName[intCurrentBoat];
        boatVisual = HarborManager.Instance.InstantiateBoat(currentBoat);
        // Once the share flag is set, every browse step calls the share handler again. That
        // handler grants Cruise_Ship_2 only while it is still not owned.
        if (GameStatus.ShareOnFacebook)
        {
            FacebookShareSuccess();
        }

		if (!statsHolder.activeInHierarchy)
			statsHolder.SetActive(true);

		// Must precede RefreshButtons, which reads boatsCharacteristic.priceInCoins for the new
		// boat.
		RefreshBoatInfo();
		RefreshButtons();
		NewBoatInCategoryToShow();
		NewBoatToShow();
	}

	/// <summary>
	/// For an owned boat, it shows Select, or Subscribe when the boat is subscription-only without
	/// an active subscription, along with fuel and damage bars. For an unowned boat, it hides the
	/// bars and shows Subscribe, the coins or credits Buy button, or for Cruise_Ship_2 only the
	/// Share button.
	/// </summary>
	private void RefreshButtons()
	{
		if (GameStatus.OwnedBoat(currentBoat))
		{
			if (boatForSubscription && !GameStatus.Subscription)
			{
				selectBoatButton.gameObject.SetActive(false);
				subscribeButton.gameObject.SetActive(true);
			}
			else
			{
				selectBoatButton.gameObject.SetActive(true);
				subscribeButton.gameObject.SetActive(false);
			}
			
			buyCoinsBoatButton.gameObject.SetActive(false);
			buyCreditsBoatButton.gameObject.SetActive(false);
			shareButton.gameObject.SetActive(false);
			
			damageBar.slider.gameObject.SetActive(true);
			fuelBar.slider.gameObject.SetActive(true);
			
			damageBar.slider.value = GameStatus.GetBoatLife(currentBoat) / GameStatusTracker.maxLife;
			fuelBar.slider.value = GameStatus.GetBoatFuel(currentBoat) / GameStatusTracker.maxFuel;
		}
		else
		{
			damageBar.slider.gameObject.SetActive(false);
			fuelBar.slider.gameObject.SetActive(false);
			// Cruise_Ship_2 is obtained by sharing, so it never shows a price button.
			if (currentBoat != BoatName.Cruise_Ship_2)
			{
				if (boatForSubscription)
				{
					if (GameStatus.Subscription)
					{
						subscribeButton.gameObject.SetActive(false);
						selectBoatButton.gameObject.SetActive(true);
					}
					else
					{
						subscribeButton.gameObject.SetActive(true);
						selectBoatButton.gameObject.SetActive(false);
					}

					buyCoinsBoatButton.gameObject.SetActive(false);
			        buyCreditsBoatButton.gameObject.SetActive(false);
				}
				else
				{
					subscribeButton.gameObject.SetActive(false);
					// When priceInCoins is true, the coins button is shown; otherwise the credits
					// button is shown.
					if (boatsCharacteristic.priceInCoins)
					{
						buyCoinsBoatButton.gameObject.SetActive(true);
						buyCreditsBoatButton.gameObject.SetActive(false);
					}
					else
					{
						buyCoinsBoatButton.gameObject.SetActive(false);
						buyCreditsBoatButton.gameObject.SetActive(true);
					}
					selectBoatButton.gameObject.SetActive(false);
				}
				shareButton.gameObject.SetActive(false);
			}
			else
			{
				shareButton.gameObject.SetActive(true);
				buyCoinsBoatButton.gameObject.SetActive(false);
				buyCreditsBoatButton.gameObject.SetActive(false);
				selectBoatButton.gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Does nothing once Cruise_Ship_2 is owned, so repeated calls from NextBoat grant it only
    /// once. The flag and the grant are saved together.
    /// </summary>
    private void FacebookShareSuccess()
    {
        if (!GameStatus.OwnedBoat(BoatName.Cruise_Ship_2))
        {
            GameStatus.ShareOnFacebook = true;
            // The reward is always Cruise_Ship_2; the shown boat's visual is used only when it is
            // that ship.
            GameManager.Instance.BuyBoatManager.BuyBoat(BoatName.Cruise_Ship_2, currentBoat == BoatName.Cruise_Ship_2 ? boatVisual : null);

            buyCoinsBoatButton.gameObject.SetActive(false);
            selectBoatButton.gameObject.SetActive(true);
            shareButton.gameObject.SetActive(false);
            GameStatus.SaveGameStatus();
        }
    }

    public override void OnDestroy()
    {
		base.OnDestroy();
		// Removes the transition handler in case the interface is destroyed before the midpoint
		// fires; removing a handler that is not subscribed has no effect.
		AssetsLoaderManager.onMiddleTransitionReached -= AssetsLoaderManager_onMiddleTransitionReached;
    }

	/// <summary>
	/// Refreshes the header totals and buttons from GameStatus after any popup closes, such as the
	/// shop that BuyBoat opens when funds are short.
	/// </summary>
	public override void PopupWasClosed(string name)
	{
		base.PopupWasClosed(name);
		RefreshPlayerStats();
		RefreshButtons();
	}

    #endregion //Events Methods
}
