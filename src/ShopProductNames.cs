/// <summary>
/// Seventeen shop product identifiers; each Hard variant sits five places after its base pack, so
/// TraineePack is 0 and TraineePackHard is 5.
/// </summary>
public enum ShopProductNames { TraineePack, JuniorPack, SecondOfficerPack, FirstOfficerPack, Captain, TraineePackHard, JuniorPackHard, SecondOfficerPackHard, FirstOfficerPackHard, CaptainHard, AdsFree, Subscription, FreeCoins, FreeCredits, BuyAllBoats, NavigatorPack, ExplorerPack }
