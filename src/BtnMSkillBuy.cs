/*
 * Sells one level of a player skill for crystals, through a clickable button. Start finds the
 * MainMgr and Player and sets a level cap from skill_id. It then calls ParamsUpdate, which works
 * out the next level's cost, passes the level and cost text to the MainMgr setter for this skill,
 * and hides the button when the skill is capped or unaffordable. OnMouseDown checks the cap and
 * funds again, raises the level, takes the cost, and calls ParamsUpdate so the cost matches the
 * new level.
 */
using UnityEngine;



public class BtnMSkillBuy : MonoBehaviour
{
    public int skill_id;
    private string str_level;
    private string str_crystal;
    private int max_level;
    /// <summary>
    /// Cost of the next level, cached by ParamsUpdate; OnMouseDown deducts this value, so it must
    /// be recomputed after every level change.
    /// </summary>
    private long crystal;
    private MainMgr mainMgr;
    private Player player;
    private Renderer _renderer;


    //--------------------------------------------------------------


    void Start()
    {
        this.mainMgr = FindObjectOfType<MainMgr>();
        this.player = FindObjectOfType<Player>();
        this._renderer = GetComponent<Renderer>();

        // A skill_id outside 0 to 4 leaves max_level at 0, so the button is treated as already at
        // its cap.
        switch (this.skill_id)
        {
            case 0:
                this.max_level = 50;
                break;
            case 1:
                this.max_level = 1000;
                break;
            case 2:
                this.max_level = 90;
                break;
            case 3:
                this.max_level = 25;
                break;
            case 4:
                this.max_level = 15;
                break;
            default:
                break;
        }

        this.ParamsUpdate();
    }

    //--------------------------------------------------------------


    void Update()
    {

    }

    //--------------------------------------------------------------

    private void ParamsUpdate()
    {
        str_level = this.player.skill[this.skill_id].ToString();

        switch (this.skill_id)
        {
            case 0:
                crystal = (this.player.skill[this.skill_id] + 1);
                break;
            case 1:
                crystal = (this.player.skill[this.skill_id] + 1);
                break;
            case 2:
                int skill = this.player.skill[this.skill_id] + 1;
                if (skill == 1)
                {
                    crystal = 1;
                }
                else
                {
                    // Works out to skill*(skill+1)/2; for example, current level 2 gives skill 3,
                    // and 1.5 + 1.5*3 = 6 crystals.
                    crystal = (long)(skill / 2.0 + (skill / 2.0 * skill));
                }
                break;
            case 3:
                int t1, t2;
                t1 = 0;
                t2 = 1;
                // Steps through a Fibonacci-like sequence, one step per level including level 0,
                // so levels 0, 1, 2, 3 cost 1, 2, 3, 5; for example, level 1 leaves t1=1, t2=1,
                // giving 2.
                for (int i = 0; i <= this.player.skill[this.skill_id]; i++)
                {
                    int t = t2;
                    t2 = t1;
                    t1 = t2 + t;
                }
                this.crystal = t1 + t2;
                break;
            case 4:
                crystal = 1;
                break;
            default:
                break;
        }

        // At or past the cap the cost text becomes a dash instead of a number.
        if (this.max_level <= this.player.skill[this.skill_id])
        {
            str_crystal = "-";
        }
        else
        {
            str_crystal = this.crystal.ToString();
        }

        switch (this.skill_id)
        {
            case 0:
                this.mainMgr.SetMSkillValue0(this.str_level, this.str_crystal);
                break;
            case 1:
                this.mainMgr.SetMSkillValue1(this.str_level, this.str_crystal);
                break;
            case 2:
                this.mainMgr.SetMSkillValue2(this.str_level, this.str_crystal);
                break;
            case 3:
                this.mainMgr.SetMSkillValue3(this.str_level, this.str_crystal);
                break;
            case 4:
                this.mainMgr.SetMSkillValue4(this.str_level, this.str_crystal);
                break;
            default:
                break;
        }


        // Hiding the renderer leaves the collider active, so clicks still arrive and OnMouseDown
        // repeats these checks.
        if (this.max_level <= this.player.skill[this.skill_id] || this.player.crystal < crystal)
        {
            this._renderer.enabled = false;
        }
        else
        {
            this._renderer.enabled = true;
        }

        player.RefreshTextParams();
    }

    //--------------------------------------------------------------

    void OnMouseDown()
    {
        // Needed because a hidden button can still be clicked.
        if (this.max_level <= this.player.skill[this.skill_id])
        {
            return;
        }

        if (player.crystal < this.crystal)
        {
            return;
        }

        // The level is raised before ParamsUpdate runs, so the cost shown and cached next is for
        // the following level.
        this.player.skill[this.skill_id]++;
        this.player.crystal -= this.crystal;

        this.ParamsUpdate();
        Sound.PlaySe("se_buy", 3);
    }

}
