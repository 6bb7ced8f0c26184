/*
 * A collectible stage item that destroys itself at start if its save flag is already set, and
 * otherwise registers as a task. Once the player's center touches it, it records the pickup in
 * scene-wide counters, plays effects and an announcement, and ends its task.
 */
using UnityEngine;
using Talvenor;

//---------------------------------------------------------
//ステージアイテム
//---------------------------------------------------------
public class StageItemBase : StMonoBehaviourTask
{
	//***********************************************
	// 列挙型
	//***********************************************

	public enum ITEM_TYPE
	{
		/// <summary>
		/// Only MAKIMONO sets a skill id and the M counter; LETTER and ETC both take the other
		/// branch.
		/// </summary>
		MAKIMONO,
		LETTER,
		ETC
	}

	//***********************************************
	// フィールド
	//***********************************************

	[SerializeField]
	private ITEM_TYPE TYPE;
	[SerializeField]
	private int FLAG;
	[SerializeField]
	private int SKILL_ID = -1;
	[SerializeField]
	private GameObject ALTERNATIVE_ITEM;

	private int m_phase;
	private Vector3 m_position = new Vector3();

	//***********************************************
	// プロトタイプ宣言
	//***********************************************

	private void Start()
	{
		// An already-collected item is destroyed before it registers, so it never runs execUpdate.
		if (LocalSaveManager.getFlag(FLAG) > 0)
		{
			Destroy(this.gameObject);
			return;
		}
		StMonoBehaviourTaskManager.addTaskTail(this, 4);
	}

	public override void initStart()
	{
		// Collision tests use this position cached at init, not the live transform.
		m_position = transform.localPosition;
	}

	public override void execUpdate()
	{
		if (GameSceneManager.m_player == null)
		{
			return;
		}

		switch (m_phase)
		{
			// A hit only advances the phase, so the pickup itself happens on the following update.
			case 0:
				if (checkCollisionPlayer(GameSceneManager.m_player.getCenter()))
				{
					++m_phase;
				}
				break;
			case 1:
				GameSceneManager.ITEM_FLAG_LIST.Add (FLAG);
				EffectManager.playOneShot(EffectManager.ITEM_GET, transform.localPosition);
				if (TYPE == ITEM_TYPE.MAKIMONO)
				{
					GameSceneManager.ITEM_SKILL_ID = SKILL_ID;
					GameSceneManager.ITEM_M_COUNT++;
					GameSceneManager.playSe(38);
					GameSceneManager.playVoice(54);
				}
				else
				{
					GameSceneManager.ITEM_SKILL_ID = -1;
					GameSceneManager.ITEM_L_COUNT++;
					GameSceneManager.playSe(38);
					GameSceneManager.playVoice(55);
				}
				GameSceneManager.m_uiManager.playAnnounceItem(FLAG);
				kill(true);
				break;
		}
	}

	public override void exit()
	{
	}

	public bool checkCollisionPlayer(Vector3 pos)
	{
		// Passes a radius of 0.3 around the player point and 0.4 around the cached item position.
		return StMath.checkHitSphereToSphere(pos, 0.3f, m_position, 0.4f);
	}
}
