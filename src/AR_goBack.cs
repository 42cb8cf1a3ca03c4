/*
 * Returns to the Home scene when the user presses the back key (Escape) or when Back is called,
 * showing a loading overlay first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AR_goBack : MonoBehaviour {
    GameObject UIObj;

    void Start() {

    }

    void Update() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {      //手機返回鍵
            if (Input.GetKeyUp(KeyCode.Escape)) {
                Back();
            }
        }
    }

    public void Back() {
        StartCoroutine(ToHome());
    }
    IEnumerator ToHome() {
        UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
        // The one-second wait lets the loading overlay appear before the blocking scene load.
        yield return new WaitForSeconds(1);
        Application.LoadLevel("Home");
    }
}
