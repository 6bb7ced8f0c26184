/*
 * Prepares attacks and bullets for the boss's event component, each from a copy of an m_apList
 * entry with getPowAdd added to its damage. setParam_Attack plays the swing sound, mirrors
 * push-back when the character's scale x is negative, and hands the result to m_attackCollision.
 * shot spawns a bullet under the map objects parent, aimed from the attack collision's position at
 * the player's center.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossUnnoEvent : EnemyEventBase
{
	//弾の発射物を設定します
	[SerializeField]
	List <GameObject> m_bulletList;

	public override void setParam_Attack(int paramIndex)
	{
		AttackParam sendParam = new AttackParam();
		sendParam.setup(m_apList[paramIndex]);
		GameSceneManager.playSe(sendParam.m_swingSe);
		if (m_charaBase.getScale().x < 0.0f)
			sendParam.m_pushBack.x *= -1.0f;

		sendParam.m_damage += m_charaBase.getPowAdd();
		//エリアアタック設定
		m_attackCollision.setAttackParam(sendParam);
	}

	public override void shot(int id)
	{
		float speed = 6.0f;
		Vector3 scale = m_charaBase.getScale();
		AttackParam apShot = null;
		AttackBullet ab = null;
		// Id 0 uses m_apList[1], prefab 0 and getSpeedBullet1; any other id uses m_apList[2],
		// prefab 1 and getSpeedBullet2 and also plays a voice; both pass 3.0 to setup.
		if (id == 0)
		{
			apShot = new AttackParam();
			apShot.setup(m_apList[1]);
			apShot.m_damage += m_charaBase.getPowAdd();
			speed = m_charaBase.getSpeedBullet1();
			Vector3 dir = new Vector3(0, 0, 1);
			Vector3 createPos = m_attackCollision.transform.position;
			dir = GameSceneManager.m_player.getCenter() - createPos;
			dir.Normalize();
			GameObject obj = GameObject.Instantiate(m_bulletList[0]);
			obj.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
			obj.transform.position = m_attackCollision.transform.position;
			ab = obj.GetComponent<AttackBullet>();
			ab.setup(dir, speed, 3.0f, apShot);
			Talvenor.StMonoBehaviourTaskManager.addTaskTail(ab, 1);
		}
		else
		{
			apShot = new AttackParam();
			apShot.setup(m_apList[2]);
			apShot.m_damage += m_charaBase.getPowAdd();
			speed = m_charaBase.getSpeedBullet2();
			Vector3 dir = new Vector3(0, 0, 1);
			Vector3 createPos = m_attackCollision.transform.position;
			dir = GameSceneManager.m_player.getCenter() - createPos;
			dir.Normalize();
			GameObject obj = GameObject.Instantiate(m_bulletList[1]);
			obj.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
			obj.transform.position = m_attackCollision.transform.position;
			ab = obj.GetComponent<AttackBullet>();
			ab.setup(dir, speed, 3.0f, apShot);
			Talvenor.StMonoBehaviourTaskManager.addTaskTail(ab, 1);
			GameSceneManager.playVoice(705);
		}
		GameSceneManager.playSe(47);
	}
}
