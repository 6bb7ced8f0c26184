/*
 * Base for bosses whose HP is split into weakening stages. resetParam loads the first threshold,
 * and damage only lowers HP and records the combo at defeat. A subclass's stateNormal compares HP
 * with m_nextWeakenHp to start a damage motion, after which changeNextWeakenHp and then
 * shiftDmageNextAction move on to the next threshold and its action. After the last listed
 * threshold the target becomes 0, so the following stage is defeat. A dummy copy keeps a reference
 * to its master boss and does not show its own HP UI.
 */
using UnityEngine;
using System.Collections.Generic;

// ---------------------------------------------------------
/**
*	@brief ボスの基底
*	HPが段階ごとの値を下回ると弱体化（ダメージモーション）し、次の行動に移る。
*	ダメージで止まらず、撃破時のコンボを記憶する。分身は本体を持つ。
*/
// ---------------------------------------------------------
public class BossBase : EnemyBaseEa
{
	// 弱体化するHP（高い順）と、その後の行動 (inferred: set per boss, as its EnemyAction is)
	[SerializeField]
	protected List<int>				m_weakenHpList = new List<int>();
	/// <summary>
	/// Read at index m_weakenCount - 1, so entry 0 is the action used after the first weakening.
	/// </summary>
	[SerializeField]
	protected List<EnemyAction>		m_weakenEaList = new List<EnemyAction>();

	protected int					m_weakenCount;					// 弱体化した回数
	protected int					m_nextWeakenHp;					// 次に弱体化するHP（段階の後は0：撃破）
	protected int					m_breakTimeComboCount;			// 撃破時のコンボ数

	// 分身とその本体、別のボスに続く演出 (inferred: set on the boss's object, nothing sets them in code)
	[SerializeField]
	protected bool					m_dummyFlag;
	[SerializeField]
	protected BossBase				m_masterBoss;
	[SerializeField]
	protected bool					m_anotherBossFlag;

	// ---------------------------------------------------------
	/**
	*	@brief パラメーターのリセット（弱体化も最初から）
	*/
	// ---------------------------------------------------------
	public override void resetParam()
	{
		base.resetParam();

		m_weakenCount	= 0;
		m_nextWeakenHp	= getWeakenHp( 0 );
	}

	// ---------------------------------------------------------
	/**
	*	@brief 戦闘中はHPを表示（分身は本体のHP）
	*/
	// ---------------------------------------------------------
	public override void showHpUI()
	{
		if( ! m_dummyFlag )
		{
			GameSceneManager.m_uiManager.GetComponentInChildren<GameEnemyParamUI>( true ).setEnemy( this );
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief ダメージ（HPが減るだけで止まらない。弱体化はstateNormalで）
	*/
	// ---------------------------------------------------------
	public override void damage( AttackParam ap )
	{
		// Once HP is 0, further hits are ignored, so the combo recorded at the breaking hit is not
		// overwritten.
		if( m_eventEnemyWait || checkEventActive() || getHpNow() <= 0 )
		{
			return;
		}

		m_attackParamRecieve = ap;
		setDamageAttribute( ap );

		int damage = ap.m_damage;
		m_time_stop = 0;
		m_time_slow = 0;
		m_charaEvent.resetAttack();

		// HP may go below zero here for a moment; it is clamped to 0 just below, so a subclass can
		// test for defeat with getHpNow() == 0.
		m_hpNow -= damage;
		if( m_hpNow <= 0 )
		{
			m_hpNow = 0;
			// 撃破の演出と、その時のコンボ
			GameSceneManager.m_cutInManager.finishCutIn();
			// Read before comboAdd below counts this hit, so the stored value does not include the
			// breaking hit.
			m_breakTimeComboCount = GameSceneManager.COMBO_COUNT;
		}

		if( damage > 0 )
		{
			GameSceneManager.m_spiritManager.createSkill( 1, getCenter() );
			GameSceneManager.m_damageManager.popDamage( m_center, damage, false );
			GameSceneManager.comboAdd( 1 );
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief ダメージモーションに移れるか
	*/
	// ---------------------------------------------------------
	public virtual bool checkDamageMotionPossible()
	{
		return gameObject.layer != LayerManager.INVINCIBLE;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 次の弱体化するHPへ
	*/
	// ---------------------------------------------------------
	public void changeNextWeakenHp()
	{
		m_weakenCount++;
		m_nextWeakenHp = getWeakenHp( m_weakenCount );
	}

	// ---------------------------------------------------------
	/**
	*	@brief 弱体化の後の行動に移る（無ければ今の行動を最初から）
	*/
	// ---------------------------------------------------------
	public void shiftDmageNextAction()
	{
		// Must be called after changeNextWeakenHp has raised m_weakenCount to at least 1. For
		// example, with two listed actions the third weakening gives 3 - 1 = 2, which is not below
		// 2, so m_ea is kept and only restarted.
		if( m_weakenCount - 1 < m_weakenEaList.Count )
		{
			m_ea = m_weakenEaList[ m_weakenCount - 1 ];
		}
		m_eaLoop.Clear();
		resetEa();
		resetNextAction();
		resetAutoAttack();
	}

	// ---------------------------------------------------------
	/**
	*	@brief n番目の弱体化するHP（段階の後は0）
	*/
	// ---------------------------------------------------------
	protected int getWeakenHp( int n )
	{
		// With the list {3000, 1500}: n = 0 gives 3000, n = 1 gives 1500, and n = 2 or more gives
		// 0, the defeat stage.
		if( n < m_weakenHpList.Count )
		{
			return m_weakenHpList[ n ];
		}
		return 0;
	}
}
