/// <summary>
/// Gear handling for a vehicle, carried by VehicleTransmitionTypeEvent.
/// </summary>
public enum eVehicleTransmitionType
{
    Automatic,
    Manual
}
