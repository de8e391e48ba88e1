/*
 * Fades a sprite from transparent to opaque and tells MainMgr when it is done: FadeIn zeroes alpha
 * and enters state 100, FixedUpdate raises alpha each physics step, and once alpha reaches 1 it
 * drops back to idle state 0 and calls EndAllBlackFadeIn.
 */
using UnityEngine;

public class AllBlack : MonoBehaviour {
	private float x;
	private float y;
	private float x_hide;
	private float y_hide;
	private int timer;
	private int state;

	private SpriteRenderer spRenderer;
	private float alpha;
	private MainMgr mainMgr;

	// Use this for initialization
	void Start () {
		this.mainMgr = GameObject.FindObjectOfType<MainMgr>();

		this.timer = 0;
		this.state = 0;
		//スプライトレンダラーの取得
		spRenderer = GetComponent<SpriteRenderer>();
		//透明状態に設定
		this.alpha = 0; 
		//スプライトレンダラーのアルファ値を設定
		Color col = this.spRenderer.color;
		col.a = this.alpha;
		this.spRenderer.color = col;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){
		// At 0.008 per step alpha needs about 125 fixed steps, roughly 2.5 s at Unity's default
		// 0.02 s fixed timestep.
		if(this.state == 100){
			//★フェードインと非表示の時間調整
			this.alpha += 0.008f;

			//非表示
			Color col = this.spRenderer.color;
			col.a = this.alpha;
			this.spRenderer.color = col;

			//★フェードインと非表示の時間調整
			if(this.alpha >= 1.0f){
				this.state = 0;
				this.mainMgr.EndAllBlackFadeIn();
			}
		}

		this.timer++;
	}

	/// <summary>
	/// Relies on spRenderer cached in Start, so it must not be called before this object's Start
	/// has run.
	/// </summary>
	public void FadeIn(){
		this.timer = 0;
		this.state = 100;

		//透明状態に設定
		this.alpha = 0; 
		//スプライトレンダラーのアルファ値を設定
		Color col = this.spRenderer.color;
		col.a = this.alpha;
		this.spRenderer.color = col;

		Vector3 origin;
		origin.x = this.x;
		origin.y = this.y;
		origin.z = 0f;
		this.transform.position = origin;
	}
}
