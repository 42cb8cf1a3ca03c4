/*
 * Shows the frame rate, averaged over updateInterval seconds, on the Text attached to this object:
 * red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private Text textScript;
    private float accum = 0.0f;
    private int frames = 0;
    private float timeleft;

    void Start()
    {
        textScript = GetComponent<Text>();

        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds timeScale/deltaTime each frame, so the shown value is the mean of per-frame rates.
        // For example, frames of 0.02 s and 0.04 s at scale 1 give (50+25)/2 = 37.5.
        accum +=(Time.timeScale) / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            var fps = accum / frames;
            textScript.text = System.String.Format("{0:F2} FPS", fps);

            if (fps < 10)
            {
                textScript.color = Color.red;
            }
            else if (fps < 30)
            {
                textScript.color = Color.yellow;
            }
            else
            {
                textScript.color = Color.green;
            }

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
