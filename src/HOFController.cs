/*
 * Adds gameplay events and finished runs to the hall-of-fame counters of the save game. SendInfo
 * picks a counter array by the info's runtime type and a slot by its target, then adds the event's
 * amount; targets without a case are ignored. GameEnded adds a whole run's totals and writes the
 * save. Both read GameController.Instance's save container, so the controller and its loaded save
 * must exist first.
 */
using UnityEngine;

/// <summary>
/// Counts the hall-of-fame statistics into the save. Each target has a fixed slot of
/// HallOfFameSaveData, the slot the hall of fame shows it in.
/// </summary>
public class HOFController
{
    public static HOFController instance = new HOFController();

    public void SendInfo(HOFInfo info)
    {
        HallOfFameSaveData data = GameController.Instance.GetSaveDataContainer().hallOfFameSaveData;
        // Counters other than distance take whole numbers: an amount of 2.6 adds 3.
        int amount = Mathf.RoundToInt(info.GetAmount());

        if (info is HOFInfo.HOFGameInfo)
        {
            switch (((HOFInfo.HOFGameInfo)info).target)
            {
                // Slots are fixed per target and do not follow the enum's order: Missions goes to
                // slot 2, Expenses to slot 0.
                case HOFInfo.HOFGameInfo.Target.Missions: data.game[2] += amount; break;
                case HOFInfo.HOFGameInfo.Target.Expenses: data.game[0] += amount; break;
                case HOFInfo.HOFGameInfo.Target.ItemsUnlocked: data.game[1] += amount; break;
            }
        }
        else if (info is HOFInfo.HOFCollectionInfo)
        {
            switch (((HOFInfo.HOFCollectionInfo)info).target)
            {
                case HOFInfo.HOFCollectionInfo.Target.Frame: data.collection[5] += amount; break;
            }
        }
        else if (info is HOFInfo.HOFMiniGameInfo)
        {
            switch (((HOFInfo.HOFMiniGameInfo)info).target)
            {
                case HOFInfo.HOFMiniGameInfo.Target.Plays: data.minigame[0] += amount; break;
                case HOFInfo.HOFMiniGameInfo.Target.StringBreak: data.minigame[1] += amount; break;
            }
        }
        else if (info is HOFInfo.HOFCollisionInfo)
        {
            switch (((HOFInfo.HOFCollisionInfo)info).target)
            {
                case HOFInfo.HOFCollisionInfo.Target.Scaffold: data.collision[0] += amount; break;
                case HOFInfo.HOFCollisionInfo.Target.Bomb: data.collision[1] += amount; break;
                case HOFInfo.HOFCollisionInfo.Target.Glass: data.collision[2] += amount; break;
                case HOFInfo.HOFCollisionInfo.Target.Puddle: data.collision[3] += amount; break;
                case HOFInfo.HOFCollisionInfo.Target.Banana: data.collision[4] += amount; break;
            }
        }
        else if (info is HOFInfo.HOFDeathInfo)
        {
            switch (((HOFInfo.HOFDeathInfo)info).target)
            {
                case HOFInfo.HOFDeathInfo.Target.Electro: data.death[0] += amount; break;
                case HOFInfo.HOFDeathInfo.Target.Fire: data.death[1] += amount; break;
                case HOFInfo.HOFDeathInfo.Target.Gap: data.death[2] += amount; break;
            }
        }
        else if (info is HOFInfo.HOFDistanceInfo)
        {
            switch (((HOFInfo.HOFDistanceInfo)info).target)
            {
                // Distance adds the unrounded amount, so fractions of meters add up.
                case HOFInfo.HOFDistanceInfo.Target.Scaffold: data.distance[4] += info.GetAmount(); break;
            }
        }
    }

    /// <summary>Counts the run (one game more, its coins, its distance and the longest run) and saves the game.</summary>
    public void GameEnded()
    {
        HallOfFameSaveData data = GameController.Instance.GetSaveDataContainer().hallOfFameSaveData;
        float meters = GameController.Instance.ScrollController.GetMetersF();
        data.game[3]++;
        // ResetRun zeroes the run coins on a scene load or a restart, so this must be called
        // before either.
        data.collection[0] += GameController.Instance.GetPlayerGameCoins();
        data.distance[0] += meters;
        // Longest run: a best of 300 stays 300 after a 250.4 m run.
        data.records[1] = Mathf.Max(data.records[1], meters);
        // Writing the save also adds the session time played since the last mark.
        GameController.Instance.WriteSaveGame(false);
    }
}
