/*
 * Button component holding a PanelNapCardDay reference; its IAPDAY handler is empty.
 */
using UnityEngine;

public class IAPButtonDay : MonoBehaviour
{
    public PanelNapCardDay CardDay;

    void Start()
    {

    }

    public void IAPDAY()
    {
    }
}
