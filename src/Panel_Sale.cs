/*
 * Panel whose Back does nothing, so the back action leaves it open.
 */
using UnityEngine;

public class Panel_Sale : Panel
{

    public override void Back()
    {
        
    }
}
