/*
 * A support summon that appears beside the player, restores the player through efficacy, and can
 * combine with the IZANAI and SANBO summons. If both are active, Start sends them back and sets
 * the shared SUMMON_COMBINATION flag. escape clears that flag only when this instance set it.
 * finish moves m_phase to 10, so the next Update destroys the object, and Update steps the
 * animator by hand on every frame.
 */
using System.Collections.Generic;
using Talvenor;
using UnityEngine;

public class SummonKosuke : SummonCharacterBase
{
	// コンディショナルな変数
	private int m_phase = 0;
	private bool m_combinationFlag = false;

	// 祈りのオーブリスト
	[SerializeField]
	private List<ConvergeParticlePoint> m_convergeParticleList = null;
	// 合成ID
	private List<int> m_combinationIDList = new List<int>();


	private void Start()
	{
		setup();

		// 生成位置
		setupStartPosition();

		// 合体チェック開始
		// 先に召喚されていたかチェック
		if (GameSceneManager.checkSummonActive(SBook.IZANAI) && GameSceneManager.checkSummonActive(SBook.SANBO))
		{
			GameSceneManager.forcedReturnSummonID(SBook.IZANAI);
			GameSceneManager.forcedReturnSummonID(SBook.SANBO);
			GameSceneManager.SUMMON_COMBINATION = true;
			m_combinationFlag = true;
		}
	}

	private void Update()
	{
		switch (m_phase)
		{
		case 0:
			// 通常はactiveマネージャーから操作される
			break;
		case 10:
			// 修復時間が終わったら自身を削除
			Destroy(gameObject);
			break;
		}

		//ここでアニメーションを実行
		m_animator.Update(StTime.DELTA_TIME);
	}

	// お守りの効力
	public override void efficacy(int id)
	{
		// The player is cast to PSaizo. Level 1 restores 0.3, level 2 restores 0.5, and any other
		// level restores 1.0.
		PSaizo player = (PSaizo)GameSceneManager.m_player;

		// レベル1ならパワー小、レベル2ならパワー中
		if (m_lv == 1)
		{
			// 設置物回復
			player.recovery(0.3f);
		}
		else if (m_lv == 2)
		{
			// 設置物回復
			player.recovery(0.5f);
		}
		else
		{
			// 設置物回復
			player.recovery(1.0f);
		}
	}

	// 効力が使い果たされ撤退させるための処理
	public override void finish()
	{
		m_phase = 10;
	}

	// 帰還カードで戻るときの処理
	public override void escape()
	{
		base.escape();

		// 共通処理
		if (m_combinationFlag)
		{
			GameSceneManager.SUMMON_COMBINATION = false;
		}
	}

	// 生成起動時の座標調整
	public void setupStartPosition()
	{
		// 初期化
		Vector3 _myPos = GameSceneManager.m_player.getPosition();
		Vector3 _myScale = GameSceneManager.m_player.getScale();
		Vector3 _setupPos = _myPos;
		Vector3 _setupScale = _myScale;

		// 自分のパス
		_myPos.y += 1.0f;

		// 左右に壁や穴がある際の微調整を行う
		if (_myScale.x > 0.0f)
		{
			// Probe 1.5 units on the facing side first, then the other side. A clear side puts the
			// summon on the ground 1 unit that way, turned toward the player; if both sides are
			// blocked it keeps the player's position and scale.
			if (!checkRayHitSummonHindrance(_myPos, new Vector3(1.0f, 0.0f, 0.0f), 1.5f))
			{
				_setupPos = getGroundPosition(_myPos + new Vector3(1.0f, 0.0f, 0.0f), _setupPos);
				_setupScale.x = -1.0f;
			}
			else if (!checkRayHitSummonHindrance(_myPos, new Vector3(-1.0f, 0.0f, 0.0f), 1.5f))
			{
				_setupPos = getGroundPosition(_myPos + new Vector3(-1.0f, 0.0f, 0.0f), _setupPos);
				_setupScale.x = 1.0f;
			}
		}
		else
		{
			if (!checkRayHitSummonHindrance(_myPos, new Vector3(-1.0f, 0.0f, 0.0f), 1.5f))
			{
				_setupPos = getGroundPosition(_myPos + new Vector3(-1.0f, 0.0f, 0.0f), _setupPos);
				_setupScale.x = 1.0f;
			}
			else if (!checkRayHitSummonHindrance(_myPos, new Vector3(1.0f, 0.0f, 0.0f), 1.5f))
			{
				_setupPos = getGroundPosition(_myPos + new Vector3(1.0f, 0.0f, 0.0f), _setupPos);
				_setupScale.x = -1.0f;
			}
		}

		// セット
		m_transform.localPosition = _setupPos;
		m_transform.localScale = _setupScale;
	}

	// 召喚を妨げる障害物があるか
	public bool checkRayHitSummonHindrance(Vector3 pos, Vector3 dir, float len)
	{
		if (Physics.Linecast(pos, pos + dir * len, GameSceneManager.CHARALAYER_FORBID_SUMMON))
		{
			return true;
		}
		return false;
	}

	// 地面座標取得
	public Vector3 getGroundPosition(Vector3 pos, Vector3 defPos)
	{
		Vector3 _returnPos = defPos;
		RaycastHit rh;
		// Casts down from 1.5 units above pos for 4 units, so it finds ground up to 2.5 below pos;
		// otherwise defPos is kept.
		if (Physics.Raycast(pos + new Vector3(0.0f, 1.5f, 0.0f), new Vector3(0.0f, -1.0f, 0.0f), out rh, 4.0f, GameSceneManager.CHARALAYER_LINECAST))
		{
			_returnPos = rh.point;
		}
		return _returnPos;
	}

	// 合体
	public bool conbination()
	{
		if (m_combinationFlag)
		{
			// Uses two entries of m_convergeParticleList; the orbs converge 1 unit to each side
			// and 0.5 up.
			m_convergeParticleList[0].setConvergePoint(m_transform.position + new Vector3(1.0f, 0.5f, 0.0f));
			m_convergeParticleList[1].setConvergePoint(m_transform.position + new Vector3(-1.0f, 0.5f, 0.0f));
		}

		// 合成できるかチェック
		if (m_combinationFlag)
		{
			CombiSummonEffectManager.effect(CSUMMON.KOSUKE, m_transform.localPosition);
		}

		// The result tells the caller whether to play its own combination effects.
		return m_combinationFlag;
	}
}
