/*
 * Runs one enemy fight. StartDisp drops the enemy onto its resting height. Then, while the manager
 * is active and the player lives, the enemy attacks on a timer set by the two speeds, and each tap
 * on it is the player's blow. At zero HP it grants experience, may drop its item, and destroys
 * itself. Both sides use one damage rule: strength minus defence, at least 1, doubled on a
 * critical.
 */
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

    /// <summary>
    /// 0 until StartDisp, 10 while falling, 20 while fighting; attacks and taps only act in 20.
    /// </summary>
    protected int status;
    protected Vector3 position_org;
    private int attackTimer;
    private MainMgr mainMgr;
    private Player player;

    //--------------------------------------------------------------

    void Awake()
    {
        this.mainMgr = FindObjectOfType<MainMgr>();
        this.player = FindObjectOfType<Player>();

        this.status = 0;
        this.attackTimer = 0;
    }

    //--------------------------------------------------------------

    public void StartDisp()
    {
        this.status = 10;
        // Only y of position_org is used; starting 5.2 above it and falling 0.3 per step, the
        // enemy lands after 18 steps.
        this.position_org.y = -0.88f;

        var r = this.transform.position;
        r.y = this.position_org.y + 5.2f;
        this.transform.position = r;

        this.mainMgr.isBattle = true;
        this.ShowParams();
    }

    //--------------------------------------------------------------

    private void ShowParams()
    {
        this.mainMgr.ShowHeadRightBase(this.enemyName + "  Lv " + this.level, "HP " + this.hp + "/" + this.hp_max + "\n" + this.enemyMessage);
    }

    //--------------------------------------------------------------

    void FixedUpdate()
    {
        if (this.status == 10)
        {
            var r = this.transform.position;
            r.y -= 0.3f;
            if (r.y <= this.position_org.y)
            {
                r.y = this.position_org.y;
                this.status = 20;
            }
            this.transform.position = r;
        }
        else if (this.status == 20 && this.mainMgr.isActive && !this.player.isDead)
        {
            // 素早さの比で攻撃の間隔
            long interval = 50 * this.player.speed / this.speed;
            if (interval < 10)
            {
                interval = 10;
            }
            if (interval > 250)
            {
                interval = 250;
            }

            this.attackTimer++;
            if (this.attackTimer >= interval)
            {
                this.attackTimer = 0;
                this.Attack();
            }
        }
    }

    //--------------------------------------------------------------

    // 敵の攻撃
    private void Attack()
    {
        long damage = this.str - this.player.def;
        if (damage < 1)
        {
            damage = 1;
        }

        // The chance is the attacker's share of both lucks divided by 5, so at most 20%; equal
        // luck gives 10%.
        if (Random.value < (double)this.luck / (this.luck + this.player.luck) / 5)
        {
            damage *= 2;
            this.player.SetCritical(10);
        }
        else
        {
            this.player.SetDamage(10);
        }

        // HP may go below 0 here; the status text refreshes whether or not the player died.
        this.player.hp -= damage;
        if (this.player.hp <= 0)
        {
            this.player.ExecDead();
        }
        this.player.RefreshTextParams();
    }

    //--------------------------------------------------------------

    // プレイヤーの攻撃
    void OnMouseDown()
    {
        if (this.status != 20 || !this.mainMgr.isActive || this.player.isDead)
        {
            return;
        }

        GameObject pref = (GameObject)Resources.Load("Prefabs/Common/Slash");
        if (pref)
        {
            GameObject obj = Instantiate(pref);
            obj.transform.position = this.transform.position;
        }

        long damage = this.player.str - this.def;
        if (damage < 1)
        {
            damage = 1;
        }

        if (Random.value < (double)this.player.luck / (this.player.luck + this.luck) / 5)
        {
            damage *= 2;
            this.mainMgr.FlashWhite(1);
        }

        this.hp -= damage;
        if (this.hp > 0)
        {
            this.ShowParams();
            return;
        }

        // 倒した
        this.hp = 0;
        // hp was set to 0 first, so an overkill shows HP 0.
        this.ShowParams();
        this.player.EnemyBuster(this.exp);

        // item_drop_rate is out of 10000: 2500 drops about one kill in four, and 0 never drops.
        if (Random.value * 10000 < this.item_drop_rate)
        {
            // Auto treasure counts and saves the item and ends the battle now; otherwise a box is
            // placed beside the enemy and the battle stays on until it is taken.
            if (this.mainMgr.isAutoEnemyTreasure)
            {
                this.mainMgr.num_item[this.item_id]++;
                this.mainMgr.HeadRightItem(this.item_id);
                this.mainMgr.SavePlayerPrefs();
                this.mainMgr.isBattle = false;
            }
            else
            {
                // 宝箱を落とす
                GameObject clone = Instantiate((GameObject)Resources.Load("Prefabs/Parts/Treasure"));
                clone.tag = "Stage";
                clone.transform.parent = this.transform.parent;
                PartsTreasure treasure = clone.GetComponent<PartsTreasure>();
                treasure.item_id = this.item_id;
                treasure.StartDisp();
            }
        }
        else
        {
            this.mainMgr.isBattle = false;
        }

        Destroy(this.gameObject);
    }
}
