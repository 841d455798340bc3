/// <summary>
/// Kinds of mission reward; the reward amount is read by kind (count, power-up code or item ids).
/// </summary>
public enum MissionRewardTypes
{
    Coins,
    Hearts,
    Item,
    Powerup,
    Minigame
}
