/*
 * Forwards hits taken by this character component to the summoned character in m_master, so damage
 * applied here lands on that object instead. It reports itself as always inside the camera view.
 */
using UnityEngine;

public class SummonCharacterDamageAttach : CharacterBase {

    [SerializeField] private SummonCharacterBase m_master;

    //--------------------------------------------------------------//
	void Awake() {}
    //--------------------------------------------------------------//
	void Start () {	}
    //--------------------------------------------------------------//
	void Update (){ }
    //--------------------------------------------------------------//
    void OnDestroy( ){ } 
    //--------------------------------------------------------------//
	public override bool checkCameraIn()
    {
		// Returning true unconditionally means camera-based checks never exclude this object.
		return true;
	}
    //--------------------------------------------------------------//
	public override void damage( AttackParam ap ) {
        // m_master must be assigned in the inspector; if it is null, this throws a
        // NullReferenceException.
        m_master.damage( ap );
    }
}
