/*
 * Implements one boss on top of BossBase as per-frame phase machines. stateNormal decides when to
 * enter damage, stateDamage and stateDeath step through timed phases, and each ea_ method plays
 * out one action by advancing m_eaPhase and setting m_eaShitNext when it is done. The charge
 * attacks jump up, snap to a point above the player, dive diagonally, then drop back to a height
 * stored in m_unno_act_pos_keep. Phases steer with m_move, and jumps to an exact point pass target
 * minus m_position to m_cc.Move. With m_dummyFlag set, hits cost no HP.
 */
using UnityEngine;

public class BossUnno : BossBase
{
	/// <summary>
	/// Seconds spent in the upward jump of a charge attack; reset to 0 once it passes 1 second.
	/// </summary>
	float m_unno_act_time = 0.0f;
	/// <summary>
	/// Position saved when a charge or back move starts; its z is zeroed before the dive and its y
	/// is overwritten with the height the boss falls back to.
	/// </summary>
	Vector3 m_unno_act_pos_keep = new Vector3 ();

	/// <summary>
	/// Offset to a line-change destination, fixed when the move starts; phase 1 uses half of it as
	/// m_move for 2 seconds of m_moveBackTime.
	/// </summary>
	Vector3 m_moveBackVec = new Vector3 ();
	/// <summary>
	/// Shared by both line moves and reset to 0 when either one finishes.
	/// </summary>
	float m_moveBackTime = 0.0f;

	/// <summary>
	/// When set, a dive returns to y 2.0 and the death descent stops at 2.0 instead of 5.4.
	/// </summary>
	[SerializeField]
	bool m_oneLineStage = false;

	//定数
	float UNNO_CHARGE_BOTTOM_MIN = -1.0f;

	//通常
	public override void stateNormal ()
	{
		base.stateNormal ();

		//分身なら自動消滅
		if (m_dummyFlag && m_masterBoss.getHpNow () <= 0) {
			// Runs only for a dummy whose master has no HP left: it unregisters, destroys itself
			// and returns so nothing else runs on it this frame.
			regist (false);
			GameObject.Destroy (this.gameObject);
			return;
		}

		//ダメージ処理
		if (checkDamageMotionPossible ()) {
			// Flinch when HP has fallen to the next weaken threshold or the hit was a stun, e.g.
			// threshold 300 and HP 280; checkDamageMotionPossible can block it.
			if (m_nextWeakenHp >= this.getHpNow () || m_damageAttribute == DamageAttribute.STUN) {
				m_state = STATE.DAMAGE;
			}
		}
		// Cleared every frame so a stun only counts on the frame it arrived.
		m_damageAttribute = 0; 
	}

	//ダメージ
	public override void stateDamage ()
	{
		// Waits without advancing any phase while m_cc is disabled.
		if (m_cc.enabled == false) {
			return;
		}

		m_move.x = 0.0f;
		m_move.y = 0.0f;
		m_move.z = 0.0f;

		// Phase 0 waits one frame; phase 1 picks the duration (1 second at zero HP, else
		// getDamageTime), plays the voice and motion; phase 2 counts it down.
		switch (m_phaseDamage) {
		case 0:
			m_phaseDamage++;
			break;
		case 1:
			m_time_damage = 1.0f;
			if (getHpNow () > 0) {
				m_time_damage = getDamageTime ();
			}
			GameSceneManager.playVoice (this.getVoiceDamage());
			m_animator.Play ("damage_01", 0, 0.0f);
			m_phaseDamage++;
			break;
		case 2:
			m_time_damage -= m_deltatime;
			if (m_time_damage <= 0.0f) {
				// Exactly zero HP leads to death; otherwise the boss resumes normal state, moves
				// its weaken threshold on and shifts its next action.
				if (getHpNow () == 0) {
					m_state = STATE.DEATH;
				} else {
					resetAnim ();
					m_state = STATE.NORMAL;
					changeNextWeakenHp ();
					shiftDmageNextAction ();
				}
                // Reset so the next hit starts again from phase 0.
                m_phaseDamage = 0;
			}
			break;
		}
	}

	//死亡処理
	public override void stateDeath()
	{
		//死亡処理
		switch (m_phaseDeath) {
		// One phase per frame: unregister and move to EFFECT_B, jump until y passes 10, reappear
		// at (1.5, 10) with scale x -1, descend at -2 to the stop height, then award the kill and
		// money.
		case 0:
			regist (false);

			gameObject.layer = LayerManager.EFFECT_B;

			m_move.x = 0.0f;
			m_move.y = 0.0f;
			m_phaseDeath++;
			break;
		case 1:
			GameSceneManager.playSe (18);
			m_animator.Play ("jump_up", 0, 0.0f);
			m_phaseDeath++;
			break;
		case 2:
			m_move.y += 0.3f;
			if (m_position.y > 10.0f) {
				m_move.y = 0.0f;
				m_phaseDeath++;
			}
			break;
		case 3:
			{
				Vector3 posNew = new Vector3 (1.5f, 10.0f, 0.0f);

				m_cc.Move (posNew - m_position);
				m_animator.Play ("idle_01", 0, 0.0f);
				m_scale.x = -1.0f;
				m_transform.localScale = m_scale;
				m_phaseDeath++;
			}
			break;
		case 4:
			m_move.y = -2.0f;
			// Stop height is 5.4 normally and 2.0 on a one-line stage.
			if (m_oneLineStage == false) {
				if (m_position.y <= 5.4f) {
					m_move.y = 0.0f;
					m_phaseDeath++;
				}
			} else {
				if (m_position.y <= 2.0f) {
					m_move.y = 0.0f;
					m_phaseDeath++;
				}
			}
			break;
		case 5:
			GameSceneManager.killCountAdd (1);
			GameSceneManager.m_spiritManager.createMoney (this.getSpirit (), m_center, true, m_breakTimeComboCount);
			// The another-boss variant skips the down motion: phase 50 plays smoke, 51 hands the
			// event on with a 3 second wait, 52 destroys the object.
			if (m_anotherBossFlag) {
				m_phaseDeath = 50;
			} else {
				m_animator.Play ("down_01", 0, 0.0f);
				m_phaseDeath++;
			}
			break;
		case 6:
			//待機型
			if (m_downFinish) {
				// Waits for m_downFinish; an event enemy then leaves the event and lets it move to
				// the next order.
				m_phaseDeath++;
				if (m_eventEnemyFlag) {
					GameSceneManager.m_eventManager.removeActionEventChara (this);
					GameSceneManager.m_eventManager.eventNextOrder ();
				}
			}
			break;

		case 50:
			EffectManager.playOneShot (EffectManager.SMOKE, m_position);
			m_phaseDeath++;
			break;
		case 51:
			if (m_eventEnemyFlag) {
				GameSceneManager.m_eventManager.setWaitTimeOutside (3.0f);
				GameSceneManager.m_eventManager.removeActionEventChara (this);
				GameSceneManager.m_eventManager.eventNextOrder ();
			}
			m_phaseDeath++;
			break;

		case 52:
			GameObject.Destroy (this.gameObject);

			break;
		}
	}

	//ダメージ
	public override void damage (AttackParam ap)
	{
		// Hits are ignored while waiting on an event, during an active event, or once HP is zero.
		if (m_eventEnemyWait) {
			return;
		}
		if (checkEventActive ()) {
			return;
		}

		if (getHpNow () <= 0) {
			return;
		}

		// A dummy loses no HP; each hit only calls createSkill at its center.
		if (m_dummyFlag) {
			GameSceneManager.m_spiritManager.createSkill (1, getCenter ());
			return;
		}

		m_attackParamRecieve = ap;

		int damage = m_attackParamRecieve.m_damage;
		//ダメージでの停止はしない
		m_time_stop = 0.0f;
		m_time_slow = 0.0f;

		m_charaEvent.resetAttack ();//攻撃当たり判定の解除

		//リミット処理
		m_hpNow -= damage;
		// HP is clamped at zero; the killing hit also ends any cut-in and stores the combo count
		// that stateDeath passes to createMoney.
		if (m_hpNow <= 0) {
			m_hpNow = 0;
			//カットイン削除
			GameSceneManager.m_cutInManager.finishCutIn ();
			//チェインコンボ記憶
			m_breakTimeComboCount = GameSceneManager.COMBO_COUNT;
		}

		//ダメージ表記と振動を伝える
		if (damage > 0) {
			//出現カウント
			GameSceneManager.m_spiritManager.createSkill ( 1, getCenter ());
			GameSceneManager.m_damageManager.popDamage (m_center, damage, false);
			//コンボの加算
			GameSceneManager.comboAdd (1);
		}
	}
	//ダメージ発動チェック
	public override bool checkDamageMotionPossible ()
	{
		//ダメージを受け付けないフェイズならば帰る
		if (gameObject.layer == LayerManager.INVINCIBLE) {
			return false;
		}

		// No flinch during either charge attack or the backward line move, so damage motion cannot
		// interrupt them mid-phase.
		if (m_eaNow != null) {
			if (m_eaNow.m_command == EnemyActionData.COMMAND.ATTACK_01 ||
				m_eaNow.m_command == EnemyActionData.COMMAND.ATTACK_02 ||
				m_eaNow.m_command == EnemyActionData.COMMAND.MOVE_LINE_BACK) {
				return false;
			}
		}
		return true;
	}

	//レイヤー制御
	public override void layerControl ()
	{
		// Keeps the boss on ENEMY_AIR_UP unless a charge or death has put it on EFFECT_B, or it is
		// INVINCIBLE.
		if (gameObject.layer != LayerManager.EFFECT_B && gameObject.layer != LayerManager.INVINCIBLE)
		{
			gameObject.layer = LayerManager.ENEMY_AIR_UP;
		}
	}

	//カメラ描画を行うか
	public override bool calcCameraIn ()
	{
		return true;
	}

	//奥は無いとする
	public bool checkHeightTop()
	{
		// y above 3.0 counts as the upper line; ea_MOVE_LINE_BACK only moves from there.
		if (m_position.y > 3.0f) {
			return true;
		}
		return false;
	}

	public override void ea_MOVE_LINE_FRONT ()
	{
		switch (m_eaPhase) {
		case 0:
			// Already on the front line: end at once without moving.
			if (m_lineFront) {
				//手前にいるなら行動が決定した順番でアクションは終了
				m_eaBreak = false;
				m_eaShitNext = true;
			} else {
				// Destination is x -5.5 or 5.5 on the boss's current side, and y 5.4 with chance 2
				// in 3 (Random.Range(0, 3) yields 0, 1 or 2) or 1.7 otherwise.
				Vector3 moveBackPos = new Vector3 ();
				//移動開始地点を入れる
				if (m_position.x < 0.0f) {
					moveBackPos.x = -5.5f;
				} else {
					moveBackPos.x = 5.5f;
				}
				int rnd = Random.Range (0, 3);
				if (rnd < 2) {
					moveBackPos.y = 5.4f;
				} else {
					moveBackPos.y = 1.7f;
				}
				m_moveBackVec = moveBackPos - m_position;
				m_eaPhase++;
			}
			break;
		case 1:
			{
				//除法処理
				m_move = m_moveBackVec / 2.0f;

				// After 2 seconds the move stops, the boss re-registers on the front line and the
				// action ends.
				m_moveBackTime += m_deltatime;
				if (m_moveBackTime >= 2.0f) {
					m_moveBackTime = 0;
					m_move.x = 0.0f;
					m_move.y = 0.0f;
					m_move.z = 0.0f;
					reRegistLineF ();
					m_eaShitNext = true;
					m_eaPhase++;
				}
			}
			break;
		}
	}

	public override void ea_MOVE_LINE_BACK ()
	{
		switch (m_eaPhase) {
		case 0:
			// Below the top line there is nothing to do, so the action ends at once.
			if (checkHeightTop () == false) {
				//既に
				m_eaBreak = false;
				m_eaShitNext = true;
			} else {
				//登録に変更
				m_unno_act_pos_keep = m_position;
				//移動開始地点を入れる
				if (m_position.x <= 0.0f) {		
					// Target is (8.5, 4.5, 2.0) mirrored to the boss's side of x 0, e.g. from (3,
					// 5.4, 0) the offset is (5.5, -0.9, 2).
					m_moveBackVec = new Vector3 (-8.5f, 4.5f, 2.0f) - m_position;
				} else {
					m_moveBackVec = new Vector3 (8.5f, 4.5f, 2.0f) - m_position;
				}
				// Registers on the back line when the move starts, whereas the front move
				// re-registers when it ends.
				reRegistLineB ();
				m_eaPhase++;
			}
			break;
		case 1:
			{
				//除法処理
				m_move = m_moveBackVec / 2.0f;

				m_moveBackTime += m_deltatime;
				if (m_moveBackTime >= 2.0f) {
					m_moveBackTime = 0;
					m_move.x = 0.0f;
					m_move.y = 0.0f;
					m_move.z = 0.0f;
					m_eaShitNext = true;
					m_eaPhase++;
				}
			}
			break;
		}
	}

	public override void ea_ATTACK_01 ()
	{
		switch (m_eaPhase) {
		case 0:
			{
				// layerControl leaves EFFECT_B alone, so this layer holds until phase 4 restores
				// ENEMY_AIR_UP and the ENEMY layer for attack events.
				m_unno_act_pos_keep = m_position;

				//攻撃準備
				gameObject.layer = LayerManager.EFFECT_B;
				m_charaEvent.setLayer (LayerManager.EFFECT_F);

				GameSceneManager.playSe (18);
				m_animator.Play ("jump_up", 0, 0.0f);
				m_eaPhase++;
			}
			break;
		case 1:
			// Upward speed grows by 0.3 each frame for just over 1 second, then the jump stops and
			// the boss registers on the front line.
			m_move.y += 0.3f;
			m_unno_act_time += m_deltatime;
			if (m_unno_act_time > 1.0f) {
				m_unno_act_time = 0;
				m_move.y = 0.0f;
				m_unno_act_pos_keep.z = 0.0f;//飛行型のは飛ばす
				reRegistLineF ();
				m_eaPhase++;
			}
			break;
		case 2:
			{
				//落下地点への移動
				m_spriteTransform.localEulerAngles = new Vector3 (0.0f, 0.0f, -45.0f);

				m_animator.Play ("attack_01", 0, 0.0f);

				Vector3 posPlayer;
				posPlayer = GameSceneManager.m_player.getCenter ();
				// Dive start is 4 above the player's center and 4 behind along facing, e.g. scale
				// x 1 and player at (2, 0) gives (-2, 4).
				if (posPlayer.y <= UNNO_CHARGE_BOTTOM_MIN) {
					posPlayer.y = UNNO_CHARGE_BOTTOM_MIN;
				}
				Vector3 posTarget = posPlayer;
				posTarget.x += m_scale.x * -1.0f * 4.0f;
				posTarget.y += 4.0f;

				m_cc.Move (posTarget - m_position);

				GameSceneManager.playSe (30);
				GameSceneManager.playVoice (706);
				m_eaPhase++;
			}
			break;
		case 3:
			{
				// Dives at three times m_speed, x along facing and y down, until y reaches -1.5.
				float speed = m_speed * 3.0f;
				m_move.x = m_scale.x * speed;
				m_move.y = -speed;
				if (m_position.y <= -1.5f) {
					m_unno_act_time = 0.0f;
					m_move.x = 0.0f;
					m_move.y = 0.0f;
					m_eaPhase++;
				}
			}
			break;
		case 4:
			{
				//戻る位置を少し再調整。
				if (m_oneLineStage == false) {
					// Return height is 5.4 with chance 2 in 3 or 1.7, or always 2.0 on a one-line
					// stage.
					int rnd = Random.Range (0, 3);
					if (rnd < 2) {
						m_unno_act_pos_keep.y = 5.4f;
					} else {
						m_unno_act_pos_keep.y = 1.7f;
					}
				} else {
					//位置はそのまま。2.0
					m_unno_act_pos_keep.y = 2.0f;
				}

				//落下地点への移動
				Vector3 posTarget = m_unno_act_pos_keep;
				// Reappears at y 10 above the saved x and z, restores layers, rotation and idle
				// motion, then phase 5 falls at m_speed until reaching the return height.
				posTarget.y = 10.0f;
				m_cc.Move (posTarget - m_position);
				m_charaEvent.setLayer (LayerManager.ENEMY);
				m_spriteTransform.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				m_animator.Play ("idle_01", 0, 0.0f);
				gameObject.layer = LayerManager.ENEMY_AIR_UP;
				m_eaPhase++;
			}
			break;
		case 5:
			//下に落下
			{
				m_move.y = -m_speed;

				if (m_position.y <= m_unno_act_pos_keep.y) {
					m_move.y = 0.0f;
					m_eaShitNext = true;
					m_eaPhase++;
				}
			}
			break;
		}
	}

	public override void ea_ATTACK_02 ()
	{
		// Same as ea_ATTACK_01, except a second dive from the opposite side comes before the
		// return.
		switch (m_eaPhase) {
		case 0:
			{
				m_unno_act_pos_keep = m_position;

				//攻撃準備
				gameObject.layer = LayerManager.EFFECT_B;
				m_charaEvent.setLayer (LayerManager.EFFECT_F);

				GameSceneManager.playSe (18);
				m_animator.Play ("jump_up", 0, 0.0f);
				m_eaPhase++;
			}
			break;
		case 1:
			m_move.y += 0.3f;
			m_unno_act_time += m_deltatime;
			if (m_unno_act_time > 1.0f) {
				m_unno_act_time = 0;
				m_move.y = 0.0f;
				m_unno_act_pos_keep.z = 0.0f;//飛行型のは飛ばす
				reRegistLineF ();
				m_eaPhase++;
			}
			break;
		case 2:
			{
				//落下地点への移動
				m_spriteTransform.localEulerAngles = new Vector3 (0.0f, 0.0f, -45.0f);

				m_animator.Play ("attack_01", 0, 0.0f);

				Vector3 posPlayer;
				posPlayer = GameSceneManager.m_player.getCenter ();
				if (posPlayer.y <= UNNO_CHARGE_BOTTOM_MIN) {
					posPlayer.y = UNNO_CHARGE_BOTTOM_MIN;
				}
				Vector3 posTarget = posPlayer;
				posTarget.x += m_scale.x * -1.0f * 4.0f;
				posTarget.y += 4.0f;

				m_cc.Move (posTarget - m_position);
				GameSceneManager.playSe (30);
				GameSceneManager.playVoice (706);
				m_eaPhase++;
			}
			break;
		case 3:
			{
				float speed = m_speed * 3.0f;
				m_move.x = m_scale.x * speed;
				m_move.y = -speed;
				if (m_position.y <= -1.5f) {
					m_unno_act_time = 0.0f;
					m_move.x = 0.0f;
					m_move.y = 0.0f;
					m_eaPhase++;
				}
			}
			break;


		case 4:
			{
				m_spriteTransform.localEulerAngles = new Vector3 (0.0f, 0.0f, -45.0f);

				m_animator.Play ("attack_01", 0, 0.0f);
				// Flipping facing puts the second start on the other side, e.g. scale x 1 becomes
				// -1 and the start x becomes player x + 4.
				m_scale.x *= -1.0f;
				Vector3 posPlayer;
				posPlayer = GameSceneManager.m_player.getCenter ();
				if (posPlayer.y <= UNNO_CHARGE_BOTTOM_MIN) {
					posPlayer.y = UNNO_CHARGE_BOTTOM_MIN;
				}
				Vector3 posTarget = posPlayer;
				posTarget.x += m_scale.x * -1.0f * 4.0f;
				posTarget.y += 4.0f;

				m_cc.Move (posTarget - m_position);

				GameSceneManager.playSe (30);
				GameSceneManager.playVoice (706);
				m_eaPhase++;
			}
			break;
		case 5:
			{
				float speed = m_speed * 3.0f;
				m_move.x = m_scale.x * speed;
				m_move.y = -speed;
				if (m_position.y <= -1.5f) {
					m_unno_act_time = 0.0f;
					m_move.x = 0.0f;
					m_move.y = 0.0f;
					m_eaPhase++;
				}
			}
			break;
		case 6:
			{
				//戻る位置を少し再調整。
				if (m_oneLineStage == false) {
					int rnd = Random.Range (0, 3);
					if (rnd < 2) {
						m_unno_act_pos_keep.y = 5.4f;
					} else {
						m_unno_act_pos_keep.y = 1.7f;
					}
				} else {
					//位置はそのまま。2.0
					m_unno_act_pos_keep.y = 2.0f;
				}

				//落下地点への移動
				Vector3 posTarget = m_unno_act_pos_keep;
				posTarget.y = 10.0f;
				m_cc.Move (posTarget - m_position);
				m_charaEvent.setLayer (LayerManager.ENEMY);
				m_spriteTransform.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				m_animator.Play ("idle_01", 0, 0.0f);
				gameObject.layer = LayerManager.ENEMY_AIR_UP;
				m_eaPhase++;
			}
			break;
		case 7:
			//下に落下
			{
				m_move.y = -m_speed;

				if (m_position.y <= m_unno_act_pos_keep.y) {
					m_move.y = 0.0f;
					m_eaShitNext = true;
					m_eaPhase++;
				}
			}
			break;
		}
	}

	//弾を飛ばす
	public override void ea_SHOT_01 ()
	{
		// Ends at once and fires shot id 0 through m_charaEvent.
		m_eaBreak = false;
		m_eaShitNext = true;

		m_charaEvent.shot (0);
	}

	public override void ea_SHOT_02 ()
	{
		switch (m_eaPhase) {
		case 0:
			{
				// On the front line this action is replaced by a SHOT_01 action and ends;
				// otherwise shot_02 plays and the action ends once checkIdleMotion reports idle.
				if (m_lineFront == true) {
					m_eaNow = new EnemyActionData ();
					m_eaNow.m_command = EnemyActionData.COMMAND.SHOT_01;
					m_eaBreak = false;
					m_eaShitNext = true;
				} else {
					m_animator.Play ("shot_02", 0, 0.0f);
					m_eaPhase++;
				}
			}
			break;
		case 1:
			if (checkIdleMotion ()) {
				m_eaShitNext = true;
			}
			break;
		}
	}

	//後ろにさがるのも追加
	public override void ea_RANDOM_01 ()
	{
		m_eaNow = new EnemyActionData ();

		// Below y 3 always ATTACK_01; otherwise ATTACK_01 with chance 4 in 5 (Random.Range(0, 5)
		// yields 0 to 4) and MOVE_LINE_BACK otherwise, replacing m_eaNow.
		if (m_position.y < 3.0f) {
			m_eaNow.m_command = EnemyActionData.COMMAND.ATTACK_01;
		} else {
			int rnd = Random.Range(0, 5);
			if (rnd < 4) {
				m_eaNow.m_command = EnemyActionData.COMMAND.ATTACK_01;
			} else {
				m_eaNow.m_command = EnemyActionData.COMMAND.MOVE_LINE_BACK;
			}
		}

		m_eaBreak = false;
	}
}
