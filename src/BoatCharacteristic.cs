/// <summary>
/// The shop's data for one boat. priceInCoins true sells the boat for coins (BuyBoatInterface
/// then shows the coins button), false for credits.
/// </summary>
public class BoatCharacteristic
{
    public BoatName boatName;
    public BoatCategory boatCategory;
    public int price;
    public bool priceInCoins;
    /// <summary>
    /// Knots before unit conversion; the boat's top GetBoatSpeed is topSpeed / 5.
    /// </summary>
    public float topSpeed;
    public float range;
    /// <summary>
    /// Barrels for tankers, containers for container ships, passengers for cruise ships.
    /// </summary>
    public int cargoCapacity;
    public float length;
    public float weight;

    public BoatCharacteristic(BoatName _boatName, BoatCategory _boatCategory, int _price, bool _priceInCoins, float _topSpeed, float _range, int _cargoCapacity, float _length, float _weight)
    {
        boatName = _boatName;
        boatCategory = _boatCategory;
        price = _price;
        priceInCoins = _priceInCoins;
        topSpeed = _topSpeed;
        range = _range;
        cargoCapacity = _cargoCapacity;
        length = _length;
        weight = _weight;
    }
}
