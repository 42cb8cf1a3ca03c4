/// <summary>
/// 檢查重複登入
/// </summary>
/// 

using UnityEngine;
using System.Collections;

/// <summary>
/// While a login is stored, asks the server for the device id recorded for the account and compares
/// it with this device's id. A mismatch logs the user out and shows a notice.
/// </summary>
public class CheckDoubleLogin : MonoBehaviour
{
    /// <summary>
    /// Starts at 2, so the first check comes about one second after the component is enabled; after
    /// each check it is reset to 0, giving a three-second wait.
    /// </summary>
    float sec = 2;
    bool checking = false;
    GameObject UIObj;
    void Start()
    {
    }

    void Update()
    {
        if (sec < 3)
        {
            sec += Time.deltaTime;
        }
        else if (!checking)
        {
            if (PlayerPrefs.GetString("login") != null && PlayerPrefs.GetString("login") != string.Empty)
            {
                // checking blocks new requests until a reply arrives. Only a matching reply clears
                // it, so polling stops after a mismatch or a network error.
                checking = true;
                StartCoroutine(CheckDeviceID());
            }
            else
            {
                sec = 0;
            }
        }
    }

    IEnumerator CheckDeviceID()
    {
        WWWForm form = new WWWForm();

        form.AddField("account", PlayerPrefs.GetString("account"));


        WWW www = new WWW("http://app-server.example/XKO/app/checkDoubleLogin.php", form);
        yield return www;

        if (www.error == null)
        {

            if (SystemInfo.deviceUniqueIdentifier != www.text)
            {
                // Clears login, guest and autoLogin so the next start asks for a new sign-in.
                PlayerPrefs.SetString("login", string.Empty);
                PlayerPrefs.SetString("guest", string.Empty);
                PlayerPrefs.SetInt("autoLogin", 0);
                Home.splashFinish = false;
                UIObj = Instantiate(Resources.Load("UIObj/Tip_doubleLogin")) as GameObject;

            }
            else
            {
                sec = 0;
                checking = false;
            }
        }
        else
        {
            UIObj = Instantiate(Resources.Load("UIObj/Tip_networkError")) as GameObject;
        }
    }
}
