/*
 * Drives one pooled spirit pickup through a state machine of phases run by execUpdate. The spirit
 * drifts out and slows down, floats while it waits, homes in on the player, then stops emitting
 * and kills itself after a delay. setManager must supply the shared pool and live lists first, and
 * setup runs each time the object is taken from the pool. exit moves the instance from the live
 * list back to the pool. When the spirit is picked up, m_soulCount is added to the game scene's
 * spirit total or skill total.
 */
using UnityEngine;
using System.Collections.Generic;
using Talvenor;

//---------------------------------------------------------
//スピリット
//---------------------------------------------------------
public class SpiritBase : StMonoBehaviourTask
{
	//***********************************************
	// 列挙型
	//***********************************************

	public enum TYPE
	{
		S,
		M,
		L
	};

	//***********************************************
	// メンバ変数
	//***********************************************

	protected TYPE m_type;

	protected Vector3 m_rotation = new Vector3();
	protected Vector3 m_position = new Vector3();
	/// <summary>
	/// A copy of m_position with z forced to 0, refreshed at the end of each update. The absorption
	/// test uses this copy, while the pickup test uses the full position.
	/// </summary>
	protected Vector3 m_positionF = new Vector3();
	protected Vector3 m_moveVec = new Vector3();
	protected Vector3 m_scale = new Vector3();
	protected Vector3 m_sPos = new Vector3();

	protected ParticleSystem 				m_ps;
	/// <summary>
	/// These are module handles cached from m_ps in setup. In Unity, setting fields on a module
	/// changes the live particle system.
	/// </summary>
	protected ParticleSystem.MainModule 	m_psMain;
	protected ParticleSystem.ShapeModule 	m_psShape;
	protected ParticleSystem.EmissionModule m_psEmission;

	protected TrailRenderer m_tRenderer;

	protected float m_speed;
	protected int m_soul;
	/// <summary>
	/// The amount handed to the game scene on pickup. Only the three-argument setup sets it.
	/// </summary>
	protected int m_soulCount;

	protected SpiritManager m_manager;
	/// <summary>
	/// Both lists belong to the manager. exit adds this instance to m_pool and removes it from
	/// m_list.
	/// </summary>
	protected List<SpiritBase> m_pool;
	protected List<SpiritBase> m_list;

	/// <summary>
	/// The phases are 0 drift, 1 wait, 2 home, 10 stop emitting and 11 delay before deletion.
	/// </summary>
	protected int m_phase;
	/// <summary>
	/// Lifetime countdown, set to 20 seconds by setup.
	/// </summary>
	protected float m_time;
	/// <summary>
	/// Delay before kill in phase 11. The three-argument setup sets it to 0.5, but pickup resets it
	/// to 0, so after a pickup kill comes on the first phase 11 update. After a timeout the 0.5
	/// still applies.
	/// </summary>
	protected float m_time_delete;

	protected bool m_autoFlag;
	/// <summary>
	/// Records whether the looping effect is playing, so playMain only calls Play or Stop when the
	/// state changes.
	/// </summary>
	protected bool m_playMain;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// タスク更新
	//----------------------------------------
	public override void execUpdate()
	{
		float d = StTime.DELTA_TIME;

		switch (m_phase)
		{
			// Drift phase: speed drops by 1.2 per second, so a starting speed of 1.8 reaches 0
			// after 1.5 seconds. Emission stays off while the spirit moves along its launch
			// direction.
			case 0:
				m_speed -= (1.2f * d);
				if (m_speed <= 0)
				{
					++m_phase;
				}
				m_psEmission.rateOverTimeMultiplier = 0;
				m_position += m_moveVec * m_speed * d;
				playMain(false);
				break;
			// Wait phase: the spirit rises at 0.1 per second with emission at 60. It waits until
			// the player is inside the absorption range, the player is in spirit charge motion, or
			// autoFlag is set.
			case 1:
				if (m_speed <= 0)
				{
					m_position.y += d * 0.1f;
					m_psEmission.rateOverTimeMultiplier = 60;
					playMain(true);
				}
				if (checkAbsorptionArea(GameSceneManager.m_player.getCenter()) || GameSceneManager.m_player.checkSpiritChargeMotion() || m_autoFlag)
				{
					// Homing starts again from zero speed.
					m_speed = 0;
					++m_phase;
				}
				if (m_tRenderer != null)
				{
					m_tRenderer.enabled = false;
				}

				break;
			case 2:
				// Speed grows by 20 per second. The check comes before the add, so the last step
				// can pass 9; for example, 8.9 plus 20 × 0.016 gives 9.22.
				if (m_speed <= 9)
				{
					m_speed += (20*d);
				}
				// The direction is recomputed each frame toward the player's current center, so
				// the spirit follows a player who is moving.
				Vector3 t = GameSceneManager.m_player.getCenter();
				m_moveVec = t - m_position;
				m_moveVec.Normalize ();
				playMain(false);
				m_position += m_moveVec * m_speed * d;
				if (checkCollisionPlayer(t))
				{
					// Type M adds to the spirit total, while S and L add to the skill total. Sound
					// effect 16 plays in every case.
					if(m_type == TYPE.M)
					{
						GameSceneManager.spiritAdd(m_soulCount);
					}
					else
					{
						GameSceneManager.spiritAddSkill (m_soulCount);
					}
					GameSceneManager.playSe(16);

					m_time_delete = 0;
					m_phase = 10;
				}
				if (m_tRenderer != null)
				{
					m_tRenderer.enabled = true;
				}
				break;
			// Stops emitting new particles but lets the existing ones live out, then moves to the
			// delay phase.
			case 10:
				m_ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
				++m_phase;
			break;
			case 11:
				m_time_delete -= d;
				if (m_time_delete <= 0)
				{
					kill(false);
				}
			break;
		}
		// The lifetime counts down in every phase. If it runs out during phases 0 to 2, the spirit
		// goes straight to phase 10 without being picked up.
		m_time -= d;
		if (m_time <= 0)
		{
			if (m_phase < 10)
			{
				m_phase = 10;
			}
		}
		transform.localPosition = m_position;

		m_positionF = m_position;
		m_positionF.z = 0;
	}

	//----------------------------------------
	// 削除ハンドラ
	//----------------------------------------
	public override void exit()
	{
		// Removal handler: returns this instance to the shared pool so setup can reuse it.
		m_pool.Add(this);
		m_list.Remove(this);
	}

	//----------------------------------------
	// 当たり判定
	//----------------------------------------
	public bool checkCollisionPlayer(Vector3 pos)
	{
		// Pickup test: each side uses a sphere of radius 0.1.
		return StMath.checkHitSphereToSphere(pos, 0.1f, m_position, 0.1f);
	}

	//----------------------------------------
	// 吸収判定
	//----------------------------------------
	public bool checkAbsorptionArea(Vector3 pos)
	{
		// Uses the scene's absorption radius on the player's side and m_positionF, which has z set
		// to 0, on the spirit's side.
		return StMath.checkHitSphereToSphere(pos, GameSceneManager.SPIRIT_ABSORPTION_AREA_01, m_positionF, 0.1f);
	}

	//----------------------------------------
	// 設定（マネージャ等）
	//----------------------------------------
	public void setManager(SpiritManager man, List<SpiritBase> pool, List<SpiritBase> list)
	{
		// Must be called before exit runs, because exit uses both lists.
		m_manager = man;
		m_pool = pool;
		m_list = list;
	}

	//----------------------------------------
	// ループエフェクトを指定フラグ状態にする
	//----------------------------------------
	public void playMain(bool flag)
	{
		// Play(true) also plays child systems, and Stop with StopEmitting keeps the existing
		// particles alive. A call with the same flag as before only stores the flag again.
		if (flag)
		{
			if (!m_playMain)
			{
				m_ps.Play (true);
			}
		}
		else
		{
			if (m_playMain)
			{
				m_ps.Stop(false, ParticleSystemStopBehavior.StopEmitting);
			}
		}
		m_playMain = flag;
	}

	//----------------------------------------
	// プールから持ってきた時のセットアップ
	//----------------------------------------
	public void setup(int soul, Vector3 pos)
	{
		// Activates the object and caches its components the first time only. This overload leaves
		// m_soulCount, m_time_delete, the scale and the particle gravity as they were from the
		// previous use.
		gameObject.SetActive(true);

		if (m_ps == null)
		{
			m_ps = GetComponent<ParticleSystem>();
			m_psMain = m_ps.main;
			m_psShape = m_ps.shape;
			m_psEmission = m_ps.emission;
			m_tRenderer = GetComponent<TrailRenderer>();
		}

		m_position = pos;
		m_sPos = m_position;
		transform.localPosition = m_position;
		m_autoFlag = false;

		m_soul = soul;
		// A soul of 1 gives M, 2 gives L, and any other value gives S.
		if (m_soul == 1)
		{
			m_type = TYPE.M;
		}
		else if(m_soul == 2)
		{
			m_type = TYPE.L;
		}
		else
		{
			m_type = TYPE.S;
		}
		// Launch direction: x is from -1 to 1 and y from 0 to 1, then the vector is normalized, so
		// the spirit never starts off moving downward.
		m_moveVec.x = Random.Range(-100f, 100f)/100f;
		m_moveVec.y = Random.Range(0f, 100f)/100f;
		m_moveVec.z = 0;
		m_moveVec.Normalize();
		// Integer Random.Range leaves out 10, so the speed is 5 to 9 divided by 5, which is 1.0 to
		// 1.8.
		m_speed = Random.Range(5, 10)/5f;

		m_phase = 0;
		m_time = 20;
		if (m_tRenderer != null)
		{
			m_tRenderer.enabled = false;
		}
	}
	public void setup(int soul,int count, Vector3 pos)
	{
		gameObject.SetActive(true);

		if (m_ps == null)
		{
			m_ps = GetComponent<ParticleSystem>();
			m_psMain = m_ps.main;
			m_psShape = m_ps.shape;
			m_psEmission = m_ps.emission;
			m_tRenderer = GetComponent<TrailRenderer>();
		}

		m_position = pos;
		m_sPos = m_position;
		transform.localPosition = m_position;
		m_autoFlag = false;

		m_soul = soul;
		m_soulCount = count;
		if (m_soul == 1)
		{
			m_type = TYPE.M;
		}
		else if(m_soul == 2)
		{
			m_type = TYPE.L;
		}
		else
		{
			m_type = TYPE.S;
		}
		// A count of 1 gives scale 1, 10 gives 1.5, and any other value gives 2.
		if (m_soulCount == 1)
		{
			m_scale = new Vector3 (1, 1, 1);
		}
		else if (m_soulCount == 10)
		{
			m_scale = new Vector3 (1.5f, 1.5f, 1.5f);
		}
		else
		{
			m_scale = new Vector3 (2f, 2f, 2f);
		}
		transform.localScale = m_scale;
		m_moveVec.x = Random.Range(-100f, 100f)/100f;
		m_moveVec.y = Random.Range(0f, 100f)/100f;
		m_moveVec.z = 0;
		m_moveVec.Normalize();
		m_speed = Random.Range(5, 10)/5f;


		m_phase = 0;
		m_time = 20;
		// Clear removes particles left over from the previous use. Gravity is set to -0.5 times
		// the scale, for example -1 at scale 2.
		m_time_delete = 0.5f;
		if (m_tRenderer != null)
		{
			m_tRenderer.enabled = false;
		}
		m_ps.Clear();
		m_psMain.gravityModifierMultiplier = -0.5f*m_scale.x;
	}

	//----------------------------------------
	// フラグをセットする
	//----------------------------------------
	public void autoFlag(bool flag)
	{
		// When set to true, a waiting spirit starts homing on its next update, whatever its
		// distance from the player.
		m_autoFlag = flag;
	}
}
