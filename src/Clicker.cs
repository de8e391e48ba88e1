/*
 * Direction button that moves the player to the stage's neighbouring floor for its kind (front,
 * back, left or right), triggered by a click, by holding the button down, or by the matching arrow
 * key each frame. Moves happen only while the main manager is active, out of battle and the player
 * alive.
 */
using UnityEngine;

public class Clicker : MonoBehaviour {
	private MainMgr mainMgr;
	protected Player player;
	private Stage stage;

	public string kind = string.Empty;

	private int moveTimer;

	// Use this for initialization
	void Awake () {
		this.mainMgr = GameObject.FindObjectOfType<MainMgr>();
		this.player = GameObject.FindObjectOfType<Player>();
		this.stage = GameObject.FindObjectOfType<Stage>();

		this.moveTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// エミュレータでのキーボードイベント
		switch (this.kind)
		{
			case "front":
				// A held key calls ExecMove on every frame, without going through the hold timer.
				if (Input.GetKey ("up")) {
					this.ExecMove();
				}
				break;
			case "back":
				if (Input.GetKey ("down")) {
					this.ExecMove();
				}
				break;
			case "left":
				if (Input.GetKey ("left")) {
					this.ExecMove();
				}
				break;
			case "right":
				if (Input.GetKey ("right")) {
					this.ExecMove();
				}
				break;
			default:
			break;
		}

		if(Input.GetKey(KeyCode.RightArrow)){
			print("右矢印キーが押されている");
		}
	}

	void FixedUpdate(){
		if(this.moveTimer > 0){
			if(!this.player.isDead && this.mainMgr.isActive && !this.mainMgr.isBattle){
				this.moveTimer++;

				// Holding repeats the move every 21 minus skill[4] physics steps. Example: with
				// skill[4] of 1 the timer, started at 1, first reaches 20 after 19 steps and then
				// fires every 20 steps.
				if(this.moveTimer % (21-this.player.skill[4]) == 0){
					this.ExecMove();
				}
			}else{
				// Leaving the playable state cancels the hold, so it does not resume afterwards.
				this.moveTimer = 0;
			}
		}
	}

	void OnMouseUp (){
		//移動処理中止
		this.moveTimer = 0;
	}

	void OnMouseDown (){
		Debug.Log("mousedown");

		if(!this.player.isDead && this.mainMgr.isActive && !this.mainMgr.isBattle){
			this.ExecMove();
			//押しっぱなしで連続移動
			this.moveTimer = 1;
		}
	}

	private void ExecMove(){
		Debug.Log("moveTimer = " + this.moveTimer);

		if(!this.player.isDead && this.mainMgr.isActive && !this.mainMgr.isBattle){
			string code = string.Empty;
			string icon = string.Empty;
			bool isFlag = false;
			switch (this.kind){
				case "front":
					isFlag = this.stage.isFront;
					// next_floor is written before the isFlag check, even when the move is then
					// refused.
					this.mainMgr.next_floor = this.stage.move_front;
					icon = "IconFront";
					code = "front";
					break;
				case "back":
					isFlag = this.stage.isBack;
					this.mainMgr.next_floor = this.stage.move_back;
					Debug.Log(this.mainMgr.next_floor);
					icon = "IconBack";
					code = "back";
					break;
				case "left":
					isFlag = this.stage.isLeft;
					this.mainMgr.next_floor = this.stage.move_left;
					icon = "IconLeft";
					code = "front";
					break;
				case "right":
					isFlag = this.stage.isRight;
					this.mainMgr.next_floor = this.stage.move_right;
					icon = "IconRight";
					code = "front";
					break;
				default:
					break;
			}

			//フロア的に移動可能かどうか
			if(isFlag){
				//●SE
				Sound.PlaySe("se_move", 21);
				//アイコン表示
				this.mainMgr.DispIcon(icon);
				//移動
				this.mainMgr.Move(code);
			}
		}
	}
}
