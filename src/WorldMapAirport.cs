/// <summary>
/// An airport on the world map: choosing it offers the flight to another continent.
/// </summary>
public class WorldMapAirport : WorldMapLevel
{
}
