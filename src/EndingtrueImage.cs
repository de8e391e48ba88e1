/*
 * Fades a sprite in from transparent by 0.02 alpha per fixed step, about 50 steps, then holds it
 * at status 0; setting status to 999 from outside fades it out the same way and destroys its
 * object.
 */
using UnityEngine;

public class EndingtrueImage : MonoBehaviour {
	public float aliveTimer;
	public int status;

	private SpriteRenderer spRenderer;
	private float alpha;

	// Use this for initialization
	void Awake () {
		//スプライトレンダラーの取得
		spRenderer = GetComponent<SpriteRenderer>();
		//透明状態からフェードイン
		this.alpha = 0;
		Color col = this.spRenderer.color;
		col.a = this.alpha;
		this.spRenderer.color = col;
		this.status = 100;
	}

	void FixedUpdate(){
		if(this.status == 100){
			//フェードイン
			this.alpha += 0.02f;
			if(this.alpha >= 1.0f){
				this.alpha = 1.0f;
				this.status = 0;
			}
		}
		else if(this.status == 999){
			//フェードアウトして消える
			this.alpha -= 0.02f;
			if(this.alpha <= 0.0f){
				this.alpha = 0.0f;
				this.status = 0;
				Destroy(this.gameObject);
			}
		}

		// The alpha goes back into the renderer every step, even while holding, and the other
		// colour channels are kept.
		Color col = this.spRenderer.color;
		col.a = this.alpha;
		this.spRenderer.color = col;
	}
}
