/*
 * Builds in code the objects that the game's scenes and prefabs consist of. Register gives Host
 * two callbacks: Build, which runs when a scene loads, and LoadPrefab, which runs behind
 * Resources.Load. Build fills the Main scene or the ending scene with objects and their scripts.
 * LoadPrefab picks a builder by the path's second segment and names the object by its last one,
 * returning null where no prefab exists. New is the shared helper that gives visible objects a
 * blank sprite named after them, and CharaPrefab adds a Chara-derived script and its code.
 */
using UnityEngine;

// The scenes and prefabs that the Unity editor holds for the game, built in code.
// Art is not here: every visible object has a blank sprite named after it.
public static class Scenes
{
    public static void Register()
    {
        // Both callbacks must be set before Host.LoadScene, which calls the builder directly.
        Host.PrefabLoader = LoadPrefab;
        Host.SceneBuilder = Build;
    }

    private static Sprite Spr(string name)
    {
        return new Sprite { name = name };
    }

    private static GameObject New(string name, bool visible = true, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        if (visible)
        {
            g.AddComponent<SpriteRenderer>().sprite = Spr(name);
        }
        // A child made with a parent belongs to that tree, so instantiating the root prefab clones
        // its children too.
        g.transform.parent = parent;
        return g;
    }

    // "Title" is not among the game's sources: it starts Main
    private static void Build(string name)
    {
        // Every name other than Endingtrue, Main included, gets the full main scene.
        if (name == "Endingtrue")
        {
            New("EndingtrueMgr", false).AddComponent<EndingtrueMgr>();
            return;
        }
        // Host sends Awake only after this whole list exists, so MainMgr, though made first, can
        // still find Player, Stage, the fades and the tabs.
        New("MainMgr", false).AddComponent<MainMgr>();
        New("Player").AddComponent<Player>();
        New("Stage", false).AddComponent<Stage>();
        foreach (string kind in new[] { "front", "back", "left", "right" })
        {
            New(kind).AddComponent<Clicker>().kind = kind;
        }
        New("Black").AddComponent<Black>();
        New("White").AddComponent<White>();
        New("AllBlack").AddComponent<AllBlack>();
        New("AllWhite").AddComponent<AllWhite>();
        Tab(New("MenuBtnMain").AddComponent<MenuBtnMain>());
        Tab(New("MenuBtnItem").AddComponent<MenuBtnItem>());
        Tab(New("MenuBtnSkill").AddComponent<MenuBtnSkill>());
        Tab(New("MenuBtnOther").AddComponent<MenuBtnOther>());
        Tab(New("MenuBtnSetting").AddComponent<MenuBtnSetting>());
        New("BtnMap").AddComponent<BtnMap>();
        New("AdsTreasure").AddComponent<AdsTreasure>();
    }

    /// <summary>
    /// Taking dynamic lets one helper set the same two sprite fields on five different button
    /// classes; a class without those fields fails only at run time. For example, MenuBtnItem gets
    /// MenuBtnItemSelected and MenuBtnItemUnselected.
    /// </summary>
    private static void Tab(dynamic button)
    {
        button.SprSelected = Spr(button.name + "Selected");
        button.SprUnselected = Spr(button.name + "Unselected");
    }

    // Resources.Load: Prefabs/<kind>/<name>; null where the game has no such prefab
    public static Object LoadPrefab(string path)
    {
        // For example, Prefabs/Stage/A6 gives kind Stage and name A6. Host caches each path's
        // result after the first request, so each prefab is built once and later loads return the
        // same object.
        string[] p = path.Split('/');
        string name = p[p.Length - 1];
        switch (p[1])
        {
            case "Enemy":
                return New(name).AddComponent<Enemy>().gameObject;
            case "Chara":
                Chara chara = CharaPrefab<Chara>(name, null);
                chara.gameObject.AddComponent<Animator>();
                return chara.gameObject;
            case "Floor":
                return New(name);
            case "Parts":
                if (name == "Treasure")
                {
                    return CharaPrefab<PartsTreasure>(name, null).gameObject;
                }
                return CharaPrefab<Parts>(name, null).gameObject;
            case "Common":
                // MainMgr.DispIcon checks for this null before instantiating, so other Common
                // names show nothing.
                if (name != "Slash" && name != "Levelup" && !name.StartsWith("Icon")) return null;
                GameObject effect = New(name);
                effect.AddComponent<Slash>();
                Animator animator = effect.AddComponent<Animator>();
                animator.clipFrames = 15;
                animator.clipEvent = "OnAnimationFinish";
                return effect;
            case "Menu":
                return MenuPrefab(name);
            case "Stage":
                return StagePrefab(name);
            case "Endingtrue":
                EndingtrueImage image = New(name).AddComponent<EndingtrueImage>();
                image.aliveTimer = name == "EndingtrueImageFin" ? 5f : 3f;
                return image.gameObject;
            default:
                return null;
        }
    }

    private static T CharaPrefab<T>(string name, Transform parent) where T : Chara, new()
    {
        T chara = New(name, true, parent).AddComponent<T>();
        // The code becomes Chara/<name> or Parts/<name>, the path under Prefabs that
        // MainMgr.ShowHeadRightCommon loads to show a picture.
        chara.code = (chara is Parts ? "Parts/" : "Chara/") + name;
        return chara;
    }

    // 立て札、スイッチ、フラグで消える岩のあるステージ
    private static GameObject StagePrefab(string name)
    {
        // A6 is the only stage prefab; any other name gives null.
        if (name != "A6") return null;
        GameObject stage = New(name, false);
        Parts sign = CharaPrefab<Parts>("Sign", stage.transform);
        sign.name = "Sign";
        sign.message = "岩の奥にスイッチがある。";
        sign.message_en = "There is a switch behind the rock.";
        // The switch's flag_on and the rock's condition flag both name flag 3, which links the
        // two.
        New("Switch", true, stage.transform).AddComponent<FlagOnClick>().flag_on = 3;
        Parts rock = CharaPrefab<Parts>("Rock", stage.transform);
        rock.name = "Rock";
        rock.message = "大きな岩だ。";
        rock.message_en = "A big rock.";
        FlagDestroy destroy = rock.gameObject.AddComponent<FlagDestroy>();
        destroy.condition_flag = 3;
        destroy.condition_flag_expression = "==";
        destroy.condition_flag_num = 1;
        return stage;
    }

    private static GameObject MenuPrefab(string name)
    {
        GameObject panel = New(name, false);
        Transform t = panel.transform;
        switch (name)
        {
            case "MItem":
                // Seven item slots, named by id: Item0 to Item4, Item44 and Item60.
                foreach (int id in new[] { 0, 1, 2, 3, 4, 44, 60 })
                {
                    CharaPrefab<MItemItem>("Item" + id, t).item_id = id;
                }
                break;
            case "MSkill":
                // Skill0 to Skill4, matching the five mskill_text lines that MainMgr keeps.
                for (int id = 0; id < 5; id++)
                {
                    New("Skill" + id, true, t).AddComponent<BtnMSkillBuy>().skill_id = id;
                }
                break;
            case "MOther":
                New("BtnReborn", true, t).AddComponent<BtnReborn>().Spr = new[] { Spr("BtnReborn"), Spr("BtnRebornJa") };
                New("BtnReturn1", true, t).AddComponent<BtnReturn1>().Spr = new[] { Spr("BtnReturn1"), Spr("BtnReturn1Ja") };
                break;
            case "MSetting":
                foreach (string kind in new[] { "sound", "move_fade", "auto_treasure" })
                {
                    foreach (bool on in new[] { true, false })
                    {
                        // Each setting gets two toggles, six in all, such as sound_on and
                        // sound_off, each with sprites like sound_onSelected.
                        string n = kind + (on ? "_on" : "_off");
                        MSettingParam param = New(n, true, t).AddComponent<MSettingParam>();
                        param.kind = kind;
                        param.isFlag = on;
                        param.Spr = new[] { Spr(n + "Selected"), Spr(n + "Unselected") };
                    }
                }
                New("Website", true, t).AddComponent<btnMSettingWebsite>();
                New("Othergame", true, t).AddComponent<btnMSettingOthergame>();
                New("Ura", true, t).AddComponent<btnMSettingUra>();
                break;
            case "Map":
                for (int id = 53; id <= 69; id++)
                {
                    // Seventeen parts for flags 53 to 69, lettered from the flag id: 53 gives
                    // MapA, and 69 gives 'A' + 16, which is MapQ.
                    New("Map" + (char)('A' + id - 53), true, t).AddComponent<MapParts>().flag_id = id;
                }
                break;
            case "MAdstreasure":
                break;
            default:
                // An unknown menu name returns null.
                return null;
        }
        return panel;
    }
}
