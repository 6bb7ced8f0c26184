/*
 * A summoned fighter that follows the player, warps beside them when needed, and attacks visible
 * enemies. act_move and act_attack each keep a phase counter between calls, so each call runs only
 * one step of its cycle. act_attack gets its target from getKamanosukeTraget. callVoiceID picks a
 * random voice line, choosing only from lines for the summons that are active.
 */
using System.Collections.Generic;
using Talvenor;
using UnityEngine;

public class SummonKamanosuke : SummonFighterBase
{
	public override void setLv(int lv, int id = 0)
	{
		base.setLv(lv, id);
		// Levels 1 to 3 each have their own time and speed, and any other level gets the level 1
		// values; for example lv 3 gives 35 s and 4.5.
		switch (lv)
		{
		case 1:
			m_summonTimeMax = 30.0f;
			m_speed = 3.5f;
			break;
		case 2:
			m_summonTimeMax = 35.0f;
			m_speed = 4.0f;
			break;
		case 3:
			m_summonTimeMax = 35.0f;
			m_speed = 4.5f;
			break;
		default:
			m_summonTimeMax = 30.0f;
			m_speed = 3.5f;
			break;
		}
	}

	// 歩き移動
	public override bool act_move()
	{
		// 単発
		switch (m_phaseActMove)
		{
		case 0:
			// 移動制御
			if (m_player.isGround() && ((checkWarpPlayerMotion() && getPlayerDist() > CONVENE_DIST) || m_forcedConveneFlag))
			{
				// ワープへ
				m_phaseActMove++;
			}
			else
			{
				// プレイヤーに向かって移動
				if (!checkRayHitGround(0.0f, 8.0f))
				{
					m_move.x = m_speed * m_scale.x;
				}
				else
				{
					// 待機間隔調査
					float plx_now = getPlayerDistX();
					// Chase when the horizontal gap is larger than m_waitPlayerDist and the pause
					// timer has run out, turning toward the sign of the gap.
					if (StMath.Abs(plx_now) > m_waitPlayerDist && m_intervalChaseP <= 0.0f)
					{
						// 近いと移動しない
						m_intervalMove = 0.0f;

						if (plx_now > 0.0f)
						{
							m_scale.x = 1.0f;
						}
						else
						{
							m_scale.x = -1.0f;
						}
						m_move.x = m_speed * m_scale.x;
					}
					else
					{
						// 待機時間をくれて待機時間作る
						if (m_intervalChaseP <= 0.0f)
						{
							m_intervalChaseP = 0.5f;
						}
						else
						{
							m_intervalChaseP -= m_deltatime;
						}

						// 待機時間中に待機処理
						if (m_intervalMove < 0.2f)
						{
							m_intervalMove += m_deltatime;
							m_move.x = m_speed / 2.0f * m_scale.x;
						}
					}
				}
			}
			break;
		case 1:
			// 救助強制フラグ解除
			m_forcedConveneFlag = false;

			// ワープエフェクト
			EffectManager.playOneShot(EFFECT.WARP2, m_position);

			// モデル非表示
			m_renderer.enabled = false;
			// While hidden, the layer changes and the controller moves so its centre ends 1.5
			// units above the player's centre.
			gameObject.layer = GameSceneManager.CHARALAYER_ENEMY_THROUGH;
			Vector3 pos = m_player.getCenter();
			pos.y += 1.5f;
			m_cc.Move(pos - m_center);
			m_move.y = 0.0f;

			// 次へ
			m_phaseActMove++;
			return true;
		case 2:
			// モデル表示
			m_renderer.enabled = true;
			gameObject.layer = GameSceneManager.CHARALAYER_ENEMY;

			// ワープ音
			GameSceneManager.playSe(SE.WARP1);

			m_charaEvent.effect(0);

			// リセット
			m_phaseActMove = 0;
			break;
		}

		return false;
	}

	// 攻撃行動
	public override bool act_attack()
	{
		// 単発
		switch (m_phaseActAttack)
		{
		// The target is picked again on every frame of phase 0, even while the interval is still
		// counting down.
		case 0:
			// カメラ範囲のスポナーを狙うワン
			m_target = getKamanosukeTraget();

			// 攻撃
			if (m_intervalAttack > 0.0f)
			{
				m_intervalAttack -= m_deltatime;
			}
			else
			{
				if (m_target != null)
				{
					m_phaseActAttack++;
					m_move.x = 0.0f;

					return true;
				}
			}
			break;
		case 1:
			// ～攻撃
			m_animator.Play("attack_01", 0, 0.0f);
			voiceAttack(-1);
			m_phaseActAttack++;

			return true;
		// Keeps returning true until the animation is back at idle or jump-down, then sets the 1 s
		// interval again.
		case 2:
			// 終了条件
			if (checkIdleMotion() || checkJumpDownMotion())
			{
				// インターバル
				m_intervalAttack = 1.0f;

				m_phaseActAttack = 0;
			}
			return true;
		}
		return false;
	}

	#region 情報取得

	/// <summary>
	/// Returns the first enemy, F list before B list, with no CHARALAYER_LINECAST hit between this
	/// centre and its position; list order decides, not distance, and null means none.
	/// </summary>
	public CharacterBase getKamanosukeTraget()
	{
		Vector3 startPos = m_center;
		Vector3 target;

		List<CharacterBase> list = GameSceneManager.m_eCameraInListF;
		for (int i = 0; i < list.Count; i++)
		{
			target = list[i].transform.localPosition;
			if(Physics.Linecast(startPos, target, GameSceneManager.CHARALAYER_LINECAST))
			{
				continue;
			}
			return list[i];
		}
		list = GameSceneManager.m_eCameraInListB;
		for (int i = 0; i < list.Count; i++)
		{
			target = list[i].transform.localPosition;
			if (Physics.Linecast(startPos, target, GameSceneManager.CHARALAYER_LINECAST))
			{
				continue;
			}
			return list[i];
		}
		return null;
	}

	public override int callVoiceID()
	{
		List<int> list = new List<int>();

		// 全員空いていれば登場セリフが再生される。
		list.Add(CV.KAMA_INTRODUCING);

		// 「ジュウゾウ準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.JUZO))
		{
			list.Add(CV.KAMA_READY_JUZO);
		}

		// 「コシュウ準備できました」
		if (GameSceneManager.checkSummonActive(SBook.MOCHIZUKI))
		{
			list.Add(CV.KAMA_READY_MOCHIZUKI);
		}

		// 「コウスケ準備できました」「デーゴ準備できました」
		if (GameSceneManager.checkSummonActive(SBook.KOSUKE))
		{
			list.Add(CV.KAMA_READY_KOSUKE);
			list.Add(CV.KAMA_READY_DAIGO);
		}

		// 「ヤンマル準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.YANMARU))
		{
			list.Add(CV.KAMA_READY_YANMARU);
		}

		// 「サイゾー準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.SAIZO))
		{
			list.Add(CV.KAMA_READY_SAIZO);
		}

		// 「テルテル準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.TERUTERU))
		{
			list.Add(CV.KAMA_READY_TERUTERU);
		}

		// 「イザナイ準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.IZANAI))
		{
			list.Add(CV.KAMA_READY_IZANAI);
		}

		// 「サンボ準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.SANBO))
		{
			list.Add(CV.KAMA_READY_SANBO);
		}

		// The intro entry keeps the list from being empty, and the upper bound is exclusive; with
		// only KOSUKE active there are three entries, each 1/3.
		return list[Random.Range(0, list.Count)];
	}

	#endregion
}
