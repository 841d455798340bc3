using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Table that lays its children out in the order they stand on screen, top first, whatever their
/// order in the hierarchy.
/// </summary>
public class HG_UITable_SortY : UITable
{
    public override List<Transform> GetChildList()
    {
        List<Transform> list = base.GetChildList();
        // A stable sort keeps children of equal height in hierarchy order.
        List<Transform> sorted = new List<Transform>(list);
        sorted.Sort((a, b) =>
        {
            int byY = b.localPosition.y.CompareTo(a.localPosition.y);
            return byY != 0 ? byY : list.IndexOf(a).CompareTo(list.IndexOf(b));
        });
        return sorted;
    }
}
