/*
 * Start removes this button when MainMgr.distance is 1 or less or MainMgr.isBattle is set, and
 * switches to the second sprite on a Japanese system language. A click plays a sound effect and
 * calls MainMgr.ExecMOther2.
 */
using UnityEngine;



public class BtnReturn1 : MonoBehaviour
{
    private MainMgr mainMgr;
    private Player player;
    private Renderer _renderer;
    private SpriteRenderer _spriteRenderer;
    public Sprite[] Spr = new Sprite[2];

    //--------------------------------------------------------------


    private void Start()
    {
        this.mainMgr = FindObjectOfType<MainMgr>();
        this.player = FindObjectOfType<Player>();
        this._renderer = GetComponent<Renderer>();

        this._spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        if (this.mainMgr.distance <= 1)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start, including the
            // sprite swap, still runs.
            Destroy(gameObject);
        }
        if (this.mainMgr.isBattle)
        {
            Destroy(gameObject);
        }

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            this._spriteRenderer.sprite = this.Spr[1];
        }
    }

    //--------------------------------------------------------------

    private void OnMouseDown()
    {
        Sound.PlaySe("se_continue", 5);
        this.mainMgr.ExecMOther2();
    }
}
