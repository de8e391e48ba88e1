/*
 * Drives a sprite's alpha through fade-in and fade-out at several speeds, each selected by a state
 * code that FixedUpdate checks every physics step. Fade-in methods zero alpha and move the sprite
 * to its show position (0, -0.88); fade-outs continue from the current alpha. A finished fade-in
 * returns to state 0 and calls EndBlackFadeIn; a finished fade-out also parks the sprite at the
 * hide position (0, 100) before calling EndBlackFadeOut.
 */
using UnityEngine;

public class Black : MonoBehaviour {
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

		this.x = 0.0f;
		this.y = -0.88f;
		this.x_hide = 0.0f;
		this.y_hide = 100f;

		this.timer = 0;
		this.state = 0;
		//スプライトレンダラーの取得
		spRenderer = GetComponent<SpriteRenderer>();
		//透明状態に設定
		this.alpha = 0; 
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){
		// State 100 adds 0.1 per step, so a full fade-in takes about 10 fixed steps.
		if(this.state == 100){
			//★フェードインと非表示の時間調整
			this.alpha += 0.1f;

			//非表示
			Color col = this.spRenderer.color;
			col.a = this.alpha;
			this.spRenderer.color = col;

			//★フェードインと非表示の時間調整
			if(this.alpha >= 1.0f){
				this.state = 0;
				this.mainMgr.EndBlackFadeIn();
			}
		}
		else if(this.state == 200 || this.state == 1200){
			//★フェードアウトと再表示の時間調整
			this.alpha -= this.state == 200 ? 0.1f : 0.04f;

			//表示
			Color col2 = this.spRenderer.color;
			col2.a = this.alpha;
			this.spRenderer.color = col2;

			//★フェードアウトと再表示の時間調整
			if(this.alpha <= 0.0f){
				this.state = 0;
				Vector3 v;
				v.x = this.x_hide;
				v.y = this.y_hide;
				v.z = 0f;
				this.transform.position = v;
				this.mainMgr.EndBlackFadeOut();
			}
		}
		else if(this.state == 1100){
			//★フェードインと非表示の時間調整
			this.alpha += 0.04f;

			//非表示
			Color col = this.spRenderer.color;
			col.a = this.alpha;
			this.spRenderer.color = col;

			//★フェードインと非表示の時間調整
			if(this.alpha >= 1.0f){
				this.state = 0;
				this.mainMgr.EndBlackFadeIn();
			}
		}
		else if(this.state == 2100){
			//★フェードインと非表示の時間調整
			this.alpha += 0.01f;

			//非表示
			Color col = this.spRenderer.color;
			col.a = this.alpha;
			this.spRenderer.color = col;

			//★フェードインと非表示の時間調整
			if(this.alpha >= 1.0f){
				this.state = 0;
				this.mainMgr.EndBlackFadeIn();
			}
		}

		this.timer++;
	}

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

	/// <summary>
	/// Does not touch alpha, so the fade starts from wherever the last fade left it.
	/// </summary>
	public void FadeOut(){
		this.timer = 0;
		this.state = 200;
	}

	/// <summary>
	/// Moves the sprite away at once without changing alpha or state, so a fade already running
	/// keeps going.
	/// </summary>
	public void Out(){
		Vector3 origin;
		origin.x = this.x_hide;
		origin.y = this.y_hide;
		origin.z = 0f;
		this.transform.position = origin;
	}

	public void FadeInSlow(){
		this.timer = 0;
		this.state = 1100;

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

	public void FadeOutSlow(){
		this.timer = 0;
		this.state = 1200;
	}

	public void FadeInSlow2(){
		this.timer = 0;
		this.state = 2100;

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
