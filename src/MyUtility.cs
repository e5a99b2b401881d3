/*
 * Static helpers that call into a native Android plugin class: Shake calls its Shake method only
 * when GameManager.m_IsShake is true, and Share passes a title, a URL and a screenshot path.
 */
using UnityEngine;
/*
 * 封装静态方法
 */
public class MyUtility
{
    public static void Shake(int type)
    {
        if (!GameManager.m_IsShake) { 
            return;
        }
        using (AndroidJavaClass _androidJavaClass = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            _androidJavaClass.CallStatic("Shake");
        }
    }

    public static void Share(string title = "", string url = "")
    {
        // Only the path is built here; nothing in this method writes the image.
        string _shotPath = string.Format("{0}/ScreenShot.jpg", Application.persistentDataPath);
        using (AndroidJavaClass _androidJavaClass = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            _androidJavaClass.CallStatic("Share", title, url, _shotPath);
        }
    }
}
