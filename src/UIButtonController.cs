using UnityEngine;

/// <summary>
/// Marks a panel's button (PanelSetting's close button); it has no behaviour of its own.
/// </summary>
public class UIButtonController : MonoBehaviour
{
}
