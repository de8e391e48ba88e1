/*
 * Destroys its own game object when OnAnimationFinish is called, for example from an animation
 * event.
 */
using UnityEngine;



public class Slash : MonoBehaviour
{
    public void OnAnimationFinish()
    {
        Destroy(this.gameObject);
    }
}
