/*
 * Removes this map piece at Start unless MainMgr.flag at index flag_id equals 1.
 */
using UnityEngine;



public class MapParts : MonoBehaviour
{
    private MainMgr mainMgr;
    private Player player;
    public int flag_id;


    //--------------------------------------------------------------


    void Start()
    {
        this.mainMgr = FindObjectOfType<MainMgr>();
        this.player = FindObjectOfType<Player>();

        // フラグチェック
        if (this.mainMgr.flag[flag_id] == 1)
        {
        }
        else
        {
            Destroy(gameObject);
        }
    }

}
