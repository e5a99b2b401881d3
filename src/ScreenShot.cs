/*
 * Debug button that saves a PNG screenshot named after the current time-of-day ticks.
 */
using System;
using UnityEngine;



public class ScreenShot : MonoBehaviour
{
    void OnGUI()
    {
        if (GUILayout.Button("Shot"))
        {
            // Disabling the component stops OnGUI, so the button is absent from the captured
            // frame; it is enabled again 0.1 s later.
            enabled = false;
            CoroutineManager.Instance.DelayFrame(() =>
            {
            //截图
            ScreenCapture.CaptureScreenshot(DateTime.Now.TimeOfDay.Ticks + ".png");
            });
            CoroutineManager.Instance.DelayTime(0.1f, () =>
            {
                enabled = true;
            });
        }
    }
}
