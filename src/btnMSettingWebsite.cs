/*
 * On click, opens the studio website through Application.OpenURL, with no check of the platform.
 */
using UnityEngine;



public class btnMSettingWebsite : MonoBehaviour
{
    void OnMouseDown()
    {
        Application.OpenURL("http://www.studio.example/");
    }
}
