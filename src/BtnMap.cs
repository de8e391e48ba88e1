/*
 * Opens the map when clicked, but only while the main manager is active, not in battle and the
 * player is alive.
 */
using UnityEngine;

public class BtnMap : MonoBehaviour {
	private MainMgr mainMgr;
	private Player player;

	// Use this for initialization
	void Start () {
		this.mainMgr = GameObject.FindObjectOfType<MainMgr>();
		this.player = GameObject.FindObjectOfType<Player>();
	}

	void OnMouseDown(){
		if(this.mainMgr.isActive && !this.mainMgr.isBattle && !this.player.isDead){
			this.mainMgr.ShowMap();
		}
	}
}
