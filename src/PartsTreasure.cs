/*
 * Treasure item that drops into place and can be collected once it lands. StartDisp puts it 5.2
 * units above a rest height of -0.88. FixedUpdate moves it down 0.3 per step until it reaches that
 * height, then stops it there and allows clicks. A click while the player is alive and MainMgr is
 * active adds one of item_id, announces and saves it, ends the battle, and destroys the treasure.
 */
using UnityEngine;
using System;



public class PartsTreasure : Chara
{
    /// <summary>
    /// 0 means idle, 10 means falling and 20 means landed; only 10 moves the object.
    /// </summary>
    protected int status;
    [NonSerialized]
    public int item_id;

    //--------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        this.status = 0;
        this.isClick = false;
    }

    //--------------------------------------------------------------

    public void StartDisp()
    {
        this.status = 10;
        this.position_org.y = -0.88f;

        var r = this.transform.position;
        r.y = this.position_org.y + 5.2f;
        this.transform.position = r;

    }

    //--------------------------------------------------------------

    protected virtual void FixedUpdate()
    {
        if (this.status == 10)
        {
            var r = this.transform.position;
            r.y -= 0.3f;
            // Starting 5.2 units above rest at 0.3 per step takes 18 fixed steps, and the last
            // step is clamped to the rest height.
            if (r.y <= this.position_org.y)
            {
                r.y = this.position_org.y;
                this.status = 20;
                this.isClick = true;
            }
            this.transform.position = r;

        }

        this.timer++;


    }

    //--------------------------------------------------------------

    void OnMouseDown()
    {
        if (this.isClick && !this.player.isDead && this.mainMgr.isActive)
        {
            this.mainMgr.num_item[this.item_id]++;
            this.mainMgr.HeadRightItem(this.item_id);
            this.mainMgr.SavePlayerPrefs();

            this.mainMgr.isBattle = false;
            Destroy(this.gameObject);
        }
    }


}
