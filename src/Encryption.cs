/*
 * Code-redemption panel. ToEncryption checks the two input fields locally, then EncryptionCode
 * posts the account, a slot key and a padded code to the server and shows one of the UIs sprites
 * for the reply. On success, ShowSuccess reloads the account's permissions into AuthorityTimer and
 * hides the panel. After any error hasError stays set, and the next enter press resets the form
 * instead of submitting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Encryption : MonoBehaviour
{
    /// <summary>
    /// Sprites indexed by outcome: 1 success, 2 rejected, 3 empty field, 4 already used, 5 wrong
    /// first field.
    /// </summary>
    public Sprite[] UIs;
    public Image UI_tip;
    public GameObject UI_text;
    public GameObject UIObj_input;
    public GameObject UIObj_cancel;
    public GameObject UIObj_enter;
    public InputField input1;
    public InputField input2;

    /// <summary>
    /// Zero-based slot index. The expected first input and the posted slot key both use ca+1
    /// followed by "01"; for example, ca 2 expects "301" and posts "ca301".
    /// </summary>
    public int ca;

    bool hasError = false;

    GameObject UI_loading;

    void Start()
    {

    }


    void Update()
    {

    }

    public void Cancel()
    {
        gameObject.SetActive(false);
        hasError = false;
    }

    /// <summary>
    /// Works as a toggle. The first press validates and submits, and a press while an error tip is
    /// showing clears hasError and restores the input form.
    /// </summary>
    public void ToEncryption()
    {
        if (!hasError)
        {
            bool a = false;

            if (input1.text == string.Empty || input2.text == string.Empty)
            {
                a = true;

                UI_text.SetActive(false);
                UI_tip.gameObject.SetActive(true);
                UI_tip.sprite = UIs[3];
                UIObj_input.SetActive(false);

                Debug.Log("empty");
                hasError = true;
            }

            if (!a)
            {
                // The first field must equal the slot string exactly.
                if (input1.text != (ca+1)+"01")
                {
                    a = true;

                    UI_text.SetActive(false);
                    UI_tip.gameObject.SetActive(true);
                    UI_tip.sprite = UIs[5];
                    UIObj_input.SetActive(false);

                    Debug.Log("difference");
                    hasError = true;
                }
            }
            if (!a)
            {
                Debug.Log("right format");
                StartCoroutine(EncryptionCode());

            }
        }
        else
        {
            hasError = false;

            Reset();
        }
    }

    IEnumerator EncryptionCode()
    {
        UI_loading = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;

        WWWForm form = new WWWForm();
        form.AddField("account", PlayerPrefs.GetString("account"));
        form.AddField("ca", "ca" + (ca + 1)+"01");


        string code = input2.text;

        // Inserts eight random letters into the code, each at a random index from 0 to 7. Integer
        // Random.Range excludes its upper bound, so values run from 65 to 121, and 91-96 are
        // mapped to 97. This gives uppercase A-Z or lowercase a-y.
        for(int i = 0;i < 8;i++)
        {
            int ascii = Random.Range(65, 122);
            if (ascii > 90 && ascii < 97) ascii = 97;

            int pos = Random.Range(0,8);

            code = code.Insert(pos,System.Convert.ToChar(ascii).ToString());
        }

        // Sent as the first field, then '-', then the padded code.
        form.AddField("code", input1.text+ "-"+code);



        WWW www = new WWW("http://app-server.example/XKO/app/encryption.php", form);
        yield return www;

        if (www.error == null)
        {
            Debug.Log(www.text);
            // Only the exact replies "success" and "used" get their own handling; any other text
            // shows the rejected sprite.
            if (www.text == "success")
            {
                StartCoroutine(ShowSuccess());


            }
            else if (www.text == "used")
            {
                Destroy(UI_loading);

                Resources.UnloadUnusedAssets();

                UI_text.SetActive(false);
                UI_tip.gameObject.SetActive(true);
                UI_tip.sprite = UIs[4];
                UIObj_input.SetActive(false);
                hasError = true;
            }
            else
            {
                Destroy(UI_loading);

                Resources.UnloadUnusedAssets();

                UI_text.SetActive(false);
                UI_tip.gameObject.SetActive(true);
                UI_tip.sprite = UIs[2];
                UIObj_input.SetActive(false);
                hasError = true;
            }
        }
    }




    /// <summary>
    /// Switches to the success sprite and hides every button and the input form before reloading
    /// permissions, then closes the panel.
    /// </summary>
    IEnumerator ShowSuccess()
    {
        UI_text.SetActive(false);
        UI_tip.gameObject.SetActive(true);
        UI_tip.sprite = UIs[1];
        UIObj_enter.SetActive(false);
        UIObj_cancel.SetActive(false);
        UIObj_input.SetActive(false);

        WWWForm form = new WWWForm();

        form.AddField("account", PlayerPrefs.GetString("account"));

        WWW www = new WWW("http://app-server.example/XKO/app/getAuthority.php", form);
        yield return www;

        if (www.error == null)
        {
            int count = 0;
            string[] authorityStatus = www.text.Split('*');

            // Uses the same pair layout as the permission reply in BundleMain: entries 0-9 fill
            // five ca slots, the rest fill VR slots, and the second entry of a "0" pair is
            // skipped.
            for (int i = 0; i < 10; i++)
            {
                if (authorityStatus[i] != "0")
                {
                    AuthorityTimer.authorityCa[count] = true;
                    AuthorityTimer.authoritySec[count] = float.Parse(authorityStatus[i]);

                    i++;

                    AuthorityTimer.authorityEnd[count] = authorityStatus[i];

                }
                else
                {
                    AuthorityTimer.authorityCa[count] = false;

                    i++;
                }
                count++;

            }

            count = 0;
            for (int i = 10; i < authorityStatus.Length; i++)
            {
                if (authorityStatus[i] != "0")
                {
                    AuthorityTimer.authorityVR[count] = true;
                    AuthorityTimer.authorityVRSec[count] = float.Parse(authorityStatus[i]);
                    i++;
                    AuthorityTimer.authorityVREnd[count] = authorityStatus[i];
                }
                else
                {
                    AuthorityTimer.authorityVR[count] = false;

                    i++;
                }
                count++;
            }


        }
        else
        {
            Debug.Log(www.error);
        }

        Destroy(UI_loading);

        Resources.UnloadUnusedAssets();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the entry form and leaves hasError alone; ToEncryption clears hasError itself
    /// before calling this.
    /// </summary>
    public void Reset()
    {
        input1.text = string.Empty;
        input2.text = string.Empty;

        UI_text.SetActive(true);
        UI_tip.gameObject.SetActive(false);
        UIObj_enter.SetActive(true);
        UIObj_cancel.SetActive(true);
        UIObj_input.SetActive(true);

    }
}
