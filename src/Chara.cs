/*
 * In Awake the character checks a progress flag and then an item count from the main manager
 * against set thresholds, and destroys itself if either check fails. A click while the game is
 * active, out of battle and the player alive may set progress flags, switch to a second message
 * after enough touches, run the overridable ClickOther hook and show the speaker panel.
 */
using UnityEngine;

public class Chara : MonoBehaviour {
	public string code = "Chara/Cat01";
	public string condition_flag_expression = string.Empty;
	public int condition_flag;
	public int condition_flag_num;
	public string condition_item_expression = string.Empty;
	public int condition_item_id;
	public int condition_item_num;
	public string name = "ねこさん";
	public string message = "メッセージ";
	public string message2 = "メッセージ2になりました。";
	public string message_en = string.Empty;
	public int flag_on;
	protected bool isAnimator = true;
	public bool isClick = true;
	public int chara_touch_cnt;
	public int chara_flag_on;
	private int touch_cnt;
	protected float z;
	protected bool flipX;
	protected bool flipY;
	protected Vector3 position_org;
	protected int timer;
	protected Renderer _renderer;
	protected SpriteRenderer _spriteRenderer;
	protected MainMgr mainMgr;
	protected Player player;

	// Use this for initialization
	protected virtual void Awake () {
		this.mainMgr = GameObject.FindObjectOfType<MainMgr>();
		this.player = GameObject.FindObjectOfType<Player>();
		
		this._renderer = GetComponent<Renderer>();
		this._spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		// Position, rotation and flip are captured here, so the panel later receives these
		// wake-time values even if SetFlipX or SetFlipY changes the sprite afterwards.
		this.position_org = this.transform.position;
		this.z = this.transform.localEulerAngles.z;
		this.flipX = this._spriteRenderer.flipX;
		this.flipY = this._spriteRenderer.flipY;

		// Animator
		Animator animator = gameObject.GetComponent<Animator>();
		// A missing or a disabled Animator both count as no animation; the result is passed to the
		// panel on click.
		if(!animator || !animator.enabled){
			this.isAnimator = false;
		}

		bool flag = true;
		// 解除フラグ＆解除フラグ数の記載で存在可否が変化するように
		if(flag && condition_flag != 0 && condition_flag_expression != string.Empty){
			int f = condition_flag;
			string e = condition_flag_expression;
			int num = condition_flag_num;
			if(e == "<"){
				flag = this.mainMgr.flag[f] < num;
			}else if(e == "<="){
				flag = this.mainMgr.flag[f] <= num;
			}else if(e == "=="){
				flag = this.mainMgr.flag[f] == num;
			}else if(e == ">="){
				flag = this.mainMgr.flag[f] >= num;
			}else if(e == ">"){
				flag = this.mainMgr.flag[f] > num;
			}
		}
		// The item check is skipped once the flag check has failed, so either failure removes the
		// object.
		if(flag && condition_item_id != 0 && condition_item_expression != string.Empty){
			int f = condition_item_id;
			string e = condition_item_expression;
			int num = condition_item_num;
			if(e == "<"){
				flag = this.mainMgr.num_item[f] < num;
			}else if(e == "<="){
				flag = this.mainMgr.num_item[f] <= num;
			}else if(e == "=="){
				flag = this.mainMgr.num_item[f] == num;
			}else if(e == ">="){
				flag = this.mainMgr.num_item[f] >= num;
			}else if(e == ">"){
				flag = this.mainMgr.num_item[f] > num;
			}
		}
		if(!flag){
			GameObject.Destroy(this.gameObject);
		}
		
		// On any non-Japanese system the English text replaces message; message2 is not replaced.
		if(Application.systemLanguage != SystemLanguage.Japanese){
			this.message = this.message_en;
		}
	}
	
	// Use this for initialization
	protected virtual void Start () {
	}

	public virtual void SortingLayerChange(string n){
		this._renderer.sortingLayerName = n;
	}

	public void SetImitation(){
		this.isClick = false;
	}
		
	public virtual void SetCode(string ucode){
		this.code = "Chara/" + ucode;
	}

	protected virtual void FixedUpdate(){
	}

	void OnMouseDown(){
		if(isClick && !this.player.isDead && this.mainMgr.isActive && !this.mainMgr.isBattle){
			//フラグをたてる
			if(this.flag_on > 0){
				this.mainMgr.flag[this.flag_on] = 1;
			}

			//タッチ回数に応じて違うセリフ
			this.touch_cnt++;
			// With chara_touch_cnt 2, the first two touches keep message and the third and later
			// show message2; 0 disables the switch. Because message itself is overwritten, the
			// change persists.
			if(this.chara_touch_cnt > 0 && this.chara_touch_cnt < this.touch_cnt){
				this.message = this.message2;

				//フラグをたてる
				if(this.chara_flag_on > 0){
					this.mainMgr.flag[this.chara_flag_on] = 1;
				}
			}

			// Runs before the panel is shown, so an override can change fields the panel then
			// reads.
			this.ClickOther();

			this.mainMgr.ShowHeadRightCommon(this.code,this.name,this.message,this.z,this.flipX,this.flipY,this.isAnimator);
		}
	}

	protected virtual void ClickOther(){
		Sound.PlaySe("se_cat", 12);
	}
	
	public void SetFlipX(bool flag){
		this._spriteRenderer.flipX = flag;
	}

	public void SetFlipY(bool flag){
		this._spriteRenderer.flipY = flag;
	}

	public void DestroyAnimator(){
		// Animator
		Animator animator = gameObject.GetComponent<Animator>();
		if(animator && animator.enabled){
			GameObject.Destroy(animator);
		}
	}

}
