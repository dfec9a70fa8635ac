/*
 * A Text subclass whose Awake adds nothing beyond the base Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Touchable : Text
{
    protected override void Awake()
    {
        base.Awake();
    }
}
