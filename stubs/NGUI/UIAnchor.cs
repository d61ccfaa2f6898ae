// Part of the NGUI replacement (stubs/NGUI): marks an object that NGUI pins to a screen side; the code only reaches its transform.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
