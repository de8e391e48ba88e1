/*
 * Removes its object on wake when a progress flag in the main manager satisfies the configured
 * comparison, the reverse of Chara, which keeps itself on a match.
 */
using UnityEngine;

public class FlagDestroy : MonoBehaviour {
	//ゲーム進行フラグの値による存在可否の判定
	public string condition_flag_expression = string.Empty;
	public int condition_flag;
	public int condition_flag_num;
	protected MainMgr mainMgr;

	void Awake () {
		this.mainMgr = GameObject.FindObjectOfType<MainMgr>();
		
		// A flag id of 0 or below, or an empty operator, skips the test and keeps the object; an
		// unrecognised operator leaves flag true and so destroys it.
		if(this.condition_flag > 0 && this.condition_flag_expression != string.Empty){
			bool flag = true;//条件文に含まれてないときはtrue

			int f = this.condition_flag;
			string e = this.condition_flag_expression;
			int num = this.condition_flag_num;
			if(e == "<"){
				flag = this.mainMgr.flag[f] < num;
			}else if(e == "<="){
				flag = this.mainMgr.flag[f] <= num;
			}else if(e == "=="){
				flag = this.mainMgr.flag[f] == num;
			}else if(e == "!="){
				flag = this.mainMgr.flag[f] != num;
			}else if(e == ">="){
				flag = this.mainMgr.flag[f] >= num;
			}else if(e == ">"){
				flag = this.mainMgr.flag[f] > num;
			}

			if(flag){
				GameObject.Destroy(this.gameObject);
			}
		}
	}
}
