/*
 * Runs one boss through per-frame state methods (normal, damage, death, event) and enemy-action
 * methods, where each ea_ method steps the phase counter m_eaPhase and signals completion by
 * setting m_eaShitNext. The boss stands on a front line at z 0 or a back line at z
 * SASUKE_LINE_BACK_Z, and most actions branch on which line it is on. On the front line ea_SHOT_01
 * shows one of two effect objects, spawns two BossSasukeBunshinBullet instances from prefab 0
 * supplied by BossSasukeEvent, fires them with shotBunshinBullet, then charges along the ground.
 * Each bullet keeps the boss as its master and removes itself from the boss's list through
 * removeBunshinBullet, and deleteEffect tears down effects and bullets when damage begins.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// m_bunshinPos holds two pairs of spawn offsets chosen by m_bunshinType: type 0 uses entries 0 and
/// 1, left and right at height 0.4, and type 1 uses entries 2 and 3, stacked at heights 1.5 and
/// 2.5. m_bunshinEf is indexed by the same type, so it needs at least two entries.
/// </summary>
public class BossSasuke : BossBase
{
	// ----------------------------------------------------------------------
	// 定数.

	/// <summary>
	/// 後ろに移動ときのラインのｚ.
	/// </summary>
	const float SASUKE_LINE_BACK_Z = 3f;

	/// <summary>
	/// 飛び上がったときのY.
	/// </summary>
	const float SASUKE_ROLLING_HEIGHT = 1.8f;

	/// <summary>
	/// 柱の右の配置位置Ｘ.
	/// </summary>
	const float SASUKE_PILLAR_POS_R = 3f;

	/// <summary>
	/// 柱の左の配置位置Ｘ.
	/// </summary>
	const float SASUKE_PILLAR_POS_L = -3f;



	// ----------------------------------------------------------------------
	// メンバ.

	/// <summary>
	/// 最大ショット回数.
	/// </summary>
	int m_shotCountMax = 5;

	/// <summary>
	/// 最大じかん.
	/// </summary>
	float m_shotIntervalMax = 0.3f;

	/// <summary>
	/// ショット回数.
	/// </summary>
	int m_shotCount = 0;

	/// <summary>
	/// ショットカウント.
	/// </summary>
	float m_shotInterval = 0;

	/// <summary>
	/// 分身のタイプ(0:上から、1:下から).
	/// </summary>
	int m_bunshinType = 0;

	/// <summary>
	/// 分身タイマー.
	/// </summary>
	float m_bunshinTime = 0;

	/// <summary>
	/// 攻撃前の分身位置.
	/// </summary>
	Vector3[] m_bunshinPos = new Vector3[4]{
		new Vector3(-1.2f, 0.4f, 0.0f),
		new Vector3( 1.2f, 0.4f, 0.0f),
		new Vector3( 0.0f, 1.5f, 0.0f),
		new Vector3( 0.0f, 2.5f, 0.0f),
	};

	/// <summary>
	/// 管理オブジェ.
	/// </summary>
	[SerializeField]
	List<GameObject> m_bunshinEf;

	/// <summary>
	/// 自機狙い打ち玉リスト.
	/// </summary>
	List<BossSasukeBunshinBullet> m_bunshinBullet = new List<BossSasukeBunshinBullet>();

	/// <summary>
	/// 移動アタック用移動目標ベクトル.
	/// </summary>
	Vector3 m_attackMoveAim;



	// ----------------------------------------------------------------------
	/// <summary>
	/// カメラの範囲内？.
	/// </summary>
	public override bool calcCameraIn()
	{
		// Reports the boss as inside the camera range whatever its position.
		return true;
	}



	// ------------------------------------------------------------.
	// ステートノーマル.

	public override void stateNormal()
	{
		// After the base processing, the boss enters the damage state only when a damage motion is
		// allowed and either HP has fallen to or below the m_nextWeakenHp threshold or the last
		// hit carried the stun attribute.
		base.stateNormal();

		if (checkDamageMotionPossible() == true) {
			if (m_nextWeakenHp >= getHpNow() || m_damageAttribute == DamageAttribute.STUN) {
				m_state = STATE.DAMAGE;
			}
		}
		// Cleared every frame, so a stun only counts in the frame it is seen; a stun taken while
		// airborne or invincible is dropped.
		m_damageAttribute = 0;
	}



	// ------------------------------------------------------------.
	// ステートダメージ.

	public override void stateDamage()
	{
		// 当たり判定OFFなら攻撃を受けない.
		if (m_cc.enabled == false) {
			// With the collider off the damage phase does not advance, so the boss stays in the
			// damage state until it is enabled again.
			return;
		}

		// Movement is zeroed on every damage frame so the boss stands still for the whole
		// reaction.
		m_move.x = 0.0f;
		m_move.y = 0.0f;
		m_move.z = 0.0f;

		switch (m_phaseDamage) {
		// Phase 0 stops all effects, hides both effect objects and ends any bullets still held by
		// this boss, then resets the attack state so an interrupted action leaves nothing active.
		case 0:
			// 害フェーズ 0.
			deleteEffect();
			m_charaEvent.resetAttack();
			m_phaseDamage++;
			break;
		case 1:
			// 害フェーズ 1.
			m_time_damage = 1f;
			// A killing blow keeps the fixed 1 second; getDamageTime is used only while HP
			// remains.
			if (0 < getHpNow()) {
				m_time_damage = getDamageTime();
			}
			GameSceneManager.playVoice(getVoiceDamage());
			m_animator.Play("damage_01", 0, 0f);
			m_phaseDamage++;
			break;
		case 2:
			// 害フェーズ 2.
			m_time_damage -= m_deltatime;
			// When the timer runs out, zero HP leads to death; otherwise the boss returns to
			// normal, moves its weaken threshold on and picks its next action. Resetting
			// m_phaseDamage lets the next damage start again at phase 0.
			if (m_time_damage <= 0) {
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

		resetAutoAttack();
	}



	// ------------------------------------------------------------.
	// ステート死亡.

	public override void stateDeath()
	{
		// Gravity builds up m_move.y every frame; y is reset first only when the controller itself
		// reports ground, so ground found only by the raycast keeps pulling the body down.
		float gravity = m_gravity;

		m_move.x = 0;
		if (m_isGround == true && m_isGroundRay == false) {
			m_move.y = 0;
		}
		m_move.y -= gravity * m_deltatime;
		m_move.z = 0;

		// Phase 0 zeroes all movement after the gravity step above, so the boss does not drift in
		// the frame it is unregistered and made invincible.
		switch (m_phaseDeath) {
		case 0:
			// 許フェーズ 0.

			regist(false);
			setLayer(LayerManager.INVINCIBLE);

			m_move.x = 0.0f;
			m_move.y = 0.0f;
			m_move.z = 0.0f;

			m_phaseDeath++;
			break;
		case 1:
			// 許フェーズ 1.
			GameSceneManager.killCountAdd(1);

			// Rewards are granted once, because the phase advances right after.
			GameSceneManager.m_spiritManager.createMoney(getSpirit(), m_center, true, m_breakTimeComboCount);


			// ダウンさせる.
			eventDir(-1.0f);

			m_animator.Play("down_01", 0, 0f);

			m_phaseDeath++;
			break;
		case 2:
			// 許フェーズ 2.
			// 終り.
			if (m_downFinish == true) {
				// The phase moves to 3, which no case handles, so the event order advances only
				// once after the down motion finishes.
				m_phaseDeath++;
				if (m_eventEnemyFlag == true) {
					// バトルイベント.
					GameSceneManager.m_eventManager.eventNextOrder();
				}
			}
			break;
		}
	}



	// ------------------------------------------------------------.
	// シフトバトルイベント.

	public override void shiftEvent(bool flag)
	{
		// Inactive bosses ignore event changes, so they are not put back into a state.
		if( gameObject.activeSelf == false ){
			return;
		}

		if (flag == true) {
			m_state = STATE.EVENT;
		} else {
			m_state = STATE.NORMAL;
		}
		// The wait flag is cleared both when entering and when leaving an event.
		m_eventEnemyWait = false;
	}



	// ------------------------------------------------------------.
	// ダメージモーションできるかチェック.


	/// <summary>
	/// ダメージモーションできるかチェック.
	/// </summary>
	/// <returns><c>true</c>, if damage motion possible was checked, <c>false</c> otherwise.</returns>
	public override bool checkDamageMotionPossible()
	{
		// A damage motion needs the boss to be both hittable and on the ground; false here also
		// blocks stun in stateNormal.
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
	/// 移動アタック.
	/// </summary>
	public override void ea_ATTACK_02()
	{
		// The jump and fall move at 40% of the parameter speed, applied to each axis of the aim
		// vector and to the horizontal chase.
		float speedRolling = m_param.m_speed * 0.4f;

		switch (m_eaPhase) {
		// On the front line the action ends at once. From the back line the aim points to the same
		// x at height 1.8 and z 1.5; from (x, 0, 3) that is (0, 1.8, -1.5), about (0, 0.768,
		// -0.640) once normalized.
		case 0:
			// フェーズ 0.
			// カスケードにあったら飛ぶ.
			if (m_position.z <= 0) {
				// 待機に移行.
				m_eaShitNext = true;
			} else {
				// 反対方向に飛ぶ.
				m_attackMoveAim = new Vector3(m_position.x, SASUKE_ROLLING_HEIGHT, SASUKE_LINE_BACK_Z/2) - m_position;
				m_attackMoveAim.Normalize();
				GameSceneManager.playVoice(907);

				// m_flying stays true until landing, which lets ea_SHOT_01's ground guard pass
				// while in the air.
				m_flying = true;
				m_animator.Play("attack_02", 0, 0f);
				m_eaPhase++;
			}
			break;
		case 1:
			// フェーズ 1.
			m_move.x = 0.0f;
			// x speed follows the player's side each frame and is 0 when there is no player, while
			// y and z follow the fixed aim.
			if (GameSceneManager.m_player != null) {
				if (GameSceneManager.m_player.getCenter().x > m_position.x) {
					m_move.x = 1.0f;
				} else {
					m_move.x = -1.0f;
				}
			}
			m_move.x = m_move.x * speedRolling;

			m_move.y = m_attackMoveAim.y * speedRolling;
			m_move.z = m_attackMoveAim.z * speedRolling;
			// At the peak the aim is recomputed toward (x, 0, 0); from (x, 1.8, 1.5) that is about
			// (0, -0.768, -0.640).
			if (m_position.y >= SASUKE_ROLLING_HEIGHT) {
				// 反対方向に落ちる.
				m_attackMoveAim = new Vector3(m_position.x, 0, 0) - m_position;
				m_attackMoveAim.Normalize();

				m_eaPhase++;
			}
			break;
		case 2:
			// 落下フェーズ.
			m_move.x = 0.0f;
			if (GameSceneManager.m_player != null) {
				if (GameSceneManager.m_player.getCenter().x > m_position.x) {
					m_move.x = 1.0f;
				} else {
					m_move.x = -1.0f;
				}
			}
			m_move.x = m_move.x * speedRolling;

			m_move.y = m_attackMoveAim.y * speedRolling;
			m_move.z = m_attackMoveAim.z * speedRolling;
			// Landing is taken as either y reaching 0 or z reaching the front line, whichever
			// comes first; both snap to (x, 0, 0) and register the front line.
			if (m_position.y <= 0) {
				reRegistLineF();
				setPosition(new Vector3(m_position.x, 0, 0));
				m_flying = false;
				m_animator.Play("attack_02_02", 0, 0f);
				m_eaPhase++;
			} else if( m_position.z <= 0 ){
				reRegistLineF();
				setPosition(new Vector3(m_position.x, 0, 0));
				m_flying = false;
				m_animator.Play("attack_02_02", 0, 0f);
				m_eaPhase++;
			}
			break;
		case 3:
			// フェーズ 3.
			if (checkIdleMotion() == true) {
				// 待機にいけばこのステイトは終り.
				m_eaShitNext = true;
			}
			break;
		}
	}



	/// <summary>
	/// 打ち玉.
	/// </summary>
	public override void ea_SHOT_01()
	{
		// While neither flying nor grounded the action makes no progress, so phases resume only
		// after landing.
		if (m_flying == false && m_isGround == false) {
			return;
		}

		switch (m_eaPhase) {
		case 0:
			// フェーズ 0.

			// エリアを検知して遠いなら突撃.
			if (m_position.z <= 0) {
				// Phase 100 and up is the front-line split attack; phase 200 and up is the
				// back-line repeated shot.
				m_eaPhase = 100;
			} else {
				m_eaPhase = 200;
			}
			break;

		// Random.Range with integers excludes the upper bound, so the type is 0 or 1 with equal
		// chance.
		case 100:
			// フェーズ 100.
			// 分身の玉を用意

			m_bunshinType = UnityEngine.Random.Range( 0 , 2 );

			m_eaPhase = 110;
			break;

		case 110:
			// フェーズ 110.
			// 分身を出す.
			GameSceneManager.playVoice(908);

			// The effect object for the chosen type is shown for the 2 second wait of phase 111
			// and hidden again in phase 112.
			m_animator.Play("bunshin_01", 0, 0f);
			m_bunshinEf[m_bunshinType].SetActive(true);
			m_bunshinTime = 0;

			m_eaPhase++;
			break;

		case 111:
			// フェーズ 111.
			// 分身のタイマー.
			m_bunshinTime = m_bunshinTime + m_deltatime;
			if( m_bunshinTime >= 2f ){
				// The timer is reset on leaving each wait, so phase 113 counts its 1 second from
				// zero.
				m_bunshinTime = 0;
				m_eaPhase++;
			}
			break;

		case 112:
			// フェーズ 112.
			// 分身球を作る
			createBunshinBullet( m_bunshinType );

			m_animator.Play("attack_03", 0, 0f);	// 分身指示モーション.
			m_bunshinEf[m_bunshinType].SetActive(false);


			m_eaPhase++;
			break;

		case 113:
			// フェーズ 113.
			// 少し待つ.
			m_bunshinTime = m_bunshinTime + m_deltatime;
			if( m_bunshinTime >= 1f ){
				m_bunshinTime = 0;
				m_eaPhase++;
			}
			break;

		case 114:
			// フェーズ 114.
			// 分身球を飛ばす
			shotBunshinBullet( m_bunshinType );

			// プレイヤーの方向を調整する.
			m_eaPhase = 130;
			break;

		case 130:
			// フェーズ 130.
			// プレイヤーの方向に地面を自動で進む.
			dirPlayer();
			// The boss stays invincible for the whole charge, which also blocks damage motions
			// through checkDamageMotionPossible.
			gameObject.layer = LayerManager.INVINCIBLE;	// 無敵にする.
			m_eaPhase++;
			break;

		case 131:
			// フェーズ 131.
			// プレイヤーの方向に地面を自動で進む.
			m_move.x = getSpeedBullet1()*m_scale.x;

			// 壁に当たったか？.
			if (checkRayHitWall(1) == true) {
				// 停止.
				m_charaEvent.resetAttack();

				// 分身の残りの球を消す.
				m_bunshinBullet.Clear();

				m_animator.Play("idle_01", 0, 0f);
				gameObject.layer = LayerManager.ENEMY;	// 無敵を解除.

				// 待機に移行.
				m_eaShitNext = true;
			}
			break;

		case 200:
			// フェーズ 200.
			m_shotCountMax = getValueI1();
			m_shotIntervalMax = getValueF1();

			// z=3 で撃つ.
			GameSceneManager.playVoice(906);

			m_shotCount = 0;
			m_eaPhase++;
			break;

		case 201:
			// フェーズ 201.
			m_shotInterval = 0;
			// Each visit here counts one shot and restarts the shot animation.
			m_shotCount++;
			m_animator.Play("shot_01", 0, 0f);
			m_eaPhase++;
			break;

		case 202:
			// フェーズ 202.
			// 連射数.
			// 生成カウント.
			if (m_shotCount < m_shotCountMax) {
				m_shotInterval += m_deltatime;
				if (m_shotInterval >= m_shotIntervalMax) {
					m_eaPhase--;
					break;
				}
			}
			if (checkIdleMotion() == true) {
				if (m_shotCount >= m_shotCountMax) {
					// 連射数OKなら終了.
					m_eaShitNext = true;
				} else {
					// 繰り返し.
					m_eaPhase--;
				}
			}
			break;
		}
	}



	/// <summary>
	/// ショット2.
	/// </summary>
	public override void ea_SHOT_02()
	{
		switch (m_eaPhase) {
		case 0:
			// フェーズ 0.
			// カスケードまで移動.
			if (m_position.x > 0.0f) {
				if (m_position.x > SASUKE_PILLAR_POS_R) {
					if (m_position.x - m_speed * m_deltatime < SASUKE_PILLAR_POS_R) {
						setPosition(new Vector3(SASUKE_PILLAR_POS_R, 0, m_position.z));
						m_eaPhase++;
						break;
					}
					m_move.x = -m_speed;
					// Facing follows the walking direction by flipping only the sign of the scale.
					m_scale.x = -Talvenor.StMath.Abs(m_scale.x);
				} else {
					if (m_position.x + m_speed * m_deltatime > SASUKE_PILLAR_POS_R) {
						setPosition(new Vector3(SASUKE_PILLAR_POS_R, 0, m_position.z));
						m_eaPhase++;
						break;
					}
					m_move.x = m_speed;
					m_scale.x = Talvenor.StMath.Abs(m_scale.x);
				}
			} else {
				if (m_position.x > SASUKE_PILLAR_POS_L) {
					if (m_position.x - m_speed * m_deltatime < SASUKE_PILLAR_POS_L) {
						setPosition(new Vector3(SASUKE_PILLAR_POS_L, 0, m_position.z));
						m_eaPhase++;
						break;
					}
					m_move.x = -m_speed;
					m_scale.x = -Talvenor.StMath.Abs(m_scale.x);
				} else {
					if (m_position.x + m_speed * m_deltatime > SASUKE_PILLAR_POS_L) {
						setPosition(new Vector3(SASUKE_PILLAR_POS_L, 0, m_position.z));
						m_eaPhase++;
						break;
					}
					m_move.x = m_speed;
					m_scale.x = Talvenor.StMath.Abs(m_scale.x);
				}

			}

			// Reached only on frames without a snap; after 2 seconds of walking the action gives
			// up.
			m_eaTime += m_deltatime;
			if( m_eaTime >= 2 ){
				m_eaShitNext = true;
			}

			break;

		case 1:
			// フェーズ 1.
			// 音.
			GameSceneManager.playSe(12);

			// 上に上昇開始.
			m_flying = true;
			// Gravity is switched off for the climb and is restored to 30 in phase 6.
			m_gravity = 0;	// 重力消し.
			m_animator.Play("jump_up", 0, 0f);
			m_eaPhase++;
			break;
		case 2:
			// フェーズ 2.
			// ある一定の高さまで上昇.
			if( m_position.y > 2.5f ) {
				// ぶら下がる.
				m_animator.Play("climb_01", 0, 0f);
				setPosition(new Vector3(m_position.x, 2.5f, m_position.z));
				m_eaPhase++;
			} else {
				m_move.y = 8;
			}
			break;
		case 3:
			// フェーズ 3.
			m_shotCountMax = getValueI1();
			m_shotIntervalMax = getValueF1();

			// z=3 で撃つ.
			GameSceneManager.playVoice(906);

			m_shotCount = 0;
			m_eaPhase++;
			break;

		case 4:
			// フェーズ 4.
			// 打つ.
			dirPlayer();
			m_shotInterval = 0;
			m_shotCount++;
			m_animator.Play("shot_climb_01", 0, 0f);
			m_eaPhase++;
			break;
		case 5:
			// フェーズ 5.
			// 連射数.
			// 生成カウント.
			if (m_shotCount < m_shotCountMax) {
				m_shotInterval += m_deltatime;
				if (m_shotInterval >= m_shotIntervalMax) {
					m_eaPhase--;
					break;
				}
			}
			// Works like the ground shot loop but waits for the climb motion instead of idle and
			// then drops in phase 6 rather than finishing.
			if (checkMotion(HASH_CLIMB) == true) {
				if (m_shotCount >= m_shotCountMax) {
					// 連射数OKなら終了.
					m_eaPhase++;
				} else {
					// 繰り返し.
					m_eaPhase--;
				}
			}
			break;
		case 6:
			// フェーズ 6.
			// 落ちる.
			m_flying = false;
			m_gravity = 30f;	// 重力ＯＮ.
			m_animator.Play("jump_down", 0, 0f);
			m_eaPhase++;
			break;
		case 7:
			// フェーズ 7.
			// 終了。.
			// 待機にいけばこのステイトは終り.
			if (checkIdleMotion() == true) {
				m_eaShitNext = true;
			}
			break;
		}
	}



	/// <summary>
	/// 前に移動.
	/// </summary>
	public override void ea_MOVE_LINE_FRONT()
	{
		switch (m_eaPhase) {
		case 0:
			// フェーズ 0.
			m_eaPhase++;
			break;

		case 1:
			// フェーズ 1.
			// 音.
			GameSceneManager.playSe(12);
			// The boss is invincible for the whole line change until phase 4 restores the enemy
			// layer.
			setLayer(LayerManager.INVINCIBLE);

			m_animator.Play("moveLine_01", 0, 0f);
			m_eaPhase++;
			break;

		case 2:
			// フェーズ 2.
			// アニメ待つ.
			if( checkAnimEnd() == true ){
				m_eaPhase++;
			}
			break;

		case 3:
			// フェーズ 3.
			// 反対側に移動.
			if (m_position.z <= 0) {
				// 後ろに移動.
				setPosition(new Vector3(m_position.x, 0, SASUKE_LINE_BACK_Z));
				reRegistLineB();
			} else {
				// 手前に移動.
				setPosition(new Vector3(m_position.x, 0, 0));
				reRegistLineF();
			}
			m_charaEvent.ef_playAttacheInt(1);
			m_animator.Play("moveLine_02", 0, 0f);
			m_eaPhase++;
			break;

		case 4:
			// フェーズ 4.
			// 終り.
			if( checkAnimEnd() == true ){
				setLayer(LayerManager.ENEMY);

				m_animator.Play("idle_01", 0, 0f);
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
		switch (m_eaPhase) {
		case 0:
			// フェーズ 0.
			if (UnityEngine.Random.Range(0, 2) == 0) {
				m_eaBreak = false;
				m_eaShitNext = true;
				// ブレークすると攻撃が始まってしまう.
			} else {
				m_eaNow = new EnemyActionData();
				m_eaNow.m_command = EnemyActionData.COMMAND.MOVE_LINE_FRONT;
			}
			break;
		}
	}




	// ------------------------------------------------------------.
	/// <summary>
	/// 分身の攻撃玉を作る.
	/// </summary>
	/// <param name="type">Type.</param>
	public void createBunshinBullet( int type )
	{
		// リストクリア
		m_bunshinBullet.Clear();

		// The cast assumes the attached event handler is a BossSasukeEvent.
		BossSasukeEvent charaEvent = (BossSasukeEvent)m_charaEvent;
		AttackParam ap = new AttackParam();
		// Attack parameter 4 plus the power bonus builds one AttackParam object shared by both
		// bullets.
		ap.setup(charaEvent.getParamAttack(4));
		ap.m_damage += getPowAdd();

		GameObject bulletPrefab = charaEvent.getBulletPrefab(0);
		GameObject bulletGo;
		BossSasukeBunshinBullet bullet;

		Vector3 dir;
		// The start direction follows the facing sign: (1, 0, 0) facing right and (-1, 0, 0)
		// facing left.
		dir = new Vector3(1, 0, 0);
		if( m_scale.x < 0 ){
			// 左向き
			dir.x = -1;
		}

		// Offset index is i plus type times 2, so type 0 takes offsets 0 and 1 and type 1 takes 2
		// and 3.
		for( int i = 0 ; i < 2 ; i++ ){
			bulletGo = Instantiate(bulletPrefab);
			bulletGo.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
			// The world position of the boss plus the offset is assigned as a local position under
			// the map objects parent.
			bulletGo.transform.localPosition = m_transform.position + m_bunshinPos[i+(type*2)];
			bullet = bulletGo.GetComponent<BossSasukeBunshinBullet>(); 
			bullet.setMaster( this );
			// SASUKE_LINE_BACK_Z is passed as the lifetime, so each bullet lives 3 seconds once
			// fired.
			bullet.setup(dir, getSpeedBullet1(), SASUKE_LINE_BACK_Z, ap);
			Talvenor.StMonoBehaviourTaskManager.addTaskTail(bullet, 1);
			m_bunshinBullet.Add(bullet);
		}
	}
	/// <summary>
	/// 分身の玉を飛ばす.
	/// </summary>
	public void shotBunshinBullet( int type )
	{
		// shot only turns bullets and starts them moving, so the count stays valid through the
		// loop.
		int count = m_bunshinBullet.Count;
		for( int i = 0 ; i < count ; i++ ){
			m_bunshinBullet[i].shot(type);
		}
		GameSceneManager.playSe(18);
	}
	/// <summary>
	/// 分身の球を消す.
	/// </summary>
	public void removeBunshinBullet( BossSasukeBunshinBullet bullet )
	{
		m_bunshinBullet.Remove(bullet);
	}
	/// <summary>
	/// 攻撃止まる演出のエフェクト止める.
	/// </summary>
	public void deleteEffect()
	{
		m_charaEvent.ef_stopAll();
		m_bunshinEf[0].SetActive(false);
		m_bunshinEf[1].SetActive(false);

		// Walking backward matters because deleteBullet removes each bullet from this same list,
		// and a forward index would skip entries.
		for( int i = m_bunshinBullet.Count - 1 ; i >= 0 ; i-- ){
			m_bunshinBullet[i].deleteBullet();
		}
		m_bunshinBullet.Clear();
	}
}

/// <summary>
/// Split bullet: it waits in place while m_phase is 0, then moves in a straight line once shot, and
/// is removed when its life runs out or when its master dies or takes damage.
/// </summary>
public class BossSasukeBunshinBullet : AttackBullet
{
	int m_phase = 0;
	Transform m_spriteTrasnform;
	CharacterBase m_master;



	public override void initStart()
	{
		// Lazy setup caches the transform, the first child as the sprite and that child's
		// animator; both setup overloads repeat it, so whichever runs first does the work.
		if (m_transform == null) {
			m_transform = transform;
			m_spriteTrasnform = m_transform.GetChild(0);
			m_animator = m_spriteTrasnform.GetComponent<Animator>();

			m_layerDef = gameObject.layer;
		}
	}



	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void execUpdate()
	{
		// This check runs before the phase check, so even unfired bullets are ended when the
		// master is dead or in the damage state.
		if (m_master.getHpNow() <= 0 || (m_master.getState() == CharacterBase.STATE.DAMAGE)) {
			// 収まる
			removeMasterBullet();
			if (m_manager == null) {
				kill(true);
			} else {
				kill(false);
			}
			return;
		}

		// 撃つまでは何もしない
		if (m_phase == 0) {
			return;
		}

		// 移動する.
		m_transform.localPosition = m_transform.localPosition + m_moveDir*m_speed*StTime.DELTA_TIME;

		// 生存時間.
		m_time_live -= StTime.DELTA_TIME;
		// Life only counts down after firing; OnTriggerEnter and deleteBullet set it to 0 so
		// removal happens on the next update.
		if (m_time_live <= 0) {
			// 消滅.
			removeMasterBullet();
			if (m_manager == null) {
				kill(true);
			} else {
				kill(false);
			}
		}
	}



	void OnTriggerEnter(Collider other)
	{
		// プレイヤーのキャラでなければ関係ない.
		CharacterBase charaBase = other.GetComponent<CharacterBase>();
		// Any collider with a CharacterBase is damaged, not only the player.
		if (charaBase == null) {
			return;
		}
		
		// プレイヤーに当たったのでダメー時.
		charaBase.damage(m_paramSend);
		m_time_live = 0;
		GameSceneManager.playSe(m_paramSend.m_hitSe);
		EffectManager.playOneShot(m_paramSend.m_hitEffect, m_transform.localPosition);
	}



	/// <summary>
	/// マスターのキャラをセット.
	/// </summary>
	/// <param name="cb">Cb.</param>
	public void setMaster(CharacterBase cb)
	{
		m_master = cb;
	}



	/// <summary>
	/// Setup the specified dir, speed and time.
	/// </summary>
	/// <param name="dir">Dir.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="time">Time.</param>
	public override void setup(Vector3 dir, float speed, float time)
	{
		if (m_transform == null) {
			m_transform = transform;
			m_spriteTrasnform = m_transform.GetChild(0);
			m_animator = m_spriteTrasnform.GetComponent<Animator>();

			m_layerDef = gameObject.layer;
		}

		// 方向設定.
		m_moveDir = dir;
		m_speed = speed;
		m_time_live = time;

		// パラメタ設定.
		if (m_paramSend == null) {
			m_paramSend = new AttackParam();
		}
		// This overload copies m_param into m_paramSend, reusing the existing object when there is
		// one.
		m_paramSend.setup(m_param);

		// The sprite faces right only for positive x, so x exactly 0 faces left.
		if (m_moveDir.x > 0) {
			m_spriteTrasnform.localScale = new Vector3(1, 1, 1);
		} else {
			m_spriteTrasnform.localScale = new Vector3(-1, 1, 1);
		}
	}

	/// <summary>
	/// Setup the specified dir, speed and time.
	/// </summary>
	/// <param name="dir">Dir.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="time">Time.</param>
	public override void setup(Vector3 dir, float speed, float time, AttackParam ap)
	{
		if (m_transform == null) {
			m_transform = transform;
			m_spriteTrasnform = m_transform.GetChild(0);
			m_animator = m_spriteTrasnform.GetComponent<Animator>();

			m_layerDef = gameObject.layer;
		}

		// 方向設定.
		m_moveDir = dir;
		m_speed = speed;
		m_time_live = time;

		// パラメタ設定.
		m_paramSend = ap;

		if (m_moveDir.x > 0) {
			m_spriteTrasnform.localScale = new Vector3(1, 1, 1);
		} else {
			m_spriteTrasnform.localScale = new Vector3(-1, 1, 1);
		}
	}


	/// <summary>
	/// 発射.
	/// </summary>
	public void shot(int type)
	{
		// Type 0 aims straight at the player's center in all three axes. Type 1 only sets x to 1
		// or -1 toward the player, keeping the horizontal direction from setup. With no player the
		// setup direction is kept.
		if (type == 0) {
			if (GameSceneManager.m_player != null) {
				m_moveDir = GameSceneManager.m_player.getCenter() - transform.position;
				m_moveDir.Normalize();
			}
			
			if (m_moveDir.x > 0) {
				m_spriteTrasnform.localScale = new Vector3(1, 1, 1);
			} else {
				m_spriteTrasnform.localScale = new Vector3(-1, 1, 1);
			}
		} else {
			// 向きで方角を決定する.
			if (GameSceneManager.m_player != null) {
				if (GameSceneManager.m_player.getCenter().x < transform.position.x) {
					m_moveDir.x = -1;
					m_spriteTrasnform.localScale = new Vector3(-1, 1, 1);
				} else {
					m_moveDir.x = 1;
					m_spriteTrasnform.localScale = new Vector3(1, 1, 1);
				}
			}
		}

		// Moving m_phase off 0 is what lets execUpdate start moving the bullet.
		m_phase++;
	}


	/// <summary>
	/// 消すハデアクションつきで消す.
	/// </summary>
	public void deleteBullet()
	{
		// The bullet leaves the master list at once, and setting its life to 0 lets the next
		// update end a fired bullet.
		removeMasterBullet();
		m_time_live = 0;
	}



	/// <summary>
	/// 親に死んだことを伝える.
	/// </summary>
	public void removeMasterBullet()
	{
		// The master is cast to BossSasuke, so setMaster must have been given one.
		BossSasuke bossS = (BossSasuke)m_master;
		bossS.removeBunshinBullet(this);
	}
}

public class BossSasukeEvent : EnemyEventBase
{
	/// <summary>
	/// 管理オブジェ.
	/// </summary>
	[SerializeField]
	List<GameObject> m_bulletList;



	/// <summary>
	/// パラメタアタックセット.
	/// </summary>
	public override void setParam_Attack(int paramIndex)
	{
		// Copies attack parameter paramIndex, plays its swing sound and voice, flips the push-back
		// when the boss faces left, adds the power bonus, then hands it to the attack collision.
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
	/// 予約の打ち玉.
	/// </summary>
	public GameObject getBulletPrefab(int id)
	{
		// Index 0 gives the split bullet prefab and index 1 is used by shot.
		return m_bulletList[id];
	}
	/// <summary>
	/// id is not used: every shot takes parameter 3, prefab 1 and a 3 second life.
	/// </summary>
	public override void shot(int id)
	{
		// プレハブ.
		AttackParam ap = new AttackParam();
		ap.setup(m_apList[3]);
		ap.m_damage += m_charaBase.getPowAdd();
		float moveSpeed = 6.0f;

		// The bullet speed comes from getSpeedBullet2, replacing the 6.0 set above.
		moveSpeed = m_charaBase.getSpeedBullet2();

		// 移動方向.
		Vector3 moveV = new Vector3(0, 0, 1); // 前.
		Vector3 createPos = m_attackCollision.transform.position;

		if (GameSceneManager.m_player != null) {
			moveV = (GameSceneManager.m_player.getCenter() - createPos);
			moveV.Normalize();
		}

		AttackBullet ab = null;
		GameObject bulletGo;
		bulletGo = Instantiate(m_bulletList[1]);
		bulletGo.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
		bulletGo.transform.position = m_attackCollision.transform.position;
		ab = bulletGo.GetComponent<AttackBullet>(); 
		ab.setup(moveV, moveSpeed, 3f, ap);
		Talvenor.StMonoBehaviourTaskManager.addTaskTail(ab, 1);

		GameSceneManager.playSe(19);
	}
}
