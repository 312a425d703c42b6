/*
 * Answers shop and prize questions from one static table of boats. Each getter scans the whole
 * list again with LINQ, filtering by category or by name, so nothing is cached between calls.
 * GetBoats keeps table order, the capacity getters reduce a category to its smallest or largest
 * cargoCapacity, and GetBoatCapacity looks up a single boat.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Every boat's shop data, in browsing order. Within a category capacities rise and differ, so the
/// prize factor (which divides by max - min capacity) is defined. The largest boat of each category
/// is sold for credits, the others for coins.
/// </summary>
public static class BoatCharacteristicList
{
    /// <summary>
    /// Public and mutable: adding, removing or editing an entry here changes every lookup below,
    /// and an entry's position sets where GetBoats lists it.
    /// </summary>
    public static List<BoatCharacteristic> boatCharacteristicList = new List<BoatCharacteristic>()
    {
        // name, category, price, priceInCoins, topSpeed, range, cargoCapacity, length, weight
        new BoatCharacteristic(BoatName.Tanker_Ship_0,    BoatCategory.Tanker,    200000,   true,    16f,   8000f,  25000,  120f,  8000f),
        new BoatCharacteristic(BoatName.Tanker_Ship_1,    BoatCategory.Tanker,    1200000,  true,    17f,   14000f, 50000,  170f,  15000f),
        new BoatCharacteristic(BoatName.Tanker_Ship_2,    BoatCategory.Tanker,    3500000,  true,    17f,   22000f, 90000,  230f,  25000f),
        new BoatCharacteristic(BoatName.Tanker_Ship_3,    BoatCategory.Tanker,    8000000,  true,    16f,   32000f, 140000, 290f,  38000f),
        new BoatCharacteristic(BoatName.Tanker_Ship_4,    BoatCategory.Tanker,    450,      false,   16f,   45000f, 190000, 340f,  52000f),

        new BoatCharacteristic(BoatName.Container_Ship_0, BoatCategory.Container, 300000,   true,    18f,   7000f,  1000,   130f,  6000f),
        new BoatCharacteristic(BoatName.Container_Ship_1, BoatCategory.Container, 900000,   true,    20f,   12000f, 2500,   180f,  11000f),
        new BoatCharacteristic(BoatName.Container_Ship_2, BoatCategory.Container, 2000000,  true,    21f,   18000f, 5000,   230f,  18000f),
        new BoatCharacteristic(BoatName.Container_Ship_3, BoatCategory.Container, 4500000,  true,    22f,   25000f, 8500,   290f,  27000f),
        new BoatCharacteristic(BoatName.Container_Ship_4, BoatCategory.Container, 9000000,  true,    23f,   33000f, 13000,  350f,  38000f),
        new BoatCharacteristic(BoatName.Container_Ship_5, BoatCategory.Container, 500,      false,   24f,   42000f, 19000,  400f,  50000f),

        // Cruise_Ship_2 is never sold; it is given for a share.
        new BoatCharacteristic(BoatName.Cruise_Ship_2,    BoatCategory.Cruise,    150000,   true,    20f,   6000f,  800,    120f,  5000f),
        new BoatCharacteristic(BoatName.Cruise_Ship_3,    BoatCategory.Cruise,    2500000,  true,    21f,   10000f, 2000,   200f,  12000f),
        new BoatCharacteristic(BoatName.Cruise_Ship_4,    BoatCategory.Cruise,    6000000,  true,    22f,   15000f, 3800,   270f,  24000f),
        new BoatCharacteristic(BoatName.Cruise_Ship_5,    BoatCategory.Cruise,    600,      false,   23f,   20000f, 6200,   330f,  40000f),
    };

    public static List<BoatName> GetBoats(BoatCategory category)
    {
        // Filters in table order, so Cruise gives Cruise_Ship_2, 3, 4 and 5, and a category with
        // no entry gives an empty list.
        return boatCharacteristicList.Where(cond => cond.boatCategory == category).Select(cond => cond.boatName).ToList();
    }

    public static int GetMinCapacity(BoatCategory category)
    {
        // Min throws InvalidOperationException when the category has no entry; for Tanker it
        // returns 25000.
        return boatCharacteristicList.Where(cond => cond.boatCategory == category).Min(cond => cond.cargoCapacity);
    }

    public static int GetMaxCapacity(BoatCategory category)
    {
        // Throws on an empty category just as the minimum does; Tanker gives 190000, so its max
        // minus min span is 165000.
        return boatCharacteristicList.Where(cond => cond.boatCategory == category).Max(cond => cond.cargoCapacity);
    }

    public static int GetBoatCapacity(BoatName boatName)
    {
        // First throws when the name has no entry and takes the earliest match if a name appears
        // twice; Container_Ship_2 gives 5000.
        return boatCharacteristicList.First(cond => cond.boatName == boatName).cargoCapacity;
    }
}
