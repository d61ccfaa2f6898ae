// Part of the NGUI replacement (stubs/NGUI): the UI root, scaled to a fixed virtual height of 640 (the height the code lays out in).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public const int MANUAL_HEIGHT = 640;

    public int activeHeight { get { return MANUAL_HEIGHT; } }
}
