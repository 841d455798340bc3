/*
 * Shows each achievement id once, as a sliding notice, one at a time. Show drops ids it has seen
 * before, queues new ones and calls PlayNotification, which only starts while state is 1: it sets
 * state 2, plays the TweenOffset forward, picks the icon child and label for the queue head, then
 * dequeues it. TweenDone moves the cycle on. In state 2 it arms a hide two seconds later and
 * returns to state 1, and Update then plays the tween in reverse. In state 1 it tries the next
 * queued id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using galrerel;

public class AchievementNotification : MonoBehaviour {

    /// <summary>
    /// Set by Singleton in Awake, so it is available to other code before any Start runs.
    /// </summary>
    public static AchievementNotification instance = null;

    private TweenOffset tween;

    /// <summary>
    /// Time.time at which Update starts the hide, or -1 when no hide is pending.
    /// </summary>
    private float timer;
    /// <summary>
    /// 1 means no notice is being shown and the next may start; 2 means a notice is playing
    /// forward.
    /// </summary>
    private int state;

    private Queue<string> queue;

    [SerializeField]
    private UILabel description, achievement;

    [SerializeField]
    private GameObject icons;

    /// <summary>
    /// Every id ever passed to Show, so the same achievement never notifies twice while this
    /// component lives.
    /// </summary>
    private List<string> mUnlockedAchievements;

    void Singleton()
    {
        StopAllCoroutines();

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A duplicate removes its whole GameObject, not just this component.
            Destroy(this.gameObject);
        }
    }
    void Awake()
    {
        Singleton();

    }

    void Start()
    {
        tween = this.GetComponent<TweenOffset>();
        queue = new Queue<string>();
        mUnlockedAchievements = new List<string>();
        timer = -1f;
        state = 1;
    }

    public void Show(string achievement)
    {
        if (!mUnlockedAchievements.Contains(achievement))
        {
            mUnlockedAchievements.Add(achievement);
            queue.Enqueue(achievement);
            PlayNotification();
        }
    }

    void PlayNotification()
    {
        if (queue.Count > 0 && state == 1)
        {
            state = 2;
            // A hide still scheduled for the last notice must not cut this one short.
            timer = -1f;
            // A tween at or near its end is pulled back to 0.74, so PlayForward still has some
            // distance to animate.
            if (tween.tweenFactor >= 0.950f)
                tween.tweenFactor = 0.740f;

            tween.PlayForward();
            string achie = queue.Peek();
            
            // Only the text after the last dot is used: "a.b.first" gives "first", which must
            // match both an icon child's name and an entry in the achievement list.
            string[] strings = achie.Split (new char[]{ '.' });
            
            string last = strings [strings.Length - 1];
            int i;
            i = AchievementController.instance.GetAchievementList().IndexOf(last);

            for (int k = 0; k < icons.transform.childCount; k++)
            {
                Transform child = icons.transform.GetChild(k);
                if (child.gameObject.name == last)
                    child.gameObject.SetActive(true);
                else 
                    child.gameObject.SetActive(false);
            }
            
            description.text = Language.Get("T_MESSAGE_ACHIEVEMENT_UNLOCKED");
            // Keys are 1-based, so list index 0 gives "T_ACHIEVEMENT_1"; an id not in the list has
            // IndexOf -1 and gives "T_ACHIEVEMENT_0".
            achievement.text = Language.Get("T_ACHIEVEMENT_" + (i+1));
            
            queue.Dequeue();
        }
    }
    void Update()
    {
        // Time.time is never exactly -1 as a target, so -1 works as a "disarmed" marker.
        if (timer != -1f && Time.time > timer)
        {
            tween.PlayReverse();
            timer = -1f;
        }
    }
    public void TweenDone()
    {
        if (state == 2)
        {
            timer = Time.time + 2f;
            state = 1;
        }
        else if (state == 1)
            PlayNotification();
    }
}
