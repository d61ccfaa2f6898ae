// Part of the NGUI replacement (stubs/NGUI): marks a scroll view's draggable item; the code only finds these objects.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
