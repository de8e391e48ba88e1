/*
 * Shows a tappable treasure sprite once a tick countdown runs out and the player has been reborn
 * at least once. Tapping it while the main manager is active, out of battle and the player alive
 * opens the ads-treasure view and restarts a longer countdown.
 */
using UnityEngine;

public class AdsTreasure : MonoBehaviour {

	private MainMgr mainMgr;
	private Player player;
	protected Renderer _renderer;
	protected SpriteRenderer _spriteRenderer;
	private long targetTicks;
	private long beforeTicks;
	private bool isActive;

	// Use this for initialization
	void Start () {
		mainMgr = FindObjectOfType<MainMgr>();
		player = FindObjectOfType<Player>();
		_renderer = GetComponent<Renderer>();
		_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		targetTicks = 600000000L; // 開発中は1分
		beforeTicks = System.DateTime.Now.Ticks;
		isActive = false;
		_spriteRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Subtracting the real time elapsed since the last frame keeps the countdown on wall-clock
		// time, whatever the frame rate.
		long afterTicks = System.DateTime.Now.Ticks;
		long diffTicks = afterTicks - beforeTicks;
		beforeTicks = afterTicks;

		targetTicks -= diffTicks;

		// 待ち時間が過ぎていて、転生回数が1以上のとき出現する　それ以外は出現しない
		if(targetTicks <= 0 && player.reborn_num > 0){
			if(!isActive){
				isActive = true;
				_spriteRenderer.enabled = true;
			}
		}else{
			if(isActive){
				isActive = false;
				_spriteRenderer.enabled = false;
			}
		}
	}

	void OnMouseDown(){
		if(mainMgr.isActive && !mainMgr.isBattle && !player.isDead && isActive){
			mainMgr.ShowMAdstreasure();
			targetTicks = 18000000000L; // 開発用に30分に設定中
		}
	}
}
