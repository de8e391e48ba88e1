/*
 * Holds the main scene's game state and runs stage moves, menus, saving and the screen text that
 * the console host prints. Awake finds the player, stage, fade objects and menu tabs, and loads
 * the saved flags, items, floor, settings and player values from PlayerPrefs; Start then builds
 * the stage from them. A move either scales the stage out and in over 20 FixedUpdate frames or
 * fades to black, where move_floor is set first and EndBlackFadeIn makes the change. Both paths
 * end in SetNextStage, which saves. isActive is cleared while a slow fade, flash, rebirth or the
 * ending runs, and EndBlackFadeOut and EndWhiteFlash set it again.
 */
using UnityEngine;
using System;



public class MainMgr : MonoBehaviour
{
    /// <summary>
    /// Start sets this, and FixedUpdate checks it before starting the true ending.
    /// </summary>
    public bool isActive = false;
    public bool isBattle = false;
    public bool isEnemyNone = false;
    /// <summary>
    /// Game flags by id. Flag 70 at 1 starts the true ending and is moved to 2 so that it fires
    /// once; the map panel uses ids 53 to 69.
    /// </summary>
    public int[] flag = new int[100];
    public int[] num_item = new int[100];
    public string floor_code = "A";
    public int distance = 1;
    public string base_title = "";
    public string base_message = "";
    public string bgmKind = "";
    /// <summary>
    /// Move copies this into move_floor, so it must hold a target such as "B-1" before Move is
    /// called.
    /// </summary>
    public string next_floor = "";
    public bool isSound = true;
    public bool isMoveFade = false;
    public bool isAutoEnemyTreasure = false;
    /// <summary>
    /// Forces the black fade for the next Move even when isMoveFade is off; ExecMOther2 sets it and
    /// EndBlackFadeOut clears it.
    /// </summary>
    public bool isForcedMoveFade = false;
    public long max = 999999999999;
    public long max_int = int.MaxValue;

    // 画面の表示
    public string head_left = "";
    public string head_right_title = "";
    public string head_right_message = "";
    public string[] mskill_text = new string[5];
    public string mitem_text = "";

    private Player player;
    private Stage stage;
    private Black black;
    private White white;
    private AllBlack allBlack;
    private AllWhite allWhite;
    private MenuBtnMain menuBtnMain;
    private MenuBtnItem menuBtnItem;
    private MenuBtnSkill menuBtnSkill;
    private MenuBtnOther menuBtnOther;
    private MenuBtnSetting menuBtnSetting;
    private GameObject headRightImage;
    private GameObject menuPanel;
    private string move_code = "";
    private string move_floor = "";
    private int moveTimer = 0;
    /// <summary>
    /// Set by Move and cleared only in SetNextStage, so further moves are refused until the stage
    /// has changed.
    /// </summary>
    private bool isMoving = false;

    //--------------------------------------------------------------

    void Awake()
    {
        // These finds work because Awake comes only after the whole scene is built; a missing
        // object leaves its field null.
        this.player = FindObjectOfType<Player>();
        this.stage = FindObjectOfType<Stage>();
        this.black = FindObjectOfType<Black>();
        this.white = FindObjectOfType<White>();
        this.allBlack = FindObjectOfType<AllBlack>();
        this.allWhite = FindObjectOfType<AllWhite>();
        this.menuBtnMain = FindObjectOfType<MenuBtnMain>();
        this.menuBtnItem = FindObjectOfType<MenuBtnItem>();
        this.menuBtnSkill = FindObjectOfType<MenuBtnSkill>();
        this.menuBtnOther = FindObjectOfType<MenuBtnOther>();
        this.menuBtnSetting = FindObjectOfType<MenuBtnSetting>();

        // Loading must come first: changeVolume saves, and saving before loading would overwrite
        // the stored state with the field defaults.
        this.LoadPlayerPrefs();
        this.changeVolume();
        Sound.LoadBgm("bgm_main", "bgm_main");
    }

    //--------------------------------------------------------------

    void Start()
    {
        // Start runs after every Awake, so the stage uses the floor and distance just loaded.
        this.stage.SetStage(this.floor_code, this.distance);
        this.ShowMMain();
        this.isActive = true;
    }

    //--------------------------------------------------------------

    void FixedUpdate()
    {
        // 拡大縮小での移動
        if (this.moveTimer > 0)
        {
            // Move sets the timer to 20, so the tenth FixedUpdate brings it to 10 and swaps the
            // stage midway, between the scale start and the scale end; the last ten frames only
            // count down.
            this.moveTimer--;
            if (this.moveTimer == 10)
            {
                this.SetNextStage();
                // Only "back" uses the back scale; front, left, right and any other code use the
                // front one.
                if (this.move_code == "back")
                {
                    this.stage.ScaleBackEnd(10);
                }
                else
                {
                    this.stage.ScaleFrontEnd(10);
                }
            }
        }

        // トゥルーエンディングへ
        if (this.flag[70] == 1 && this.isActive)
        {
            // Moving the flag to 2 and saving stops the ending from starting again, whether on
            // later frames or after a reload.
            this.flag[70] = 2;
            this.SavePlayerPrefs();
            this.isActive = false;
            this.allWhite.FadeIn();
        }
    }

    //--------------------------------------------------------------

    private void LoadPlayerPrefs()
    {
        // Each missing key keeps the field's current value, so a first run starts from the initial
        // values.
        this.LoadArray("flag", this.flag);
        this.LoadArray("num_item", this.num_item);
        this.floor_code = PlayerPrefs.GetString("floor_code", "A");
        this.distance = PlayerPrefs.GetInt("distance", 1);
        this.isSound = PlayerPrefs.GetInt("is_sound", 1) == 1;
        this.isMoveFade = PlayerPrefs.GetInt("is_move_fade", 0) == 1;
        this.isAutoEnemyTreasure = PlayerPrefs.GetInt("is_auto_enemy_treasure", 0) == 1;

        // プレイヤー
        this.player.level = this.LoadLong("level", this.player.level);
        // Longs are stored as text because PlayerPrefs offers only int, float and string; the
        // current value serves as the default text.
        this.player.exp = this.LoadLong("exp", this.player.exp);
        this.player.hp = this.LoadLong("hp", this.player.hp);
        this.player.str_base = this.LoadLong("str_base", this.player.str_base);
        this.player.def_base = this.LoadLong("def_base", this.player.def_base);
        this.player.speed_base = this.LoadLong("speed_base", this.player.speed_base);
        this.player.luck_base = this.LoadLong("luck_base", this.player.luck_base);
        this.player.hp_max_base = this.LoadLong("hp_max_base", this.player.hp_max_base);
        this.player.crystal = this.LoadLong("crystal", this.player.crystal);
        this.player.reborn_num = this.LoadLong("reborn_num", this.player.reborn_num);
        this.LoadArray("skill", this.player.skill);
    }

    private long LoadLong(string key, long v)
    {
        // For example, with no "exp" key and exp 10, the default text "10" is parsed back to 10; a
        // stored text that is not a number makes long.Parse throw.
        return long.Parse(PlayerPrefs.GetString(key, v.ToString()));
    }

    private void LoadArray(string key, int[] array)
    {
        string s = PlayerPrefs.GetString(key, "");
        if (s != "")
        {
            // For example, "5,0,1" fills entries 0 to 2 and leaves the rest; a saved list longer
            // than the array is cut to the array's length.
            int[] v = Array.ConvertAll(s.Split(','), int.Parse);
            Array.Copy(v, array, Math.Min(v.Length, array.Length));
        }
    }

    //--------------------------------------------------------------

    public void SavePlayerPrefs()
    {
        // Arrays are written comma-joined, the form that LoadArray splits.
        PlayerPrefs.SetString("flag", string.Join(",", this.flag));
        PlayerPrefs.SetString("num_item", string.Join(",", this.num_item));
        PlayerPrefs.SetString("floor_code", this.floor_code);
        PlayerPrefs.SetInt("distance", this.distance);
        PlayerPrefs.SetInt("is_sound", this.isSound ? 1 : 0);
        PlayerPrefs.SetInt("is_move_fade", this.isMoveFade ? 1 : 0);
        PlayerPrefs.SetInt("is_auto_enemy_treasure", this.isAutoEnemyTreasure ? 1 : 0);

        // プレイヤー
        PlayerPrefs.SetString("level", this.player.level.ToString());
        PlayerPrefs.SetString("exp", this.player.exp.ToString());
        PlayerPrefs.SetString("hp", this.player.hp.ToString());
        PlayerPrefs.SetString("str_base", this.player.str_base.ToString());
        PlayerPrefs.SetString("def_base", this.player.def_base.ToString());
        PlayerPrefs.SetString("speed_base", this.player.speed_base.ToString());
        PlayerPrefs.SetString("luck_base", this.player.luck_base.ToString());
        PlayerPrefs.SetString("hp_max_base", this.player.hp_max_base.ToString());
        PlayerPrefs.SetString("crystal", this.player.crystal.ToString());
        PlayerPrefs.SetString("reborn_num", this.player.reborn_num.ToString());
        PlayerPrefs.SetString("skill", string.Join(",", this.player.skill));
        PlayerPrefs.Save();
    }

    //--------------------------------------------------------------

    public void changeVolume()
    {
        // Volume is either 1 or 0, and the setting is saved at once.
        AudioListener.volume = this.isSound ? 1.0f : 0.0f;
        this.SavePlayerPrefs();
    }

    //--------------------------------------------------------------
    // 移動

    public void Move(string code)
    {
        // 前の移動がステージを変えるまでは受け付けない
        if (this.isMoving)
        {
            return;
        }
        this.isMoving = true;
        this.move_code = code;
        // The target is fixed here, so a later change to next_floor does not alter this move.
        this.move_floor = this.next_floor;

        if (this.isMoveFade || this.isForcedMoveFade)
        {
            // The fade path leaves moveTimer at 0, and EndBlackFadeIn changes the stage.
            this.black.FadeIn();
        }
        else
        {
            if (code == "back")
            {
                this.stage.ScaleBackStart(10);
            }
            else
            {
                this.stage.ScaleFrontStart(10);
            }
            this.moveTimer = 20;
        }
    }

    // 倒れたとき: 同じフロアを step 歩戻る
    public void MoveSlow(string code, int step)
    {
        // For example, distance 5 with step 3 gives floor-2; step 9 would give -4, which is raised
        // to 1.
        int d = this.distance - step;
        if (d < 1)
        {
            d = 1;
        }
        this.move_floor = this.floor_code + "-" + d;

        this.isActive = false;
        // isActive stays false until EndBlackFadeOut.
        this.black.FadeInSlow();
    }

    public void EndBlackFadeIn()
    {
        // The stage changes while the screen is black, and then the fade back starts.
        this.SetNextStage();
        this.black.FadeOut();
    }

    public void EndBlackFadeOut()
    {
        this.isActive = true;
        this.isForcedMoveFade = false;
    }

    // 移動先 move_floor ("B-1") のステージにする
    private void SetNextStage()
    {
        // For example, "B-12" gives floor B and distance 12; a string without '-' makes s[1]
        // throw.
        string[] s = this.move_floor.Split('-');
        this.floor_code = s[0];
        this.distance = int.Parse(s[1]);
        this.isBattle = false;
        this.isMoving = false;

        // 倒れていたら復活
        if (this.player.isDead)
        {
            this.player.isDead = false;
            // HP is topped up by a full hp_max before the new stage is built.
            this.player.AddHp(this.player.hp_max);
            this.player.rendererEnable(true);
        }

        this.stage.SetStage(this.floor_code, this.distance);
        // Every stage change is saved, so a reload resumes here.
        this.SavePlayerPrefs();
    }

    public void DispIcon(string icon)
    {
        // A name the loader does not know gives null, and nothing is shown.
        GameObject pref = (GameObject)Resources.Load("Prefabs/Common/" + icon);
        if (pref)
        {
            Instantiate(pref);
        }
    }

    //--------------------------------------------------------------
    // 画面左上: プレイヤーの能力

    public void RefreshHeadLeft(long level, long exp, long hp, long str, long def, long speed, long luck, long crystal, long hp_max)
    {
        // For example, "Lv 3  NEXT 40  HP 20/30  STR 5 ...", with each value placed as given.
        this.head_left = "Lv " + level + "  NEXT " + exp + "  HP " + hp + "/" + hp_max
            + "  STR " + str + "  DEF " + def + "  SPD " + speed + "  LUK " + luck + "  Crystal " + crystal;
    }

    //--------------------------------------------------------------
    // 画面右上: メッセージ

    public void ShowHeadRightBase(string title, string message)
    {
        this.head_right_title = title;
        this.head_right_message = message;

        // 前のキャラクターの絵を消す
        if (this.headRightImage)
        {
            // Only the last picture is tracked, and any new message removes it, so a text-only
            // message clears an earlier picture.
            Destroy(this.headRightImage);
        }
    }

    // キャラクターの絵つき
    public void ShowHeadRightCommon(string code, string name, string message, float z, bool flipX, bool flipY, bool isAnimator)
    {
        this.ShowHeadRightBase(name, message);

        // The code is a path under Prefabs, such as Chara/<name>; if no prefab is found, the
        // message shows as text only.
        GameObject pref = (GameObject)Resources.Load("Prefabs/" + code);
        if (pref)
        {
            this.headRightImage = Instantiate(pref);
            this.headRightImage.name = "HeadRight";
            Chara chara = this.headRightImage.GetComponent<Chara>();
            chara.SetImitation();
            chara.SetFlipX(flipX);
            chara.SetFlipY(flipY);
            // Only the z angle is replaced; x and y keep the prefab's rotation.
            Vector3 r = this.headRightImage.transform.localEulerAngles;
            r.z = z;
            this.headRightImage.transform.localEulerAngles = r;
            if (!isAnimator)
            {
                chara.DestroyAnimator();
            }
            chara.SortingLayerChange("HeadRight");
        }
    }

    public void HeadRightItem(int item_id)
    {
        DataTable dt = Tool.mainDB.ExecuteQuery("SELECT * FROM item WHERE item_id = " + item_id);
        // The language picks the Japanese or English column; if no row matches, the message stays
        // as it was.
        foreach (DataRow dr in dt.Rows)
        {
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                this.ShowHeadRightBase((string)dr["name"], (string)dr["name"] + "を手に入れた！");
            }
            else
            {
                this.ShowHeadRightBase((string)dr["name_en"], "You got " + (string)dr["name_en"] + "!");
            }
        }
    }

    //--------------------------------------------------------------
    // メニュー

    public void ShowMMain()
    {
        this.ShowMenu(0, null);
    }

    public void ShowMItem()
    {
        this.ShowMenu(1, "MItem");
    }

    public void ShowMSkill()
    {
        this.ShowMenu(2, "MSkill");
    }

    public void ShowMOther()
    {
        this.ShowMenu(3, "MOther");
    }

    public void ShowMSetting()
    {
        this.ShowMenu(4, "MSetting");
    }

    public void ShowMap()
    {
        this.ShowMenu(-1, "Map");
    }

    public void ShowMAdstreasure()
    {
        this.ShowMenu(-1, "MAdstreasure");
    }

    // タブの選択を変えて、パネルを作り直す (null は閉じるだけ)
    private void ShowMenu(int tab, string panel)
    {
        // Tabs 0 to 4 select exactly that tab, while -1, used by the map and treasure panels,
        // deselects all five.
        this.menuBtnMain.Selected(tab == 0);
        this.menuBtnItem.Selected(tab == 1);
        this.menuBtnSkill.Selected(tab == 2);
        this.menuBtnOther.Selected(tab == 3);
        this.menuBtnSetting.Selected(tab == 4);

        if (this.menuPanel)
        {
            Destroy(this.menuPanel);
        }
        if (panel != null)
        {
            // The new panel's Awake runs during Instantiate, so the panel can read this object's
            // state at once.
            this.menuPanel = Instantiate((GameObject)Resources.Load("Prefabs/Menu/" + panel));
        }
    }

    public void SetMSkillValue0(string level, string crystal)
    {
        // Slot 0 is shown as Skill1; the five setters differ only in their slot.
        this.mskill_text[0] = "Skill1  Lv " + level + "  Crystal " + crystal;
    }

    public void SetMSkillValue1(string level, string crystal)
    {
        this.mskill_text[1] = "Skill2  Lv " + level + "  Crystal " + crystal;
    }

    public void SetMSkillValue2(string level, string crystal)
    {
        this.mskill_text[2] = "Skill3  Lv " + level + "  Crystal " + crystal;
    }

    public void SetMSkillValue3(string level, string crystal)
    {
        this.mskill_text[3] = "Skill4  Lv " + level + "  Crystal " + crystal;
    }

    public void SetMSkillValue4(string level, string crystal)
    {
        this.mskill_text[4] = "Skill5  Lv " + level + "  Crystal " + crystal;
    }

    public void MItemSelect(int item_id, Vector3 position)
    {
        DataTable dt = Tool.mainDB.ExecuteQuery("SELECT * FROM item WHERE item_id = " + item_id);
        foreach (DataRow dr in dt.Rows)
        {
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                // For example, holding 3 of the item gives its name, " x3", a line break and its
                // message; item_id must be below 100.
                this.mitem_text = (string)dr["name"] + " x" + this.num_item[item_id] + "\n" + (string)dr["message"];
            }
            else
            {
                this.mitem_text = (string)dr["name_en"] + " x" + this.num_item[item_id] + "\n" + (string)dr["message_en"];
            }
        }
    }

    // 転生
    public void ExecMOther()
    {
        // Rebirth: the reset state is saved before the fade because a reloaded Main rebuilds
        // everything from PlayerPrefs in Awake.
        this.isActive = false;
        this.player.ExecReborn();
        this.floor_code = "A";
        this.distance = 1;
        this.SavePlayerPrefs();
        this.allBlack.FadeIn();
    }

    public void EndAllBlackFadeIn()
    {
        Application.LoadLevel("Main");
    }

    // このフロアの入り口へ戻る
    public void ExecMOther2()
    {
        this.ShowMMain();
        this.isActive = false;
        // Targets distance 1 of the current floor and forces the fade path, which EndBlackFadeIn
        // completes.
        this.move_floor = this.floor_code + "-1";
        this.isForcedMoveFade = true;
        this.black.FadeInSlow2();
    }

    //--------------------------------------------------------------
    // 演出

    public void FlashWhite(int cnt)
    {
        // isActive stays false until EndWhiteFlash.
        this.isActive = false;
        this.white.SetFlash(cnt);
    }

    public void EndWhiteFlash()
    {
        this.isActive = true;
    }

    public void EndAllWhiteFadeIn()
    {
        // Scenes builds Endingtrue with only its manager, so that scene has no MainMgr.
        Application.LoadLevel("Endingtrue");
    }
}
