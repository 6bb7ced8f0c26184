/*
 * A thrown bomb flies in a falling arc until its first trigger contact, then turns into a
 * one-second explosion and removes itself. Phase 0 moves the rigidbody and spins the sprite; phase
 * 1 counts down its life and switches the box collider off halfway. Each character is damaged at
 * most once while it stays in the hit list. setup must run before Update, because it caches the
 * rigidbody and colliders.
 */
using UnityEngine;

public class SummonMochizukiBomb : AttackBullet
{
	[SerializeField]
	private GameObject	m_bomb				= null;
	[SerializeField]
	private GameObject  m_effect			= null;
	private Transform   m_spriteTransform	= null;

	// コンディショナルな値
	Rigidbody		m_rb		= null;
	SphereCollider	m_sCollider	= null;
	BoxCollider		m_bCollider = null;
	private int m_phase = 0;

	private void Start()
	{
		// Transformを保持
		m_transform = transform;
	}

	private void Update()
	{
		float _deltaTime = StTime.DELTA_TIME;

		switch (m_phase)
		{
		case 0:
			// 投射中
			if (m_moveDir.y > -1.0f)
			{
				// Gravity: y drops by 2 per second until it reaches -1 or just below; from 0.75
				// that takes about 0.875 seconds.
				m_moveDir.y -= _deltaTime * 2.0f;
			}
			m_rb.position += m_moveDir * m_speed * _deltaTime;

			// その場でくるくるスプライトを回転させる
			m_spriteTransform.localEulerAngles += new Vector3(0.0f, 0.0f, -m_moveDir.x  * _deltaTime * 100.0f);

			break;
		case 1:
			// 爆発中
			m_time_live -= _deltaTime;
			if(m_time_live <= 0.0f)
			{
				Destroy(gameObject);
			}
			// 爆発の当たり判定は前半の0.5秒だけ（推定値）
			if(m_time_live <= 0.5f)
			{
				// Life starts at 1.0, so the box collider deals hits only while it counts from 1.0
				// down to 0.5.
				m_bCollider.enabled = false;
			}
			break;
		}

		// ヒットリストの管理
		for (int i = 0; i < m_hitDataList.Count; i++)
		{
			m_hitDataList[i].m_interval += _deltaTime;

			// Entries older than one second are dropped so that character can be hit again; i--
			// revisits the element that moved into the freed slot.
			if (m_hitDataList[i].m_interval > 1.0f)
			{
				m_hitDataList.RemoveAt(i);
				i--;
			}
		}
	}

	// 初期化
	public override void setup(Vector3 dir, float speed, float time)
	{
		base.setup(dir, speed, time);

		// The null rigidbody marks the first setup, so component lookups happen only once.
		if (m_rb == null)
		{
			m_rb		= GetComponent<Rigidbody>();
			m_sCollider = GetComponent<SphereCollider>();
			m_bCollider = GetComponent<BoxCollider>();
			m_spriteTransform = m_bomb.transform;
		}

		if (m_paramSend == null)
		{
			m_paramSend = new AttackParam();
		}
		// Parameters are copied again on every setup, so a reused bomb picks up the current
		// values.
		m_paramSend.setup(m_param);

		// リストの管理
		m_hitList.Clear();
	}

	// あたり判定
	void OnTriggerEnter(Collider other)
	{
		// Only the first contact starts the explosion; later contacts go straight to the damage
		// check below.
		if (m_phase == 0)
		{
			// 爆発へ
			m_phase = 1;

			// 球体あたり判定から
			// 爆発あたり判定へ
			m_sCollider.enabled = false;
			m_bCollider.enabled = true;

			// 物を画像制御
			m_bomb.SetActive(false);
			m_effect.SetActive(true);

			// 爆発は一秒で消えるように
			m_time_live = 1.0f;

			// 爆発音
			GameSceneManager.playSe(m_paramSend.m_hitSe);
		}

		// Contacts without a CharacterBase still start the explosion but deal no damage.
		CharacterBase characterBase = other.GetComponent<CharacterBase>();
		if (characterBase != null)
		{
			for (int i = 0; i < m_hitDataList.Count; i++)
			{
				// A character already in the hit list is not damaged again.
				if (m_hitDataList[i].m_obj == other.gameObject)
				{
					return;
				}
			}

			// リストに登録
			AttackBullet.BulletHitData data = new AttackBullet.BulletHitData();
			data.m_obj = other.gameObject;
			m_hitDataList.Add(data);

			// 攻撃を行う
			characterBase.damage(m_paramSend);

			// エフェクト
			EffectManager.playOneShot(m_paramSend.m_hitEffect, characterBase.getCenter());
		}
	}
}
