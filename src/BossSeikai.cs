/*
 * Runs a boss with its own per-frame Update that finds ground, picks its collision layer,
 * dispatches the state methods, drives its animator and moves the character controller, pinning z
 * to 0 on the front line. Its ranged attack throws the m_isaBullet object through shotIsa, which
 * BossSeikaiEvent forwards along with animation and visibility calls for the m_isa object. Damage
 * recalls the thrown object and waits for it before showing m_isa again, and a dummy copy destroys
 * itself once its master boss has no HP.
 */
using UnityEngine;



/// <summary>
/// 敵ボスキャラ制御 - 聖界.
/// </summary>
public class BossSeikai : BossBase
{
	/// <summary>
	/// m_isa is stepped each frame in Update, shown again in stateDamage and toggled by
	/// BossSeikaiEvent; m_isaBullet is thrown by shotIsa and waited on in ea_SHOT_01 and
	/// stateDamage.
	/// </summary>
	[SerializeField]
	protected BossSeikaiIsa m_isa;

	/// <summary>
	/// 移動玉.
	/// </summary>
	[SerializeField]
	protected BulletIsa m_isaBullet;



	/// <summary>
	///	更新処理.
	/// </summary>
	void Update()
	{
		m_cameraIn = calcCameraIn();

		// Outside the camera nothing runs, including the animator and movement.
		if( m_cameraIn == false ){
			return;
		}

		m_deltatime = StTime.DELTA_TIME;

		m_isGround = m_cc.isGrounded;
		m_isGroundRay = false;
		if (m_isGround == false)
		{
			// When the controller reports no ground, a 0.1 unit downward line against the ground
			// layers still counts as ground, and m_isGroundRay marks that case for stateDeath.
			if (Physics.Linecast(m_transform.position, m_transform.position - m_transform.up * 0.1f, 1 << LayerManager.GROUND_THROUGH | 1 << LayerManager.GROUND))
			{
				m_isGround = true;
				m_isGroundRay = true;
			}
		}

		// An invincible layer is never overwritten here; otherwise grounded bosses use ENEMY and
		// airborne ones use ENEMY_AIR_DOWN whether rising or falling.
		if( gameObject.layer != LayerManager.INVINCIBLE ){
			if( m_isGround == true ){
				gameObject.layer = LayerManager.ENEMY;
			} else if( m_move.y > 0 ){
				// 上に移動中.
				gameObject.layer = LayerManager.ENEMY_AIR_DOWN;
			} else {
				// 下に移動中.
				gameObject.layer = LayerManager.ENEMY_AIR_DOWN;
			}
		}

		// Only the normal state runs enemy actions.
		switch (m_state) {
		case STATE.NORMAL:	//ステート[ノーマル].
			stateNormal();
			execEnemyAction();
			break;
		case STATE.DAMAGE:	//ステート[ダメージ].
			stateDamage();
			break;
		case STATE.DEATH:	//ステート[死亡].
			stateDeath();
			break;
		case STATE.EVENT:	//ステート[バトルイベント中].
			stateEvent();
			break;
		}
			
		m_animator.SetFloat("moveX", m_move.x);
		m_animator.SetFloat("moveY", m_move.y);
		m_animator.SetFloat("moveZ", m_move.z);
		m_animator.SetBool("isGround", m_isGround);
		m_animator.SetBool("lineFront", m_lineFront);
		// The animator and m_isa are stepped by hand with the same delta so they stay in time.
		m_animator.Update(StTime.DELTA_TIME);
		m_isa.updateAnim(StTime.DELTA_TIME);

		if (m_cc.enabled == true) {
			m_cc.Move(m_move * StTime.DELTA_TIME);
		}
		m_position = m_transform.position;
		// Movement on the front line can drift in z, so z is forced back to 0 after each move.
		if(m_lineFront == true ){
			// 手前
			m_position.z = 0;
			m_transform.position = m_position;
		}

		m_center = m_position;
		m_center.y += m_centerHeight;
	}

	/// <summary>
	/// ステート ノーマル.
	/// </summary>
	public override void stateNormal()
	{
		base.stateNormal();
		// A dummy whose master boss has no HP unregisters, destroys its thrown object and itself,
		// and skips the damage checks.
		if (m_dummyFlag == true &&
			m_masterBoss.getHpNow() <= 0) {
			regist(false);
			if (m_isaBullet != null) {
				Destroy(m_isaBullet.gameObject);
			}
			Destroy(gameObject);
			return;
		}

		// Damage starts under the same rule as the other bosses: past the weaken threshold or
		// stunned, while grounded and not invincible.
		if (checkDamageMotionPossible() == true) {
			if (m_nextWeakenHp >= getHpNow() || m_damageAttribute == DamageAttribute.STUN) {
				m_state = STATE.DAMAGE;
			}
		}
		m_damageAttribute = 0;
	}



	/// <summary>
	/// ステート ダメージ.
	/// </summary>
	public override void stateDamage()
	{
		// 当たり判定OFFなら攻撃を受けない.
		if (m_cc.enabled == false) {
			return;
		}

		m_move.x = 0;
		m_move.y = 0;
		m_move.z = 0;

		switch (m_phaseDamage) {
		case 0:
			// アニメ再生
			m_animator.Play("damage_01", 0, 0f);

			// 玉引き戻す.
			m_isaBullet.comeBack();
			m_phaseDamage++;
			break;

		case 1:
			if (m_isaBullet.checkReturn() == true) {
				// 出現.
				m_isa.gameObject.SetActive(true);
				m_phaseDamage++;
			}
			break;

		case 2:
			// 害フェーズ 0.
			m_time_damage = 1f;
			if (0 < getHpNow()) {
				m_time_damage = getDamageTime();
			}
			GameSceneManager.playVoice(getVoiceDamage());
			m_phaseDamage++;
			break;
		case 3:
			// 害フェーズ 2.
			m_time_damage -= m_deltatime;
			if (m_time_damage <= 0) {
				// When the timer ends, zero HP leads to death; otherwise the boss returns to
				// normal with a new threshold and its next action.
				if (0 == getHpNow()) {
					m_state = STATE.DEATH;
				} else {
					resetAnim();
					m_state = STATE.NORMAL;
					changeNextWeakenHp();
					shiftDmageNextAction();
				}
				m_phaseDamage = 0;
			}
			break;
		}
	}



	/// <summary>
	/// ステート 死亡.
	/// </summary>
	public override void stateDeath()
	{
		float gravity = m_gravity;

		m_move.x = 0;
		if (m_isGround == true && m_isGroundRay == false) {
			m_move.y = 0;
		}
		m_move.y -= gravity * m_deltatime;
		m_move.z = 0;

		switch (m_phaseDeath) {
		case 0:
			// 許フェーズ 0.
			GameSceneManager.killCountAdd(1);
			GameSceneManager.m_spiritManager.createMoney(getSpirit(), m_center, true, m_breakTimeComboCount);


			// 削除.
			regist(false);

			// With m_anotherBossFlag the down motion is skipped: phase 50 plays smoke, 51 advances
			// the event with a 3 second outside wait, and 52 destroys the object.
			if( m_anotherBossFlag == true ){
				// 別の演出へ.
				m_phaseDeath = 50;
				break;
			} else {
				// レイヤー変更.
				gameObject.layer = LayerManager.INVINCIBLE;

				m_animator.Play("down_01", 0, 0f);

				m_phaseDeath++;
			}
			break;
		case 1:
			// 許フェーズ 1.
			// 終り.
			if (m_downFinish == true) {
				// The phase moves past 1, so the event is advanced only once.
				m_phaseDeath++;
				if (m_eventEnemyFlag == true) {
					// バトルイベント.
					GameSceneManager.m_eventManager.removeActionEventChara(this);
					GameSceneManager.m_eventManager.eventNextOrder();
				}
			}
			break;

		case 50:
			// フェーズ 50.
			EffectManager.playOneShot(EffectManager.SMOKE, m_position);
			m_phaseDeath++;
			break;
		case 51 :
			// フェーズ 51.
			// バトルイベント.
			if (m_eventEnemyFlag == true) {
				GameSceneManager.m_eventManager.setWaitTimeOutside(3f);
				GameSceneManager.m_eventManager.removeActionEventChara(this);
				GameSceneManager.m_eventManager.eventNextOrder();
			}
			m_phaseDeath++;
			break;
		case 52:
			// フェーズ 52.
			// 破棄.
			Destroy(gameObject);
			break;
		}
	}


	/// <summary>
	/// ダメージモーションできるかチェック.
	/// </summary>
	/// <returns><c>true</c>, if damage motion possible was checked, <c>false</c> otherwise.</returns>
	public override bool checkDamageMotionPossible()
	{
		if (gameObject.layer == LayerManager.INVINCIBLE) {
			// あたらないようす.
			return false;
		}

		if (m_isGround == false) {
			// 地面にいない.
			return false;
		}

		return true;
	}



	/// <summary>
	/// 飛ばす.
	/// </summary>
	public void shotIsa()
	{
		float speed = getSpeedBullet1();
		Vector3 scale = m_scale;
		// Aim is taken in the x-y plane from m_isa to the player's center. If it points behind the
		// facing, it becomes straight ahead; facing right with aim (-0.6, 0.8) gives (1, 0).
		Vector3 from = m_isa.transform.position;
		Vector3 to = GameSceneManager.m_player.getCenter();
		from.z = 0;
		to.z = 0;
		Vector3 v = to - from;
		v.Normalize();
		if (scale.x > 0) {
			if (v.x < 0) {
				v.x = 1;
				v.y = 0;
			}
		} else {
			if (v.x > 0) {
				v.x = -1;
				v.y = 0;
			}
		}
		m_isaBullet.setup(m_isa.transform.position, v, speed, getPowAdd());
	}



	/// <summary>
	/// 伊邪那美を取得.
	/// </summary>
	/// <returns>The isa.</returns>
	public BossSeikaiIsa getIsa()
	{
		return m_isa;
	}



	/// <summary>
	/// ブーメランを取得.
	/// </summary>
	/// <returns>The isa bullet.</returns>
	public BulletIsa getIsaBullet()
	{
		return m_isaBullet;
	}



	/// <summary>
	/// 行動０２　地上ファイアー.
	/// </summary>
	public override void ea_ATTACK_02()
	{
		// The ground fire only progresses while grounded.
		if (m_isGround == false) {
			return;
		}

		switch (m_eaPhase) {
		// フェーズ 0.
		case 0:
			m_animator.Play("attack_02", 0, 0f);
			m_eaPhase++;
			break;



		// フェーズ 1.
		// 終了待つ.
		case 1:
			if (checkIdleMotion() == true) {
				// 待機にいけばこのステイトは終り.
				m_eaShitNext = true;
			}
			break;
		}
	}




	/// <summary>
	/// 行動０１.
	/// </summary>
	public override void ea_SHOT_01()
	{
		if (m_flying == false && m_isGround == false) {
			return;
		}

		switch (m_eaPhase) {

		// フェーズ 0.
		// 地上の見極め.
		case 0:
			// The front line plays shot_01 and the back line shot_02.
			if (m_position.z <= 0) {
				// 手前.
				m_animator.Play("shot_01", 0, 0f);
			} else {
				// 奥.
				m_animator.Play("shot_02", 0, 0f);
			}
			m_eaPhase++;
			break;


		// フェーズ 1.
		// 終了待つ.
		case 1:
			if (checkIdleMotion() == true) {
				m_eaPhase++;
			}
			break;


		// フェーズ 2.
		// 返って来るまで待つ.
		case 2:
			// The action ends only after the thrown object has come back.
			if (m_isaBullet.checkReturn() == true) {
				m_eaShitNext = true;
			}
			break;
		}
	}




	// ------------------------------------------------------------.
	/// <summary>
	/// ランダム１.
	/// </summary>
	public override void ea_RANDOM_01()
	{
		if (m_flying == false && m_isGround == false) {
			return;
		}

		m_eaNow = new EnemyActionData();
		// Range(0, 5) gives 0 to 4, so ATTACK_02 is chosen for 0 and 1 (2 in 5) and SHOT_01
		// otherwise (3 in 5).
		int r = UnityEngine.Random.Range(0, 5);
		if (r < 2) {
			m_eaNow.m_command = EnemyActionData.COMMAND.ATTACK_02;
		} else {
			m_eaNow.m_command = EnemyActionData.COMMAND.SHOT_01;
		}
		m_eaBreak = false;
	}



}



/// <summary>
/// 敵ボスキャラのイベント制御.
/// </summary>
public class BossSeikaiEvent : EnemyEventBase
{
	
	/// <summary>
	/// パラメタアタックセット.
	/// </summary>
	public override void setParam_Attack(int paramIndex)
	{
		// Copies attack parameter paramIndex, plays its sounds, flips the push-back when facing
		// left, adds the power bonus and gives it to the collision.
		AttackParam ap = new AttackParam();
		ap.setup(m_apList[paramIndex]);
		GameSceneManager.playSe(ap.m_swingSe);
		GameSceneManager.playVoice(ap.m_voice);

		// 後ろを向いていたら反転.
		if (m_charaBase.getScale().x < 0) {
			ap.m_pushBack.x *= -1;
		}

		// 追加威力を加算.
		ap.m_damage += m_charaBase.getPowAdd();

		m_attackCollision.setAttackParam(ap);
	}




	/// <summary>
	/// 伊邪那美連動.
	/// </summary>
	public void linkAnim(string name)
	{
		// The cast assumes the owning character is a BossSeikai.
		BossSeikaiIsa isa = ((BossSeikai)m_charaBase).getIsa();
		isa.linkAnim(name);
	}



	/// <summary>
	/// 伊邪那美を見せるか.
	/// </summary>
	public void isaShow(int flag)
	{
		BossSeikaiIsa isa = ((BossSeikai)m_charaBase).getIsa();
		// 0 hides m_isa and any other value shows it.
		isa.gameObject.SetActive(flag == 0 ? false : true);
	}



	/// <summary>
	/// ブーメラン飛ばす.
	/// </summary>
	public void shotIsa()
	{
		((BossSeikai)m_charaBase).shotIsa();
	}

}
