/// <summary>
/// The game's shared enums. Ids that index catalogs (AchievementID, BuildingID, MapID, PositionID,
/// TransportID) must keep their numbers; building and vehicle names equal their prefab names.
/// </summary>
public enum GameStatus
{
    InMenu,
    Playing,
    Pause,
    CountDown,
    GameOver,
    Tutorial,
    ViewMap
}

/// <summary>
/// Analytics event categories, sent by name.
/// </summary>
public enum LogCategoly
{
    Event,
    GamePlay,
    Score,
    Time,
    Panel,
    Click
}

public enum PopupCategory
{
    Non,
    NotEnoughCoin
}

/// <summary>
/// Save keys, one per status record (the name is the key).
/// </summary>
public enum KeyID
{
    AssetStatus,
    VolumeStatus,
    TransportStatus,
    MapStatus,
    AchievementStatus
}

/// <summary>
/// Index into the achievement list.
/// </summary>
public enum AchievementID
{
    RushCar = 0,
    BuildHouse = 1,
    HighScore = 2
}

/// <summary>
/// Vehicles. 0 to 20 are road cars, 21 is the tank, and 23 to 28 are boats, which sit one slot lower in
/// the transport list; 22 is no vehicle.
/// </summary>
public enum TransportID
{
    Sedan = 0,
    Hatchback = 1,
    Coupe = 2,
    Convertible = 3,
    SportsCar = 4,
    Taxi = 5,
    PoliceCar = 6,
    Ambulance = 7,
    FireTruck = 8,
    Pickup = 9,
    Van = 10,
    Jeep = 11,
    Suv = 12,
    Minibus = 13,
    Bus = 14,
    SchoolBus = 15,
    Truck = 16,
    DeliveryTruck = 17,
    GarbageTruck = 18,
    IceCreamVan = 19,
    Limousine = 20,
    Tank = 21,
    Motorboat = 23,
    SpeedBoat = 24,
    FishingBoat = 25,
    Yacht = 26,
    Ferry = 27,
    CargoShip = 28
}

/// <summary>
/// Buildings. 0 marks an empty lot; the building list is indexed by id - 1.
/// </summary>
public enum BuildingID
{
    NoBuilding = 0,
    SmallHouse = 1,
    Cottage = 2,
    Bungalow = 3,
    Villa = 4,
    TownHouse = 5,
    Apartment = 6,
    Condo = 7,
    Cafe = 8,
    Shop = 9,
    Restaurant = 10,
    Bakery = 11,
    Supermarket = 12,
    GasStation = 13,
    Library = 14,
    School = 15,
    Cinema = 16,
    Bank = 17,
    Office = 18,
    Hotel = 19,
    Hospital = 20,
    FireStation = 21,
    PoliceStation = 22,
    Museum = 23,
    Mall = 24,
    Factory = 25,
    Stadium = 26,
    Tower = 27,
    Skyscraper = 28
}

/// <summary>
/// Building lots of a map, numbered in the map's lot order.
/// </summary>
public enum PositionID
{
    Pos0, Pos1, Pos2, Pos3, Pos4, Pos5, Pos6, Pos7, Pos8, Pos9,
    Pos10, Pos11, Pos12, Pos13, Pos14, Pos15, Pos16, Pos17, Pos18, Pos19,
    Pos20, Pos21, Pos22, Pos23, Pos24, Pos25, Pos26, Pos27, Pos28, Pos29
}

public enum MapID
{
    City = 0,
    Harbor = 1,
    Suburb = 2,
    Island = 3
}

public enum SpawnPositionID
{
    SpawnCar,
    SpawnBoat
}

/// <summary>
/// The project's layer numbers: Unity's built-in layers, then the game's own from 8. The layer table
/// names each layer as here (Unity writes layer 2 "Ignore Raycast").
/// </summary>
public enum CurrentLayer
{
    Default = 0,
    TransparentFX = 1,
    IgnoreRaycast = 2,
    Water = 4,
    UI = 5,
    Ground = 8,
    CoinPool = 9,
    Coin = 10,
    Cars = 11,
    Tutorial = 12,
    Limited = 13,
    Tank = 14,
    PositionToBuild = 15,
    Building = 16
}
