using UnityEngine;

//---------------------------------------------------------
//救出キャラクター
// (inferred) a CharacterBase, so that the event command AC_ANIM (CharacterBase.eventAnim) sets
// EVENT_ANIM, which the rescued character plays; m_animator and EVENT_ANIM are CharacterBase's
//---------------------------------------------------------
public class ResucueCharacterBase : CharacterBase
{
}
