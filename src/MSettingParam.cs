/*
 * Keeps a settings button in sync with one MainMgr toggle, chosen by kind ("sound", "move_fade" or
 * "auto_treasure"), and writes isFlag into that toggle when clicked. Update polls the toggle every
 * frame through checkSpr. checkSpr caches the last seen value in isBool, so the sprite is
 * reassigned only at start-up or when the value changes. Any other kind leaves both the sprite and
 * MainMgr untouched.
 */
using UnityEngine;



public class MSettingParam : MonoBehaviour
{
    public string kind = string.Empty;
    /// <summary>
    /// The value written to the selected toggle on click; it also decides which sprite shows.
    /// </summary>
    public bool isFlag = true;
    private bool isBool = false;
    private SpriteRenderer _spriteRenderer;
    private MainMgr mainMgr;
    public Sprite[] Spr = new Sprite[2];


    //--------------------------------------------------------------


    void Start()
    {
        this.mainMgr = FindObjectOfType<MainMgr>();

        this._spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        this.checkSpr(true);
    }

    //--------------------------------------------------------------

    void Update()
    {
        this.checkSpr();
    }

    //--------------------------------------------------------------

    private void checkSpr(bool init = false)
    {
        bool tmp = false;
        int n = 0;

        if (this.kind == "sound")
        {
            tmp = this.mainMgr.isSound;

            if (init || this.isBool != tmp)
            {
                this.isBool = tmp;
                // Index 0 when the current setting equals this button's isFlag, else 1: while
                // isSound is true, a button whose isFlag is false shows Spr[1].
                n = (this.isFlag == this.isBool) ? 0 : 1;
                this._spriteRenderer.sprite = this.Spr[n];
            }
        }
        else if (this.kind == "move_fade")
        {
            tmp = this.mainMgr.isMoveFade;

            if (init || this.isBool != tmp)
            {
                this.isBool = tmp;
                n = (this.isFlag == this.isBool) ? 0 : 1;
                this._spriteRenderer.sprite = this.Spr[n];
            }
        }
        else if (this.kind == "auto_treasure")
        {
            tmp = this.mainMgr.isAutoEnemyTreasure;

            if (init || this.isBool != tmp)
            {
                this.isBool = tmp;
                n = (this.isFlag == this.isBool) ? 0 : 1;
                this._spriteRenderer.sprite = this.Spr[n];
            }
        }

    }

    //--------------------------------------------------------------


    void OnMouseDown()
    {
        Debug.Log("kind = " + this.kind);

        if (this.kind == "sound")
        {
            this.mainMgr.isSound = this.isFlag;
            // Only the sound setting also calls changeVolume after the write; the other two kinds
            // set the field alone.
            this.mainMgr.changeVolume();
        }
        else if (this.kind == "move_fade")
        {
            this.mainMgr.isMoveFade = this.isFlag;
        }
        else if (this.kind == "auto_treasure")
        {
            this.mainMgr.isAutoEnemyTreasure = this.isFlag;
        }
    }
}
