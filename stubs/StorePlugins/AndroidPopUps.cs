// Stand-in for the Android native pop-up plug-in: the rate-us dialog is an object with three buttons; messages print.
using UnityEngine;
using UnityEngine.UI;

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public enum AndroidDialogTheme { }

public class AndroidRateUsPopUp : MonoBehaviour
{
    public event System.Action<AndroidDialogResult> ActionComplete;

    private string url;

    // A dialog object "RateUsPopUp" whose buttons RATED, REMIND and DECLINED answer it and close it.
    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        AndroidRateUsPopUp popUp = new GameObject("RateUsPopUp").AddComponent<AndroidRateUsPopUp>();
        popUp.url = url;
        popUp.AddButton(AndroidDialogResult.RATED);
        popUp.AddButton(AndroidDialogResult.REMIND);
        popUp.AddButton(AndroidDialogResult.DECLINED);
        Debug.Log("Rate us pop-up: " + title + " - " + message);
        return popUp;
    }

    private void AddButton(AndroidDialogResult result)
    {
        GameObject button = new GameObject(result.ToString());
        button.transform.SetParent(transform, false);
        button.AddComponent<Button>().onClick.AddListener(() => Answer(result));
    }

    private void Answer(AndroidDialogResult result)
    {
        if (result == AndroidDialogResult.RATED)
        {
            Application.OpenURL(url);
        }
        if (ActionComplete != null)
        {
            ActionComplete(result);
        }
        Destroy(gameObject);
    }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message, AndroidDialogTheme theme)
    {
        Debug.Log("Pop-up: " + title + " - " + message);
    }
}
