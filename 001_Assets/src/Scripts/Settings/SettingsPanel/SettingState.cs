/*
 * Integer tab ids used by the settings controller's mState and list indices.
 */
using UnityEngine;

public class SettingState
{
    public const int HOOK = 0;
    public const int UI = 1;
    public const int EFFECT = 2;
    public const int MUSIC = 3;
}
