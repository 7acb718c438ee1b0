// Stand-in for the AdMob ad component: no ad is loaded or shown; Init and Show print one line each.
using UnityEngine;

public class AdmobController : MonoBehaviour
{
    public void Init(bool value)
    {
        Debug.Log("admob init " + value);
    }

    public void Show(int index)
    {
        Debug.Log("admob interstitial " + index);
    }
}
