/*
 * Draws a frame-time and FPS readout in the top-left corner from a smoothed frame time, and forces
 * a garbage collection on every thirtieth frame.
 */
using UnityEngine;

public class ShowFps : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Exponential moving average with weight 0.1: from 0.020 with a 0.030 frame it becomes
        // 0.021.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        if (Time.frameCount % 30 == 0)
        {
            System.GC.Collect();
        }

        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2/100);
        style.alignment = TextAnchor.UpperLeft;
        // Integer division: a 1080-pixel screen gives size 21.
        style.fontSize = h * 2/100;
        style.normal.textColor = Color.yellow;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
