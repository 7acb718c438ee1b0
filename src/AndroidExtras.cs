/*
 * Wraps the UnityAndroidExtras singleton for use in a scene. While the component is enabled it
 * listens to the alert dialog's positive and negative button events. Start initialises the native
 * side, and the public methods show a long toast or an alert with one or two buttons. The click
 * handlers only log which button was pressed.
 */
using UnityEngine;

public class AndroidExtras : MonoBehaviour
{
    void OnEnable()
    {
        UnityAndroidExtras.onAlertViewButtonClicked += onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked += onAlertNegativeButtonClicked;
    }

    /// <summary>
    /// Removes the same handlers OnEnable added, so the static events stop calling this component
    /// once it is disabled or destroyed.
    /// </summary>
    void OnDisable()
    {
        UnityAndroidExtras.onAlertViewButtonClicked -= onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked -= onAlertNegativeButtonClicked;
    }

    void Start()
    {
        UnityAndroidExtras.instance.Init();    
    }

    void Update()
    {
        
    }

    public void showToast(string text)
    {
        //0 - LENGTH_SHORT
        //1 - LENGTH_LONG
        UnityAndroidExtras.instance.makeToast(text, 1);
    }

    public void showAlertDialog(string alertText, string okText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText);
    }

    public void showAlertDialog(string alertText, string okText, string cancelText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText, cancelText);
    }

    public void onAlertButtonClicked()
    {
        Debug.Log("positive clicked");
    }

    public void onAlertNegativeButtonClicked()
    {
        Debug.Log("negative clicked");
    }
}
