/*
 * Exposes StSoundManager.playSe as an instance method so component-bound callers can trigger
 * sounds.
 */
using UnityEngine;

public class StSoundScriptPlayer : MonoBehaviour {
    public void playSe(int id) {
        StSoundManager.playSe(id);
    }
}
