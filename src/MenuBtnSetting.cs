/*
 * Menu button whose sprite shows whether it is selected. Selected stores the flag and swaps the
 * sprite to match. A click while unselected asks MainMgr to show the settings menu.
 */
using UnityEngine;



public class MenuBtnSetting : MonoBehaviour
{
    private MainMgr mainMgr;
    public Sprite SprUnselected;
    public Sprite SprSelected;
    private SpriteRenderer _spriteRenderer;
    public bool isSelected = false;

    //--------------------------------------------------------------

    // Use this for initialization
    void Awake()
    {
        this.mainMgr = GameObject.FindObjectOfType<MainMgr>();
        this._spriteRenderer = GetComponent<SpriteRenderer>();
    }


    //--------------------------------------------------------------

    void SpriteChange()
    {
        if (this.isSelected)
        {
            this._spriteRenderer.sprite = this.SprSelected;
        }
        else
        {
            this._spriteRenderer.sprite = this.SprUnselected;
        }
    }

    /// <summary>
    /// The click handler never changes isSelected itself, so the selected look appears only once
    /// something calls this method.
    /// </summary>
    public void Selected(bool flag)
    {
        this.isSelected = flag;
        this.SpriteChange();
    }

    //--------------------------------------------------------------

    private void OnMouseDown()
    {
        // Clicking while already selected does nothing, so the menu is not opened again.
        if (!this.isSelected)
        {
            this.mainMgr.ShowMSetting();
        }
    }


}
