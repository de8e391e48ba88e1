/*
 * Chara that plays a cat sound when clicked and puts "Parts/" in front of its code.
 */
using UnityEngine;



public class Parts : Chara
{

    protected override void ClickOther()
    {
        Sound.PlaySe("se_cat", 12);
    }

    public override void SetCode(string pcode)
    {
        this.code = "Parts/" + pcode;
    }
}
