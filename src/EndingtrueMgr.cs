/*
 * Plays the true ending as a timed slideshow after setting volume and starting its music. Awake
 * applies the saved sound setting and starts the BGM, Start launches the Kamishibai coroutine, and
 * the coroutine instantiates twelve numbered image prefabs and a final one in turn, waiting each
 * image's own aliveTimer before setting its status to 999. On Android and iPhone it then asks the
 * player for a store review before returning to the title scene; elsewhere it returns straight
 * away.
 */
using UnityEngine;
using System.Collections;

public class EndingtrueMgr : MonoBehaviour {

	private int tAnim = 60;

	// Use this for initialization
	void Awake () {
		// A missing is_sound key defaults to 1, so sound is on unless the player has saved it as
		// off.
		bool isSound = PlayerPrefs.GetInt("is_sound",1) == 1;
		if(isSound){
			AudioListener.volume = 1.0F;
		}else{
			AudioListener.volume = 0.0F;
		}

		Sound.LoadBgm("bgm_endingtrue","bgm_endingtrue");
		Sound.PlayBgm("bgm_endingtrue",false);
	}
	
	// Start is called before the first frame update
	void Start () {
		// Started by name, so renaming Kamishibai without updating this string stops the sequence
		// from running.
		StartCoroutine("Kamishibai");
	}

	// Update is called once per frame
	void Update () {
	}

	private IEnumerator Kamishibai(){
		// Each image is preceded by a 1 s gap and the final image by 3 s, with 3 s more after it,
		// so the total run is 18 s plus the sum of all thirteen aliveTimer values; at 5 s each
		// that is 65 + 18 = 83 s.
		yield return new WaitForSeconds(1f);

		GameObject objImage;
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage1");
		GameObject obj = GameObject.Instantiate(objImage);
		EndingtrueImage objClass;
		objClass = obj.GetComponent<EndingtrueImage>();
		// The display time comes from the freshly created instance, so each prefab sets how long
		// it stays up.
		yield return new WaitForSeconds(objClass.aliveTimer);
		// Status 999 is written only once the wait ends; what the image does with it is handled by
		// EndingtrueImage.
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage2");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage3");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage4");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage5");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage6");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage7");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage8");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage9");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage10");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage11");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(1f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImage12");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(3f);
		objImage = (GameObject)Resources.Load("Prefabs/Endingtrue/EndingtrueImageFin");
		obj = GameObject.Instantiate(objImage);
		objClass = obj.GetComponent<EndingtrueImage>();
		yield return new WaitForSeconds(objClass.aliveTimer);
		objClass.status = 999;

		yield return new WaitForSeconds(3f);

		// Only mobile players see the review prompt; other platforms skip the dialog.
		if((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)){
			string descriptionStr = "Thank you for playing.Please give me the app review!";
			// The English message stays unless the device language is Japanese.
			if(Application.systemLanguage == SystemLanguage.Japanese){
				descriptionStr = "最後までプレイしていただきありがとうございます。もしよろしければこのアプリのレビューをお願いします！";
			}
			DialogManager.Instance.SetLabel("Yes","No","Close");
			// The callback receives true for Yes and false for No; either way it ends by calling
			// GoTitle, so the scene changes only once the player answers.
			DialogManager.Instance.ShowSelectDialog(descriptionStr, result => {
				if(result){
		            //Yesが押された時の処理
					if(Application.platform == RuntimePlatform.Android){
						// The store page opened matches the running platform; no URL opens on No.
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clickercave");
					}else if(Application.platform == RuntimePlatform.IPhonePlayer){
						Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id="+"APP_STORE_ID");
					}
				}else{
		            //Noが押された時の処理	
				}
				this.GoTitle();
			});
		}else{
			this.GoTitle();
		}
	}

	/// <summary>
	/// Stops the BGM before loading the Title scene so the ending music does not carry into it.
	/// </summary>
	private void GoTitle(){
		//BGM停止
		Sound.StopBgm();

		Application.LoadLevel("Title");
	}

}
