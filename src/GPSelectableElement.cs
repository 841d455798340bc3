using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI element the gamepad can select. Each direction leads to the neighbour set for it, unless
/// callbacks are set for that direction: they then choose the next element themselves (grids do
/// this) and no neighbour is returned.
/// </summary>
public class GPSelectableElement : MonoBehaviour
{
    public enum Neighbour
    {
        Left,
        Right,
        Up,
        Down
    }

    public GPSelectableElement LEFT;
    public GPSelectableElement RIGHT;
    public GPSelectableElement UP;
    public GPSelectableElement DOWN;

    [SerializeField]
    public List<EventDelegate> OnLeft = new List<EventDelegate>();
    [SerializeField]
    public List<EventDelegate> OnRight = new List<EventDelegate>();
    [SerializeField]
    public List<EventDelegate> OnUp = new List<EventDelegate>();
    [SerializeField]
    public List<EventDelegate> OnDown = new List<EventDelegate>();

    /// <summary>The widget the highlight frame is anchored to; this element when not set.</summary>
    [SerializeField]
    private Transform HighlightTarget;
    [SerializeField]
    private string HighlightSpriteName = "spr_Highlight01";

    public bool IsSelected { get; private set; }

    public GPSelectableElement GetNeighbour(Neighbour direction)
    {
        List<EventDelegate> callbacks;
        GPSelectableElement neighbour;
        switch (direction)
        {
            case Neighbour.Left: callbacks = OnLeft; neighbour = LEFT; break;
            case Neighbour.Right: callbacks = OnRight; neighbour = RIGHT; break;
            case Neighbour.Up: callbacks = OnUp; neighbour = UP; break;
            default: callbacks = OnDown; neighbour = DOWN; break;
        }
        if (callbacks != null && callbacks.Count > 0)
        {
            foreach (EventDelegate callback in callbacks)
            {
                callback.Execute();
            }
            return null;
        }
        return neighbour;
    }

    public void SetSelected(bool selected)
    {
        IsSelected = selected;
        UIButton button = GetComponent<UIButton>();
        if (button != null && button.enabled)
        {
            button.SetState(selected ? UIButtonColor.State.Hover : UIButtonColor.State.Normal, false);
        }
    }

    /// <summary>Passes a pad press on as NGUI passes a touch press.</summary>
    public void GPOnPress(bool pressed)
    {
        gameObject.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Passes a pad click on as NGUI passes a touch click.</summary>
    public void GPOnClick()
    {
        gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    public Transform GetHighlightTarget()
    {
        return HighlightTarget != null ? HighlightTarget : transform;
    }

    public string GetHighlightSpriteName()
    {
        return HighlightSpriteName;
    }
}
