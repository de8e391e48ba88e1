using UnityEngine;

public class EndingtrueImage : MonoBehaviour {
	public float aliveTimer;
	public int status;
}
