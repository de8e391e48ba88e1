/*
 * Shows an item slot only while MainMgr holds at least one of item_id; a click then passes the id
 * and this object's position to MainMgr.MItemSelect.
 */
using UnityEngine;



public class MItemItem : Chara
{
    public int item_id = 1;

    //--------------------------------------------------------------


    protected override void Start()
    {
        base.Start();

        // Visibility is decided once here, so later changes to the count do not show or hide the
        // slot.
        if (this.mainMgr.num_item[this.item_id] > 0)
        {
            this._renderer.enabled = true;
        }
        else
        {
            this._renderer.enabled = false;
        }
    }

    //--------------------------------------------------------------

    private void OnMouseDown()
    {
        if (this.mainMgr.num_item[this.item_id] > 0)
        {
            this.mainMgr.MItemSelect(this.item_id, this.transform.position);
        }
        else
        {
        }
    }
}
