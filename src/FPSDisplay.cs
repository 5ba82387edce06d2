/*
 * Shows frame time and FPS from a smoothed delta: each Update moves the average 10% toward the
 * latest frame, so 0.020 with a 0.030 frame gives 0.021.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    private void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, h/2, w, h * 2 / 50);
        style.alignment = TextAnchor.UpperLeft;
        // Integer math makes the font 4% of screen height, so 1080 gives 43.
        style.fontSize = h * 2 / 50;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }

    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
}
