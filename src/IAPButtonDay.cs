using DG.Tweening;
using Newtonsoft.Json;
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
