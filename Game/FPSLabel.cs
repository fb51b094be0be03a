using UnityEngine;
using System.Collections;

[AddComponentMenu("Utilities/HUDFPS")]
public class FPSLabel : MonoBehaviour
{
    public UILabel fpsLabel;

    public Rect startRect = new Rect(10f, 10f, 75f, 50f);
    public bool updateColor = true;
    public bool allowDrag = true;
    public float frequency = 0.5F; // The update frequency of the fps
    public int nbDecimal = 1; // How many decimal do you want to display

    private Color color = Color.white; // The color of the GUI, depending of the FPS
    private string sFPS = ""; // The fps formatted into a string.
    private float accum = 0f; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval

    void Start()
    {
        StartCoroutine(FPS());
    }

    void Update()
    {
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
    }

    IEnumerator FPS()
    {
        while (true) // Update forever
        {
            // Update the FPS
            float fps = accum / frames;
            sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
            color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);
            accum = 0.0f;
            frames = 0;

            fpsLabel.text = sFPS + " FPS";

            yield return new WaitForSeconds(frequency);
        }
    }
}
