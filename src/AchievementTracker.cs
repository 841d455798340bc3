using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of an achievement's own logic: it counts progress toward a goal from the events it is
/// sent, keeps its record across sessions and unlocks the achievement once the goal is reached.
/// </summary>
public class AchievementTracker
{
    /// <summary>The record kept for one achievement.</summary>
    public class SaveItem
    {
        public int progress;
        public bool unlocked;
        /// <summary>Extra values the tracker needs to remember (e.g. the levels already counted).</summary>
        public List<float> Etc;
    }

    const string SaveKeyPrefix = "achievement_";

    /// <summary>The short id, as GetAchievementList and the social services name it.</summary>
    protected string ID;
    /// <summary>Whether the social service counts this achievement in steps.</summary>
    protected bool incremental;
    protected SaveItem item = new SaveItem();

    private int goal = 1;

    public string GetID()
    {
        return ID;
    }

    /// <summary>Loads the saved record; the tracker's own Init prepares item before calling this.</summary>
    public virtual void Init()
    {
        string saved = PlayerPrefs.GetString(SaveKeyPrefix + ID, string.Empty);
        if (string.IsNullOrEmpty(saved))
        {
            return;
        }
        string[] parts = saved.Split('|');
        item.progress = int.Parse(parts[0]);
        item.unlocked = parts[1] == "1";
        if (parts.Length > 2 && parts[2].Length > 0)
        {
            item.Etc = new List<float>();
            foreach (string value in parts[2].Split(','))
            {
                item.Etc.Add(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }

    public virtual void SendInfo(AchievementInfo.AchievementSendInfo info)
    {
    }

    protected void SetGoal(int goal)
    {
        this.goal = goal;
    }

    protected void IncreaseProgress(int amount)
    {
        if (item.unlocked)
        {
            return;
        }
        item.progress = Mathf.Min(item.progress + amount, goal);
        if (item.progress >= goal)
        {
            item.unlocked = true;
            AchievementController.instance.Unlock(ID);
        }
        Save();
    }

    public int GetProgress()
    {
        return item.progress;
    }

    public int GetGoal()
    {
        return goal;
    }

    public float GetProgress01()
    {
        return item.unlocked ? 1f : (float)item.progress / goal;
    }

    public bool IsUnlocked()
    {
        return item.unlocked;
    }

    private void Save()
    {
        string etc = string.Empty;
        if (item.Etc != null)
        {
            List<string> values = new List<string>();
            foreach (float value in item.Etc)
            {
                values.Add(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            etc = string.Join(",", values.ToArray());
        }
        PlayerPrefs.SetString(SaveKeyPrefix + ID, item.progress + "|" + (item.unlocked ? "1" : "0") + "|" + etc);
        PlayerPrefs.Save();
    }
}
