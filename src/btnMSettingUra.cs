/*
 * Counts clicks on this button and logs each one. From the hundredth click onward it sets MainMgr
 * flag 52 to 1. The count belongs to this instance and never resets.
 */
using UnityEngine;



public class btnMSettingUra : MonoBehaviour
{
    private MainMgr mainMgr;
    private Player player;
    private int click_cnt = 0;


    //--------------------------------------------------------------


    void Start()
    {
        this.mainMgr = FindObjectOfType<MainMgr>();
        this.player = FindObjectOfType<Player>();
    }

    //--------------------------------------------------------------

    private void OnMouseDown()
    {
        click_cnt++;
        Debug.Log("click_cnt = " + click_cnt);
        if (click_cnt >= 100)
        {
            this.mainMgr.flag[52] = 1;
        }
    }
}
