// Stand-in for the UnityAndroidExtras Android plugin: no device here, so a toast prints its text, and
// an alert dialog prints itself and reads the tapped button from standard input.
using System;

public class UnityAndroidExtras
{
    public static UnityAndroidExtras instance = new UnityAndroidExtras();
    public static event Action onAlertViewButtonClicked, onAlertViewNegativeButtonClicked;

    public void Init() { }

    public void makeToast(string text, int length)
    {
        Console.WriteLine("toast (" + (length == 1 ? "long" : "short") + "): " + text);
    }

    public void alert(string text, string ok)
    {
        alert(text, ok, null);
    }

    // A line equal to a button's text taps it; any other line taps nothing.
    public void alert(string text, string ok, string cancel)
    {
        Console.WriteLine("alert: " + text + " [" + ok + "]" + (cancel == null ? "" : " [" + cancel + "]"));
        string tap = Console.ReadLine();
        if (tap == ok)
            onAlertViewButtonClicked?.Invoke();
        else if (tap != null && tap == cancel)
            onAlertViewNegativeButtonClicked?.Invoke();
    }
}
