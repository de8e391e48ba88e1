using UnityEngine;



public class Enemy : MonoBehaviour
{
    public string enemy_code;
    public string enemyName;
    public string enemyMessage;
    public long level;
    public long hp_max;
    public long hp;
    public long str;
    public long def;
    public long speed;
    public long luck;
    public long exp;
    public int item_id;
    public int item_drop_rate;

    //--------------------------------------------------------------

    public void StartDisp()
    {
    }
}
