/*
 * Relays calls to the CharacterBase given in setup, which must run before any relaying method, and
 * drives the attack collider, effect manager, sounds and camera shake. setParam_Attack builds an
 * AttackParam from the scene's attack table, plays its swing sound, mirrors its push-back to match
 * the character's facing and hands it to the attack collider; collision_attack then starts the
 * attack for a time. Methods whose serialized reference is missing, such as resetAttack or the
 * effect calls, return without doing anything.
 */
using UnityEngine;

public class CharacterEventBase : MonoBehaviour {
	public bool MOVE_FLAG;
    [SerializeField]
	protected AttackCollision m_attackCollision;
	[SerializeField]
	protected BulletManager		m_bullet;
	[SerializeField]
	protected PlayerSetEffectManager	m_peMan;		// エフェクトマネージャ

	protected CharacterBase		m_charaBase;


	public Vector2 MOVE_VELOCITY = new Vector2();

	/// <summary>
	/// Setup the specified c.
	/// </summary>
	/// <param name="c">The character.</param>
	public virtual void setup( CharacterBase c ) {
		m_charaBase = c;
	}

	public virtual void setLayer( int layer ) {
		gameObject.layer = layer;
	}

	public void resetAnim() {
		m_charaBase.resetAnim();
	}

	public virtual void resetAttack() {
		if (m_attackCollision == null) {
			return;
		}
		
		m_attackCollision.reset();
	}
	
	public virtual void setParam_Attack(int paramIndex) {
		AttackParam ap = new AttackParam();
		// paramIndex selects the entry in the scene's shared attack parameter list; a fresh
		// AttackParam is filled from it so each call works on its own object.
		ap.setup(GameSceneManager.m_paramManager.m_listAttackParam[paramIndex]);
		
		GameSceneManager.playSe(ap.m_swingSe);
		
		// Negative scale x means facing left, so the push-back is mirrored, for example 2 becomes
		// -2.
		if (m_charaBase.getScale().x < 0) {
			ap.m_pushBack.x *= -1;
		}
		
		m_attackCollision.setAttackParam(ap);
	}

	public virtual void collision_attack(float time) {
		m_attackCollision.attack(time);
	}

	public GameObject getAttackTarget() { return m_attackCollision.getTarget();	}

	public virtual void combo_enable(int flag) { m_charaBase.combo_enable(flag);	}

	public virtual void sp_enable(float time) { m_charaBase.sp_enable(time);	}

	/// <summary>
	/// The int flag widens to the float parameter of CharacterBase.cancelAttack.
	/// </summary>
	public virtual void cancelAttack(int flag) { m_charaBase.cancelAttack(flag); }

	// エフェクト再生(くっつき型)
	public virtual void ef_playAttache(PlayerSetEffectManager.EF_ID id) {
		if (m_peMan == null) {
			return;
		}
		
		m_peMan.oneShot(id);
	}
	
	// エフェクト再生(くっつき型)
	public virtual void ef_playAttacheInt(int id) { 
		if (m_peMan == null) {
			return;
		}
		
		m_peMan.oneShot(id); 
	}

	// エフェクトキャンセル(ループ型)
	public virtual void ef_stopAll() {
		if (m_peMan == null) {
			return;
		}
		
		m_peMan.stopForcedAll();
	}

	/// <summary>
	/// ショット処理
	/// </summary>
	public virtual void shot(int id) { /* do nothing */ }

	/// <summary>
	/// 下降百烈拳アクションイベント
	/// </summary>
	public virtual void downSmash(AttackParam ap) { /* do nothing */ }



	/// <summary>
	/// X方向の移動をリセットする
	/// </summary>
	/// <param name="x"></param>
	public virtual void resetMoveX(float x) { m_charaBase.resetMoveX(x); }

	/// <summary>
	/// Y方向の移動をリセットする
	/// </summary>
	/// <param name="y"></param>
	public virtual void resetMoveY(float y) { m_charaBase.resetMoveY(y); }


	/// <summary>
	/// 移動を一時的に停止する
	/// </summary>
	/// <param name="t"></param>
	public virtual void stopMove(float t) { m_charaBase.stopMove(t); }

	/// <summary>
	/// 移動を一時的に減速する
	/// </summary>
	/// <param name="t"></param>
	public virtual void slowMove(float t) { m_charaBase.slowMove(t); }


	public virtual void downFinish() { m_charaBase.downFinish(); }

	public virtual void changeMaterial(int id) { m_charaBase.changeMaterial(id); }

	/// <summary>
	/// カメラを振動させます。
	/// </summary>
	/// <param name="t">T.</param>
	public virtual void shakeCamera(float t) {
		// The second argument to shake is always 5; only the duration comes from the caller.
		GameSceneManager.m_cameraShake.shake(t, 5);
	}


	public virtual void playSe( int id ) {
		GameSceneManager.playSe(id);
	}
}
