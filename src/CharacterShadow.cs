/*
 * Turns on shadow casting for this GameObject's SpriteRenderer once, at Start.
 */
using UnityEngine;

public class CharacterShadow : MonoBehaviour {

	// Use this for initialization
	void Start () {

        SpriteRenderer sr = null;

        sr = GetComponent<SpriteRenderer>();
        sr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
    }
}
