using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VideoLookAt : MonoBehaviour {

    public GameObject center;
    private Transform ARCam;

    //access vuforia default trackable event to determine if the object on which this is placed has been tracked
    //if it has been tracked objects will turn to face camera
    private Vuforia.DefaultTrackableEventHandler trackableEventCS;

    Vector3 defaultRotationPeople;
    Vector3 defaultRotationCenter;

    public bool resetting;

    public GameObject lookatObj;
    // Use this for initialization
    void Awake () {
        defaultRotationPeople = this.transform.localRotation.eulerAngles;
        defaultRotationCenter = center.transform.localRotation.eulerAngles;
    }

    void Start()
    {
        ARCam = GameObject.FindWithTag("MainCamera").transform;
        trackableEventCS = this.transform.parent.GetComponent<Vuforia.DefaultTrackableEventHandler>();
    }
    // Update is called once per frame
    void Update () {
        if(trackableEventCS.isTracked == true && resetting == false)
        {
            center.transform.LookAt(ARCam.transform);
            this.transform.eulerAngles = new Vector3(90, center.transform.eulerAngles.y, center.transform.eulerAngles.z);
        }
	}

    public void Reset()
    {
        this.transform.parent.transform.eulerAngles = new Vector3(0, 0, 0);
        this.transform.eulerAngles = defaultRotationPeople;
        center.transform.eulerAngles = defaultRotationCenter;
    }
}
