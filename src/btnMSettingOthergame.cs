/*
 * On click, opens the developer's store page for the current platform, Android or iPhone; on any
 * other platform the click does nothing.
 */
using UnityEngine;



public class btnMSettingOthergame : MonoBehaviour
{
    void OnMouseDown()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=sample-dev");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/jp/developer/sample-dev/id0000000000");
        }
    }
}
