/*
 * Builds one map cell from database rows and runs a small scale animation on the stage object.
 * SetStage clears the previous cell's objects tagged "Stage" and reads event rows for the floor
 * code and distance. It checks each row against MainMgr flags and item counts, then loads floor,
 * enemy and character prefabs from Resources and fills the four direction flags and move targets.
 * If no event or stage prefab prevents it, a weighted random enemy is rolled. FixedUpdate advances
 * whichever animation one of the four Scale methods last started, one step per fixed tick.
 */
using UnityEngine;

public class Stage : MonoBehaviour
{
  MainMgr mainMgr;
  /// <summary>
  /// Scale change per animation step; for example, front_start with targetframe 10 ends at 1 + 0.02
  /// * 10 = 1.2 on X and Y.
  /// </summary>
  float mscale = 0.02f;
  /// <summary>
  /// Step counter; each Scale method resets it to 0, and FixedUpdate adds one per tick while an
  /// animation runs.
  /// </summary>
  int mscale_frame = 0;
  int mscale_targetframe;
  /// <summary>
  /// Selects the running animation in FixedUpdate; an empty string means idle, and each branch sets
  /// it back to empty when mscale_frame reaches mscale_targetframe.
  /// </summary>
  string mscale_type = "";
  [System.NonSerialized]
  public bool isFront = false;
  [System.NonSerialized]
  public bool isBack = false;
  [System.NonSerialized]
  public bool isLeft = false;
  [System.NonSerialized]
  public bool isRight = false;
  [System.NonSerialized]
  public string move_front = "";
  [System.NonSerialized]
  public string move_back = "";
  [System.NonSerialized]
  public string move_left = "";
  [System.NonSerialized]
  public string move_right = "";

  void Awake()
  {
    // SetStage dereferences mainMgr without a check, so a MainMgr must exist in the scene when
    // this Awake runs.
    mainMgr = FindObjectOfType<MainMgr>();
  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Runs on the fixed timestep, so animation length depends on targetframe times the fixed delta,
  /// not on the render frame rate. Z scale is always kept at 1.
  /// </summary>
  void FixedUpdate()
  {
    if (mscale_type == "front_start")
    {
      mscale_frame++;
      // Grows linearly from the current step; with targetframe 5 the last tick leaves scale at
      // 1.1, and that scale is kept after the animation stops.
      transform.localScale = new Vector3(1 + (mscale * mscale_frame), 1 + (mscale * mscale_frame), 1);
      if (mscale_frame >= mscale_targetframe)
      {
        mscale_type = "";
      }
    }
    else if (mscale_type == "front_end")
    {
      // Climbs from below 1 back to 1: with targetframe 5, tick 1 gives 0.92, tick 4 gives 0.98
      // and tick 5 snaps to exactly 1.
      mscale_frame++;
      if (mscale_frame >= mscale_targetframe)
      {
        mscale_type = "";
        transform.localScale = new Vector3(1, 1, 1);
      }
      else
      {
        transform.localScale = new Vector3(1 - (mscale * (mscale_targetframe - mscale_frame)), 1 - (mscale * (mscale_targetframe - mscale_frame)), 1);
      }
    }
    else if (mscale_type == "back_start")
    {
      mscale_frame++;
      // Mirror of front_start that shrinks; with targetframe 5 it stops at 0.9.
      transform.localScale = new Vector3(1 - (mscale * mscale_frame), 1 - (mscale * mscale_frame), 1);
      if (mscale_frame >= mscale_targetframe)
      {
        mscale_type = "";
      }
    }
    else if (mscale_type == "back_end")
    {
      // Mirror of front_end that comes down from above 1: with targetframe 5, tick 1 gives 1.08
      // and tick 5 sets exactly 1.
      mscale_frame++;
      if (mscale_frame >= mscale_targetframe)
      {
        mscale_type = "";
        transform.localScale = new Vector3(1, 1, 1);
      }
      else
      {
        transform.localScale = new Vector3(1 + (mscale * (mscale_targetframe - mscale_frame)), 1 + (mscale * (mscale_targetframe - mscale_frame)), 1);
      }
    }
  }

  /// <summary>
  /// Starting any animation replaces one in progress, because the counter and type are overwritten.
  /// At least one step always runs: a targetframe of 0 or less still gives one tick (1.02 here).
  /// </summary>
  public void ScaleFrontStart(int targetframe)
  {
    mscale_frame = 0;
    mscale_targetframe = targetframe;
    mscale_type = "front_start";
    Debug.Log(mscale_type);
  }
  public void ScaleFrontEnd(int targetframe)
  {
    mscale_frame = 0;
    mscale_targetframe = targetframe;
    mscale_type = "front_end";
    Debug.Log(mscale_type);
  }
  public void ScaleBackStart(int targetframe)
  {
    mscale_frame = 0;
    mscale_targetframe = targetframe;
    mscale_type = "back_start";
    Debug.Log(mscale_type);
  }
  public void ScaleBackEnd(int targetframe)
  {
    mscale_frame = 0;
    mscale_targetframe = targetframe;
    mscale_type = "back_end";
    Debug.Log(mscale_type);
  }

  /// <summary>
  /// Rebuilds the cell at distance along floor_code. The order matters: clear old objects, apply
  /// event rows, place the default floor, set default move targets, load the stage prefab, roll a
  /// random enemy, then handle BGM and first-cell flags. isEnemyNone can be set by several of these
  /// steps and is only read just before the random roll.
  /// </summary>
  public void SetStage(string floor_code, int distance)
  {
    string path = "";
    GameObject prefab;
    mainMgr.isEnemyNone = false;
    transform.localScale = new Vector3(1f, 1f, 1f);
    // Title like "A-3" for floor "A", distance 3.
    mainMgr.base_title = floor_code + "-" + distance;
    mainMgr.base_message = "";

    //階層構造を消す
    GameObject[] arrStage = GameObject.FindGameObjectsWithTag("Stage");
    // Destroy is deferred, so the old objects still exist for the rest of this call. The array was
    // captured before any new clone was tagged, so new clones are not removed.
    foreach (GameObject obj in arrStage)
    {
      Destroy(obj);
    }
    isFront = false;
    isBack = false;
    isLeft = false;
    isRight = false;
    // Remembers an explicit "none" for move_front, so the default-map step does not reopen the
    // front.
    bool isFrontBlock = false;
    bool isEnemy = false;
    move_front = "";
    move_back = "";
    move_left = "";
    move_right = "";

    // Distance 1 is the first cell: there is no way back and no random enemy.
    if (distance > 1)
    {
      isBack = true;
    }
    else
    {
      mainMgr.isEnemyNone = true;
    }

    //マップイベントがあるか
    bool isMapEvent = false;
    bool isEnemyEvent = false;

    // The string value is escaped by EscapeSql; distance is an int, so it is concatenated
    // directly.
    DataTable dt = Tool.mainDB.ExecuteQuery("SELECT * FROM event WHERE floor_code = '" + EscapeSql(floor_code) + "' AND distance = " + distance);
    foreach (DataRow dr in dt.Rows)
    {
      // Every row starts enabled, and the flag check then the item check can each turn it off.
      bool isEvent = true;
      //条件判定
      if (isEvent)
      {
        // A flag condition applies only when all three columns are non-null. An unrecognised
        // operator leaves isEvent true. Example: flag[3] = 2 with "<" and 5 gives true.
        if ((dr["condition_flag"] != null) && (dr["condition_flag_expression"] != null) && (dr["condition_flag_num"] != null))
        {
          int condition_flag = (int)dr["condition_flag"];
          string condition_flag_expression = (string)dr["condition_flag_expression"];
          int condition_flag_num = (int)dr["condition_flag_num"];
          if (condition_flag_expression == "<")
          {
            isEvent = mainMgr.flag[condition_flag] < condition_flag_num;
          }
          else if (condition_flag_expression == "<=")
          {
            isEvent = mainMgr.flag[condition_flag] <= condition_flag_num;
          }
          else if (condition_flag_expression == "==")
          {
            isEvent = mainMgr.flag[condition_flag] == condition_flag_num;
          }
          else if (condition_flag_expression == ">=")
          {
            isEvent = mainMgr.flag[condition_flag] >= condition_flag_num;
          }
          else if (condition_flag_expression == ">")
          {
            isEvent = mainMgr.flag[condition_flag] > condition_flag_num;
          }
        }
      }
      if (isEvent)
      {
        // Only reached if the flag check passed; it compares mainMgr.num_item the same way.
        if ((dr["condition_item_id"] != null) && (dr["condition_item_expression"] != null) && (dr["condition_item_num"] != null))
        {
          int condition_item_id = (int)dr["condition_item_id"];
          string condition_item_expression = (string)dr["condition_item_expression"];
          int condition_item_num = (int)dr["condition_item_num"];
          if (condition_item_expression == "<")
          {
            isEvent = mainMgr.num_item[condition_item_id] < condition_item_num;
          }
          else if (condition_item_expression == "<=")
          {
            isEvent = mainMgr.num_item[condition_item_id] <= condition_item_num;
          }
          else if (condition_item_expression == "==")
          {
            isEvent = mainMgr.num_item[condition_item_id] == condition_item_num;
          }
          else if (condition_item_expression == ">=")
          {
            isEvent = mainMgr.num_item[condition_item_id] >= condition_item_num;
          }
          else if (condition_item_expression == ">")
          {
            isEvent = mainMgr.num_item[condition_item_id] > condition_item_num;
          }
        }
      }
      if (isEvent)
      {
        //マップのイベント
        if ((dr["map_code"] != null) && ((string)dr["map_code"] != ""))
        {
          isMapEvent = true;
          path = "Prefabs/Floor/Floor" + (string)dr["map_code"];
          prefab = (GameObject)Resources.Load(path);
          if (prefab)
          {
            GameObject clone = Instantiate(prefab);
            clone.name = "Floor";
            clone.transform.parent = this.gameObject.transform;
            clone.tag = "Stage";
          }
          // Map codes open directions or mark the cell as having no random enemy; codes not listed
          // only swap the floor.
          switch ((string)dr["map_code"])
          {
            case "A":
            case "B":
            case "P":
              isFront = true;
              break;
            case "S":
            case "SP":
              isLeft = true;
              isRight = true;
              mainMgr.isEnemyNone = true;
              break;
            case "W":
            case "D":
              mainMgr.isEnemyNone = true;
              break;
            default:
              break;
          }
        }
        //移動マスの方向
        if (dr["move_front"] != null)
        {
          // "none" closes the front and blocks the default reopening; any other value becomes the
          // destination and opens the front.
          if ((string)dr["move_front"] == "none")
          {
            isFront = false;
            isFrontBlock = true;
          }
          else
          {
            move_front = (string)dr["move_front"];
            isFront = true;
          }
        }
        if (dr["move_back"] != null)
        {
            Debug.Log("move_back = " + dr["move_back"]);
            // "none" only clears isBack. With isBack false, the default back target is skipped
            // later too.
            if ((string)dr["move_back"] == "none")
          {
              Debug.Log("none !");
                    isBack = false;
          }
          else
          {
            move_back = (string)dr["move_back"];
            isBack = true;
          }
        }
        if (dr["move_left"] != null)
        {
          // Left and right have no "none" handling: any non-null value opens that side.
          move_left = (string)dr["move_left"];
          isLeft = true;
        }
        if (dr["move_right"] != null)
        {
          move_right = (string)dr["move_right"];
          isRight = true;
        }
        //メッセージ
        if (dr["stage_message"] != null)
        {
          // Japanese system language uses stage_message, and any other uses stage_message_en; a
          // later matching row overwrites an earlier one.
          if (Application.systemLanguage == SystemLanguage.Japanese)
          {
            mainMgr.base_message = (string)dr["stage_message"];
          }
          else
          {
            mainMgr.base_message = (string)dr["stage_message_en"];
          }
        }
        //敵のイベント
        if (dr["enemy_code"] != null)
        {
          path = "Prefabs/Enemy/" + (string)dr["enemy_code"];
          Debug.Log("path = " + path);
          prefab = (GameObject)Resources.Load(path);
          if (prefab)
          {
            Debug.Log("is prefab");
            // One enemy is spawned per matching enemy row, all under this object.
            DataTable dt_enemy = Tool.mainDB.ExecuteQuery("SELECT * FROM enemy WHERE enemy_code = '" + EscapeSql((string)dr["enemy_code"]) + "'");
            foreach (DataRow dr_enemy in dt_enemy.Rows)
            {
              long hp = System.Convert.ToInt64(dr_enemy["hp"]);
              // num_item[44] reduces hp in hundredths of a percent: hp 5000 with num_item[44] =
              // 1000 gives 5000 - 500 = 4500, while hp_max keeps the full 5000.
              hp -= (long)((double)hp / 10000 * mainMgr.num_item[44]);
              GameObject clone = Instantiate(prefab);
              Enemy enemy = clone.GetComponent<Enemy>();
              enemy.enemy_code = (string)dr_enemy["enemy_code"];
              enemy.enemyName = (string)dr_enemy["name_en"];
              enemy.level = System.Convert.ToInt64(dr_enemy["level"]);
              enemy.hp_max = System.Convert.ToInt64(dr_enemy["hp"]);
              enemy.hp = hp;
              enemy.str = System.Convert.ToInt64(dr_enemy["str"]);
              enemy.def = System.Convert.ToInt64(dr_enemy["def"]);
              enemy.speed = System.Convert.ToInt64(dr_enemy["speed"]);
              enemy.luck = System.Convert.ToInt64(dr_enemy["luck"]);
              enemy.exp = System.Convert.ToInt64(dr_enemy["exp"]);
              enemy.enemyMessage = (string)dr_enemy["message_en"];
              enemy.item_id = (int)dr_enemy["item_id"];
              enemy.item_drop_rate = (int)dr_enemy["item_drop_rate"];
              clone.transform.parent = this.gameObject.transform;
              clone.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
              if (Application.systemLanguage == SystemLanguage.Japanese)
              {
                enemy.enemyName = (string)dr_enemy["name"];
                enemy.enemyMessage = (string)dr_enemy["message"];
              }
              // This scale replaces the 1.5 set above, so spawned enemies end at 2 x 2.
              clone.transform.localScale = new Vector3(2, 2, 1);
              clone.tag = "Stage";
              clone.transform.parent = transform;
              enemy.StartDisp();
              // Set only when a prefab loaded and an enemy row existed; it stops the random roll
              // from adding a second enemy.
              isEnemyEvent = true;
            }
          }
        }
        //キャラクターのイベント
        if (dr["chara_code"] != null)
        {
          path = "Prefabs/Chara/" + (string)dr["chara_code"];
          prefab = (GameObject)Resources.Load(path);
          if (prefab)
          {
            GameObject clone = Instantiate(prefab);
            Chara chr = clone.GetComponent<Chara>();
            // Null numeric columns default to 0, and the string columns are cast as they are.
            chr.condition_flag = dr["condition_flag"] == null ? 0 : (int)dr["condition_flag"];
            chr.condition_flag_expression = (string)dr["condition_flag_expression"];
            chr.condition_flag_num = dr["condition_flag_num"] == null ? 0 : (int)dr["condition_flag_num"];
            chr.condition_item_id = dr["condition_item_id"] == null ? 0 : (int)dr["condition_item_id"];
            chr.condition_item_expression = (string)dr["condition_item_expression"];
            chr.condition_item_num = dr["condition_item_num"] == null ? 0 : (int)dr["condition_item_num"];
            chr.flag_on = dr["flag_on"] == null ? 0 : (int)dr["flag_on"];
            chr.name = (string)dr["chara_name_en"];
            chr.message = (string)dr["chara_message_en"];
            chr.chara_touch_cnt = dr["chara_touch_cnt"] == null ? 0 : (int)dr["chara_touch_cnt"];
            chr.message2 = (string)dr["chara_message2_en"];
            chr.chara_flag_on = dr["chara_flag_on"] == null ? 0 : (int)dr["chara_flag_on"];
            chr.SetCode((string)dr["chara_code"]);
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
              chr.name = (string)dr["chara_name"];
              chr.message = (string)dr["chara_message"];
              chr.message2 = (string)dr["chara_message2"];
            }
            // A value of 0 means "keep the prefab's position", so a character cannot be placed at
            // exactly 0 this way.
            float x = dr["x"] == null ? 0 : (float)dr["x"];
            float y = dr["y"] == null ? 0 : (float)dr["y"];
            if (x != 0)
            {
              Vector3 a = clone.transform.position;
              a.x = x;
              clone.transform.position = a;
            }
            if (y != 0)
            {
              Vector3 a = clone.transform.position;
              a.y = y;
              clone.transform.position = a;
            }
            clone.tag = "Stage";
            clone.transform.parent = this.transform;
            mainMgr.isEnemyNone = true;
            // Leaves the loop over event rows, so no row after one whose character prefab loaded
            // is applied.
            break;
          }
        }
        //アイテムのイベント
        if (dr["item_id"] != null)
        {
          // Item and parts rows have no effect in this method beyond blocking the random enemy.
          mainMgr.isEnemyNone = true;
        }
        //パーツのイベント
        if (dr["parts_code"] != null)
        {
          mainMgr.isEnemyNone = true;
        }
      }
    }

    //デフォルトマップ
    if (!isMapEvent)
    {
      // With no map event, the front opens unless move_front was "none". Odd distances use FloorA
      // and even ones FloorB: 3 gives FloorA, 4 gives FloorB.
      if (!isFrontBlock)
      {
        isFront = true;
      }
      int mod = distance % 2;
      string floor_text = "FloorA";
      if (mod == 0)
      {
        floor_text = "FloorB";
      }
      path = "Prefabs/Floor/" + floor_text;
      prefab = (GameObject)Resources.Load(path);
      if (prefab)
      {
        GameObject clone = Instantiate(prefab);
        clone.name = "Floor";
        clone.transform.parent = this.gameObject.transform;
        clone.tag = "Stage";
      }
    }
    //移動先のフロアコード
    if (isFront && (move_front == ""))
    {
      // Default targets are neighbouring distances: "A" at 3 gives front "A-4" and back "A-2".
      move_front = floor_code + "-" + (distance + 1);
    }
    if (isBack && (move_back == "") && (distance > 1))
    {
      move_back = floor_code + "-" + (distance - 1);
    }
    Debug.Log("move_front = " + move_front);

    //必ず表示するもの
    //ステージ
    path = "Prefabs/Stage/" + floor_code + distance;
    // The per-cell prefab is named from code and distance, e.g. "Prefabs/Stage/A3". When it exists
    // it also blocks the random enemy, which is why it loads before the roll.
    prefab = (GameObject)Resources.Load(path);
    if (prefab)
    {
      GameObject clone = Instantiate(prefab);
      clone.name = "StageA";
      clone.transform.parent = this.gameObject.transform;
      clone.tag = "Stage";
      mainMgr.isEnemyNone = true;
    }

    //敵ランダム
    //ランダム値を発生
    if (!mainMgr.isEnemyNone && !isEnemyEvent)
    {
      // Random.value is in [0, 1], so r runs from 0 to 10000. Encount weights add up row by row:
      // with 3000 and 2000 and r = 4000, the second row is chosen. If the sum never reaches r, no
      // enemy spawns.
      int r = (int)(Random.value * 10000);
      dt = Tool.mainDB.ExecuteQuery("SELECT * FROM enemy_condition WHERE floor_code = '" + EscapeSql(floor_code)
        + "' AND distance_from <= " + distance + " AND distance_to >= " + distance);
      int total = 0;
      foreach (DataRow dr in dt.Rows)
      {
        total += (int)dr["encount"];
        Debug.Log("r = " + total);
        if (r <= total)
        {
          path = "Prefabs/Enemy/" + (string)dr["enemy_code"];
          prefab = (GameObject)Resources.Load(path);
          if (prefab)
          {
            DataTable dt_enemy = Tool.mainDB.ExecuteQuery("SELECT * FROM enemy WHERE enemy_code = '" + EscapeSql((string)dr["enemy_code"]) + "'");
            foreach (DataRow dr_enemy in dt_enemy.Rows)
            {
              long hp = System.Convert.ToInt64(dr_enemy["hp"]);
              hp -= (long)((double)hp / 10000 * mainMgr.num_item[44]);
              GameObject clone = Instantiate(prefab);
              Enemy enemy = clone.GetComponent<Enemy>();
              enemy.enemy_code = (string)dr_enemy["enemy_code"];
              enemy.enemyName = (string)dr_enemy["name_en"];
              enemy.level = System.Convert.ToInt64(dr_enemy["level"]);
              enemy.hp_max = System.Convert.ToInt64(dr_enemy["hp"]);
              enemy.hp = hp;
              enemy.str = System.Convert.ToInt64(dr_enemy["str"]);
              enemy.def = System.Convert.ToInt64(dr_enemy["def"]);
              enemy.speed = System.Convert.ToInt64(dr_enemy["speed"]);
              enemy.luck = System.Convert.ToInt64(dr_enemy["luck"]);
              enemy.exp = System.Convert.ToInt64(dr_enemy["exp"]);
              enemy.enemyMessage = (string)dr_enemy["message_en"];
              enemy.item_id = (int)dr_enemy["item_id"];
              enemy.item_drop_rate = (int)dr_enemy["item_drop_rate"];
              clone.transform.parent = this.gameObject.transform;
              clone.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
              if (Application.systemLanguage == SystemLanguage.Japanese)
              {
                enemy.enemyName = (string)dr_enemy["name"];
                enemy.enemyMessage = (string)dr_enemy["message"];
              }
              clone.transform.localScale = new Vector3(2, 2, 1);
              clone.tag = "Stage";
              clone.transform.parent = transform;
              enemy.StartDisp();
            }
          }
          // Only the first row whose running total reaches r is used, even if its prefab failed to
          // load.
          break;
        }
      }
    }

    //BGM
    if (mainMgr.bgmKind != "main")
    {
      mainMgr.bgmKind = "main";
      Sound.PlayBgm("bgm_main", true);
    }

    // Arriving at the first cell of floor A through Q sets one flag per floor, from flag[53] for A
    // to flag[69] for Q; other codes set nothing.
    if (distance == 1)
    {
      switch (floor_code)
      {
        case "A":
          mainMgr.flag[53] = 1;
          break;
        case "B":
          mainMgr.flag[54] = 1;
          break;
        case "C":
          mainMgr.flag[55] = 1;
          break;
        case "D":
          mainMgr.flag[56] = 1;
          break;
        case "E":
          mainMgr.flag[57] = 1;
          break;
        case "F":
          mainMgr.flag[58] = 1;
          break;
        case "G":
          mainMgr.flag[59] = 1;
          break;
        case "H":
          mainMgr.flag[60] = 1;
          break;
        case "I":
          mainMgr.flag[61] = 1;
          break;
        case "J":
          mainMgr.flag[62] = 1;
          break;
        case "K":
          mainMgr.flag[63] = 1;
          break;
        case "L":
          mainMgr.flag[64] = 1;
          break;
        case "M":
          mainMgr.flag[65] = 1;
          break;
        case "N":
          mainMgr.flag[66] = 1;
          break;
        case "O":
          mainMgr.flag[67] = 1;
          break;
        case "P":
          mainMgr.flag[68] = 1;
          break;
        case "Q":
          mainMgr.flag[69] = 1;
          break;
        default:
          break;
      }
    }
  }

  static string EscapeSql(string value)
  {
    // Doubles single quotes so the value sits inside a quoted SQL literal as text. Null becomes an
    // empty string.
    return value == null ? "" : value.Replace("'", "''");
  }
}
