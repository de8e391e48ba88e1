/*
 * Holds the player's stats and derives the effective ones from the base values, the item counts in
 * MainMgr.num_item and a crystal bonus. RefreshTextParams then caps them and pushes them to the
 * MainMgr header. EnemyBuster spends experience and raises levels, and ExecReborn turns levels
 * into crystals and resets the bases. ExecDead starts a death sequence that FixedUpdate plays out,
 * and FixedUpdate also shakes the sprite while the counters set by SetDamage and SetCritical run
 * down. Start must run first, because every stat method reads mainMgr.
 */
using UnityEngine;
using System;



public class Player : MonoBehaviour
{
    public long level = 1;
    /// <summary>
    /// Experience still needed for the next level; EnemyBuster counts it down, and a level-up
    /// happens once it reaches zero or below.
    /// </summary>
    public long exp = 10;
    public long hp = 10;
    /// <summary>
    /// Each *_base field is the value grown by levels; the matching field without _base is
    /// recomputed from it by RefreshParams.
    /// </summary>
    public long str_base = 5;
    public long str = 5;
    public long def_base = 5;
    public long def = 5;
    public long speed_base = 5;
    public long speed = 5;
    public long luck_base = 5;
    public long luck = 5;
    public long hp_max_base = 10;
    public long hp_max = 10;
    /// <summary>
    /// Each crystal adds 10% to every derived stat in RefreshParams; the count is capped at
    /// MainMgr.max_int.
    /// </summary>
    public long crystal = 0;
    /// <summary>
    /// In EnemyBuster, skill[0] is a percent cut to the experience cost of each level and skill[1]
    /// adds to the stat gain per level.
    /// </summary>
    public int[] skill = new int[5];
    public long reborn_num = 0;

    [NonSerialized]
    public int born = 0;
    /// <summary>
    /// Fixed-update ticks left of the normal and critical shake; see FixedUpdate.
    /// </summary>
    private int isDamage = 0;
    private int isCritical = 0;
    /// <summary>
    /// Rest position captured at Start; each shake and the death sequence snap back to it.
    /// </summary>
    private Vector3 position_org;
    /// <summary>
    /// Counts fixed updates; ExecDead resets it to 0 so that the death sequence below is timed from
    /// the moment of death.
    /// </summary>
    private int timer = 0;
    /// <summary>
    /// Reset to 0 by each level-up effect and advanced every fixed update, so at most one level-up
    /// sound and effect plays per fixed step.
    /// </summary>
    private int levelupTimer = 0;

    public bool isDead = false;
    private Renderer _renderer;
    private MainMgr mainMgr;

    // レベル上限
    private int level_max = 999999;


    // 乱数
    private System.Random rnd = new System.Random();
    public string params_export = "";
    public string params_import = "";

    //--------------------------------------------------------------

    void Start()
    {
        this.mainMgr = FindObjectOfType<MainMgr>();
        this._renderer = GetComponent<Renderer>();

        this.position_org = this.transform.position;
        this.timer = 0;
        this.levelupTimer = 0;

        this.RefreshTextParams();
    }


    //--------------------------------------------------------------

    void Update()
    {
    }



    //--------------------------------------------------------------

    void FixedUpdate()
    {
        if (this.isDead)
        {
            // 復帰
            int stop_max = 26;

            // Tick 0 snaps back from any shake before the blinking starts.
            if (this.timer == 0)
            {
                this.transform.position = this.position_org;
            }

            // Toggles visibility on ticks 0, 3, …, 24, nine toggles in all, to blink the sprite
            // before tick 26 hides it.
            if (this.timer < stop_max && this.timer % 3 == 0)
            {
                this._renderer.enabled = !this._renderer.enabled;
            }

            if (this.timer == stop_max)
            {
                this.rendererEnable(false);

                // Steps to move back are 100 minus the count of item 60, at least 1: 30 of that
                // item gives 70 steps and 120 gives 1. Tick 116 recomputes the same value, so both
                // formulas must stay equal.
                long back_step = 100 - this.mainMgr.num_item[60];
                if (back_step <= 1)
                {
                    back_step = 1;
                }

                if (Application.systemLanguage == SystemLanguage.Japanese)
                {
                    this.mainMgr.ShowHeadRightBase(string.Empty, "志半ばで倒れてしまいました・・・・・" + back_step.ToString() + "歩戻ります。");
                }
                else
                {
                    this.mainMgr.ShowHeadRightBase(string.Empty, "Player is dead. I will return " + back_step.ToString() + " steps.");
                }
            }

            // Ninety ticks after the message, this forces the fade and moves the player back.
            if (this.timer == 116)
            {
                long back_step = 100 - this.mainMgr.num_item[60];
                if (back_step <= 1)
                {
                    back_step = 1;
                }

                this.mainMgr.isForcedMoveFade = true;
                this.mainMgr.MoveSlow("back", (int)back_step);
            }
        }
        else
        {
            // ダメージ中
            if (this.isDamage > 0 || this.isCritical > 0)
            {
                // m is the shake offset; the critical branch runs second, so its 0.15 overrides
                // 0.08 when both counters are live.
                float m = 0.0f;

                if (this.isDamage > 0)
                {
                    this.isDamage--;
                    // A counter set to v yields v-1 shaken ticks, and the tick that reaches 0
                    // snaps back; SetDamage(3) shakes twice. If the other counter is still live,
                    // its shake below replaces the snap on that tick.
                    if (this.isDamage <= 0)
                    {
                        this.transform.position = this.position_org;
                    }
                    else
                    {
                        m = 0.08f;
                    }
                }

                if (this.isCritical > 0)
                {
                    this.isCritical--;
                    if (this.isCritical <= 0)
                    {
                        this.transform.position = this.position_org;
                    }
                    else
                    {
                        m = 0.15f;
                    }
                }

                if (m > 0)
                {
                    Vector3 r = new Vector3();

                    r.x = this.position_org.x;
                    r.y = this.position_org.y;
                    r.z = 0.0f;

                    // Next(0, 4) returns 0 to 3, so each shaken tick moves the sprite off the rest
                    // position in exactly one direction, with z set to 0.
                    int n = this.rnd.Next(0, 4);
                    if (n == 0) // down
                    {
                        r.y = this.position_org.y - m;
                    }
                    if (n == 1) // left
                    {
                        r.x = this.position_org.x - m;
                    }
                    if (n == 2) // right
                    {
                        r.x = this.position_org.x + m;
                    }
                    if (n == 3) // up
                    {
                        r.y = this.position_org.y + m;
                    }
                    this.transform.position = r;
                }
            }
        }

        // Runs on ticks 0, 60, 120 and so on, in both the dead and the living branch.
        if (this.timer % 60 == 0)
        {
            this.paramsCheck();
        }

        this.timer++;
        this.levelupTimer++;
    }

    //--------------------------------------------------------------
    private void paramsCheck()
    {

    }

    //--------------------------------------------------------------

    public void rendererEnable(bool r = true)
    {
        this._renderer.enabled = r;
    }

    //--------------------------------------------------------------

    public void SetDamage(int v)
    {
        // v is the number of fixed ticks the normal shake lasts; a new call replaces the remaining
        // count instead of adding to it.
        this.isDamage = v;
    }

    //--------------------------------------------------------------

    public void SetCritical(int v)
    {
        // Same as SetDamage for the stronger critical shake, which wins over the normal one while
        // both run.
        this.isCritical = v;
    }

    //--------------------------------------------------------------

    public void AddHp(long v)
    {
        // Only the upper bound hp_max is applied here. RefreshTextParams then caps hp at
        // MainMgr.max and updates the header.
        this.hp += v;
        if (hp > this.hp_max)
        {
            hp = this.hp_max;
        }
        this.RefreshTextParams();
    }

    //--------------------------------------------------------------

    public long CalcGetCrystal()
    {
        // Crystals for a rebirth: with n = level / 100 (integer division), n/2 + n/2*n equals
        // n(n+1)/2. Level 99 gives 0, level 100 gives 1, and level 350 gives n = 3, so 1.5 + 4.5 =
        // 6.
        long reborn_crystal = 0;
        if (this.level >= 100)
        {
            long n = this.level / 100;
            reborn_crystal = (long)(n / 2.0 + (n / 2.0 * n));
        }

        return reborn_crystal;
    }

    //--------------------------------------------------------------

    public void RefreshParams()
    {
        // Effective stat = base plus item tiers, each tier ten times the last. Stat k reads
        // num_item[k], [k+9], … [k+54], multiplied by 1 up to 1,000,000 (hp 0, str 1, def 2, speed
        // 3, luck 4).
        this.hp_max = this.hp_max_base;
        this.hp_max += this.mainMgr.num_item[0];
        this.hp_max += this.mainMgr.num_item[9] * 10;
        this.hp_max += this.mainMgr.num_item[18] * 100;
        this.hp_max += this.mainMgr.num_item[27] * 1000;
        this.hp_max += this.mainMgr.num_item[36] * 10000;
        this.hp_max += this.mainMgr.num_item[45] * 100000;
        this.hp_max += this.mainMgr.num_item[54] * 1000000;
        if (this.crystal > 0)
        {
            // Then adds 10% of that sum per crystal: str 100 with 3 crystals becomes 100 + 30 =
            // 130. The double is cast back to long, dropping any fraction.
            this.hp_max += (long)(0.1 * this.crystal * this.hp_max);
        }

        // Recomputing can lower hp_max, so current hp is pulled down to it.
        if (this.hp > this.hp_max)
        {
            this.hp = this.hp_max;
        }


        this.str = this.str_base;
        this.str += this.mainMgr.num_item[1];
        this.str += this.mainMgr.num_item[10] * 10;
        this.str += this.mainMgr.num_item[19] * 100;
        this.str += this.mainMgr.num_item[28] * 1000;
        this.str += this.mainMgr.num_item[37] * 10000;
        this.str += this.mainMgr.num_item[46] * 100000;
        this.str += this.mainMgr.num_item[55] * 1000000;
        if (this.crystal > 0)
        {
            this.str += (long)(0.1 * this.crystal * this.str);
        }

        this.def = this.def_base;
        this.def += this.mainMgr.num_item[2];
        this.def += this.mainMgr.num_item[11] * 10;
        this.def += this.mainMgr.num_item[20] * 100;
        this.def += this.mainMgr.num_item[29] * 1000;
        this.def += this.mainMgr.num_item[38] * 10000;
        this.def += this.mainMgr.num_item[47] * 100000;
        this.def += this.mainMgr.num_item[56] * 1000000;
        if (this.crystal > 0)
        {
            this.def += (long)(0.1 * this.crystal * this.def);
        }

        this.speed = this.speed_base;
        this.speed += this.mainMgr.num_item[3];
        this.speed += this.mainMgr.num_item[12] * 10;
        this.speed += this.mainMgr.num_item[21] * 100;
        this.speed += this.mainMgr.num_item[30] * 1000;
        this.speed += this.mainMgr.num_item[39] * 10000;
        this.speed += this.mainMgr.num_item[48] * 100000;
        this.speed += this.mainMgr.num_item[57] * 1000000;
        if (this.crystal > 0)
        {
            this.speed += (long)(0.1 * this.crystal * this.speed);
        }

        this.luck = this.luck_base;
        this.luck += this.mainMgr.num_item[4];
        this.luck += this.mainMgr.num_item[13] * 10;
        this.luck += this.mainMgr.num_item[22] * 100;
        this.luck += this.mainMgr.num_item[31] * 1000;
        this.luck += this.mainMgr.num_item[40] * 10000;
        this.luck += this.mainMgr.num_item[49] * 100000;
        this.luck += this.mainMgr.num_item[58] * 1000000;
        if (this.crystal > 0)
        {
            this.luck += (long)(0.1 * this.crystal * this.luck);
        }
    }

    //--------------------------------------------------------------

    public void RefreshTextParams()
    {
        // Derive first, then cap: the caps below apply to the freshly computed values before they
        // reach the header.
        this.RefreshParams();

        if (this.level > this.level_max)
        {
            this.level = this.level_max;
        }

        // MainMgr.max caps the long stats and max_int caps crystal; level uses its own level_max.
        if (this.exp > this.mainMgr.max)
        {
            this.exp = this.mainMgr.max;
        }

        if (this.hp > this.mainMgr.max)
        {
            this.hp = this.mainMgr.max;
        }

        if (this.hp_max > this.mainMgr.max)
        {
            this.hp_max = this.mainMgr.max;
        }

        if (this.str > this.mainMgr.max)
        {
            this.str = this.mainMgr.max;
        }

        if (this.def > this.mainMgr.max)
        {
            this.def = this.mainMgr.max;
        }

        if (this.speed > this.mainMgr.max)
        {
            this.speed = this.mainMgr.max;
        }

        if (this.luck > this.mainMgr.max)
        {
            this.luck = this.mainMgr.max;
        }

        if (this.crystal > this.mainMgr.max_int)
        {
            this.crystal = this.mainMgr.max_int;
        }


        this.mainMgr.RefreshHeadLeft(
            this.level,
            this.exp,
            this.hp,
            this.str,
            this.def,
            this.speed,
            this.luck,
            this.crystal,
            this.hp_max
        );
    }

    //--------------------------------------------------------------

    public void ExecReborn()
    {
        // The crystal reward uses the level before the reset below.
        long reborn_crystal = this.CalcGetCrystal();
        this.crystal += reborn_crystal;
        if (this.crystal > this.mainMgr.max_int)
        {
            this.crystal = this.mainMgr.max_int;
        }

        // Resets to the same starting values as the field initialisers; RefreshParams then applies
        // the larger crystal bonus and hp is refilled. The header is not refreshed here.
        this.level = 1;
        this.exp = 10;
        this.str_base = 5;
        this.def_base = 5;
        this.speed_base = 5;
        this.luck_base = 5;
        this.hp_max_base = 10;
        this.RefreshParams();
        this.hp = this.hp_max;
        this.reborn_num++;
        if (this.reborn_num > this.mainMgr.max)
        {
            this.reborn_num = this.mainMgr.max;
        }
    }

    //--------------------------------------------------------------

    public void ExecDead()
    {
        Sound.PlaySe("se_damage_dead", 7);
        this.hp = 0;

        // timer 0 starts FixedUpdate's death sequence from its first tick, and any pending shake
        // is dropped.
        this.timer = 0;
        this.isDead = true;
        this.isDamage = 0;
        this.isCritical = 0;
    }

    //--------------------------------------------------------------

    public void EnemyBuster(long enemy_exp)
    {
        bool is_levelup = false;
        long up_exp = 0;

        // At the level cap, experience is pinned at MainMgr.max and the gain is discarded, so the
        // level-up branch is skipped while MainMgr.max is positive.
        if (this.level >= this.level_max)
        {
            this.exp = this.mainMgr.max;
            enemy_exp = 0;
        }
        else
        {
            this.exp -= enemy_exp;
        }

        if (this.exp <= 0)
        {
            is_levelup = true;
            if (this.level >= this.level_max)
            {
                this.level = this.level_max;
            }
            else
            {
                // One pass per level while experience is still at or below zero, so a large gain
                // gives several levels. The cost is level*10 minus skill[0] percent, at least 1.
                // Example: level 5, exp 10, gain 70, skill[0] 20: exp is -60; pass 1 costs
                // 50-10=40 and reaches level 6 with exp -20; pass 2 costs 60-12=48 and reaches
                // level 7 with exp 28, then the loop stops.
                while (this.exp <= 0 && this.level < this.level_max)
                {
                    // 次のレベルまでの経験値
                    up_exp = this.level * 10;
                    if (this.skill[0] > 0)
                    {
                        up_exp -= (long)(up_exp / 100.0 * this.skill[0]);
                    }
                    if (up_exp <= 1)
                    {
                        up_exp = 1;
                    }
                    // ---------------

                    long up_param = 1 + this.skill[1];

                    // Each level adds up_param to every base stat and ten times that to
                    // hp_max_base and current hp.
                    this.level++;
                    this.hp_max_base += up_param * 10;
                    this.hp += up_param * 10;
                    this.str_base += up_param;
                    this.def_base += up_param;
                    this.speed_base += up_param;
                    this.luck_base += up_param;
                    this.exp += up_exp;
                }
            }

            // A level or base value that wrapped negative or went above the limit is set to the
            // limit.
            if (this.level > this.level_max || this.level < 0)
            {
                this.level = this.level_max;
                this.hp_max_base = this.mainMgr.max;
                this.hp = this.mainMgr.max;
                this.str_base = this.mainMgr.max;
                this.def_base = this.mainMgr.max;
                this.speed_base = this.mainMgr.max;
                this.luck_base = this.mainMgr.max;
            }

            if (this.hp_max_base > this.mainMgr.max || this.hp_max_base < 0)
            {
                this.hp_max_base = this.mainMgr.max;
            }
            if (this.hp > this.mainMgr.max || this.hp < 0)
            {
                this.hp = this.mainMgr.max;
            }
            if (this.str_base > this.mainMgr.max || this.str_base < 0)
            {
                this.str_base = this.mainMgr.max;
            }
            if (this.def_base > this.mainMgr.max || this.def_base < 0)
            {
                this.def_base = this.mainMgr.max;
            }
            if (this.speed_base > this.mainMgr.max || this.speed_base < 0)
            {
                this.speed_base = this.mainMgr.max;
            }
            if (this.luck_base > this.mainMgr.max || this.luck_base < 0)
            {
                this.luck_base = this.mainMgr.max;
            }


            // levelupTimer stays 0 from one effect until the next fixed update, so several
            // level-ups in one step play the sound and effect once.
            if (this.levelupTimer > 0)
            {
                this.levelupTimer = 0;
                GameObject pref;

                Sound.PlaySe("se_levelup", 9);

                pref = (GameObject)Resources.Load("Prefabs/Common/Levelup");
                // Unity's implicit bool is false when the prefab is not found, so nothing is
                // spawned in that case.
                if (pref)
                {
                    Instantiate(pref);
                }

            }
        }

        this.RefreshTextParams();
    }

    //--------------------------------------------------------------

    void OnMouseDown()
    {
        // Each click in that mode adds 1,000,000 crystals, capped at max_int; the header is
        // refreshed on every click either way.
        if (this.mainMgr.flag[52] == 1) // debug mode
        {
            this.crystal += 1000000;
            if (this.crystal > this.mainMgr.max_int)
            {
                this.crystal = this.mainMgr.max_int;
            }
        }


        this.RefreshTextParams();

    }

}
