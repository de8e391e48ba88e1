/*
 * Sets the configured progress flag to 1 on every click, with no game-state checks.
 */
using UnityEngine;

public class FlagOnClick : MonoBehaviour {
	protected MainMgr mainMgr;
	public int flag_on;

	// Use this for initialization
	void Awake () {
		this.mainMgr = GameObject.FindObjectOfType<MainMgr>();
	}
	
	void OnMouseDown(){
		//フラグをたてる
		this.mainMgr.flag[this.flag_on] = 1;
	}
}
