/*
 * Moves an object that leaves its parent, flies straight and comes back. setup(pos, dir, speed,
 * powAdd) detaches it under the map objects parent and starts phase 10; after 2 seconds, a wall or
 * any trigger contact it arcs home on a quadratic Bézier curve (phases 30 to 32), while comeBack
 * sends it straight at the parent instead (phases 20 and 21). On arrival it reparents, calls
 * comeBack on the sibling BossSeikaiIsa named isa, and deactivates. Phase 0 means idle, which
 * checkReturn reports.
 */
using UnityEngine;

public class BulletIsa : MonoBehaviour
{
	public GameParam_Attack m_param;

	protected BossSeikaiIsa m_isa;
	protected Transform m_transform;
	protected Transform m_parent;
	protected Transform m_spriteTransform;

	protected int m_powAdd;

	protected AttackParam m_paramSend = new AttackParam ();

	protected Vector3 m_moveDir;
	protected float m_speed;

	protected float m_shotTime;

	protected int m_phase;

	protected Vector3 m_returnPointS;
	protected Vector3 m_returnPointE;
	protected Vector3 m_returnPointM;
	protected float m_retrunTime;
	protected Vector3 m_returnPosition;

	//回転する
	protected float m_speedRot = 16 * 80;
	protected Vector3 m_rotate;

	void Start () 
	{
		setup ();
	}

	//更新
	void Update () 
	{
		{
			float deltaTime = StTime.DELTA_TIME;
			switch (m_phase) {
			case 0:
				//しない
				break;
			case 10:
				m_transform.localPosition += m_moveDir * m_speed * StTime.DELTA_TIME;
				// A wall within 0.2 units ahead zeroes the timer, so this frame switches to the
				// arc return.
				if (checkRayHitWall ()) {
					//回収弾は攻撃を止めて戻る
					m_shotTime = 0.0f;
				}

				//一定時間したら戻る
				m_shotTime -= deltaTime;
				if (m_shotTime < 0.0f) {
					m_phase = 30;
				}
				break;
			case 20:
				{
					// Aims at the parent in the xy plane; phase 21 flies along it and comes back
					// here every second to re-aim.
					Vector3 dirMaster = m_parent.position - m_transform.position;
					//ここからはマスターの所に戻る
					m_moveDir = dirMaster;
					m_moveDir.z = 0.0f;
					m_moveDir.Normalize ();
					m_phase++;
				}
				break;
			case 21:
				{
					float speed = m_speed * deltaTime;
					m_transform.localPosition += m_moveDir * speed;
					{
						//自分とマスターの距離を考慮
						Vector2 vec = m_transform.position;
						Vector2 vecMaster = m_parent.position;
						// Arrival is within two frames of travel, e.g. speed 10 at 0.016 s per
						// frame gives 0.32 units.
						if (Vector2.Distance (vec, vecMaster) <= speed * 2.0f) {
							m_phase = 0;

							m_transform.SetParent (m_parent, false);
							m_isa.comeBack ();
							this.gameObject.SetActive (false);
						} else {
							//定期的に向きを変える
							m_shotTime += deltaTime;
							if (m_shotTime >= 1.0f) {
								m_shotTime = 0;
								m_phase = 20;
							}
						}
					}
				}
				break;
			case 30:
				{
					//制御点
					m_returnPointS = m_transform.position;
					m_returnPointE = m_parent.position;
					// End point is the parent with y 1.0; the middle point sits halfway in x and
					// rises 0.8 times the x distance, e.g. from x 6 to 0 it is at x 3, 4.8 above
					// the start.
					m_returnPointE.y = 1.0f;
					m_returnPointM.x = m_returnPointS.x + (m_returnPointE.x - m_returnPointS.x) / 2.0f;
					m_returnPointM.y = m_returnPointS.y + Mathf.Abs (m_returnPointE.x - m_returnPointS.x) * 0.8f;

					m_phase++;
				}
				break;
			case 31:
				// Time runs from 0 to 1 over one second and is clamped at 1 before the last
				// position is set, so the object lands on the end point.
				m_retrunTime += StTime.DELTA_TIME * 1.0f;
				if (m_retrunTime > 1.0f) {
					m_retrunTime = 1.0f;
					m_phase++;
				}
				{
					float t = m_retrunTime;
					m_returnPosition = 
						(1.0f - t) * (1.0f - t) * m_returnPointS +
						2.0f * (1.0f - t) * t * m_returnPointM +
						t * t * m_returnPointE;
					m_transform.position = m_returnPosition;
				}
				break;
			case 32:
				m_phase = 0;
				m_retrunTime = 0.0f;
				m_transform.SetParent (m_parent, false);
				m_isa.comeBack ();
				this.gameObject.SetActive (false);
				break;
			}
		}
		//回転させる
		m_rotate.z += m_spriteTransform.localScale.x * m_speedRot * StTime.DELTA_TIME;
		if (m_rotate.z <= -360.0f) {
			m_rotate.z += 360.0f;
		} else if (m_rotate.z >= 360.0f) {
			m_rotate.z -= 360.0f;
		}
		m_spriteTransform.localEulerAngles = m_rotate;
	}

	void OnTriggerEnter (Collider other)
	{
		CharacterBase charaBase = other.GetComponent <CharacterBase> ();
		if (charaBase != null) {
			// Each hit sets m_paramSend up from m_param and adds m_powAdd before passing it on.
			m_paramSend.setup (m_param);
			m_paramSend.m_damage += m_powAdd;
			charaBase.damage (m_paramSend);
			GameSceneManager.playSe (m_paramSend.m_hitSe);
			EffectManager.playOneShot (m_paramSend.m_hitEffect, m_transform.localPosition);
		}
		if (m_phase == 10) {
			m_phase = 30;
		}
	}

	public void setup()
	{
		// Caches once; needs the sprite as child 0 and a parent with a child named isa holding
		// BossSeikaiIsa.
		if (m_transform == null) {
			m_transform = this.transform;
			m_parent = this.transform.parent;
			m_spriteTransform = this.transform.GetChild (0);
		
			Transform tf = m_parent.Find ("isa");
			m_isa = tf.GetComponent <BossSeikaiIsa> ();
		}
	}

	public void setup (Vector3 pos, Vector3 dir, float speed, int powAdd)
	{
		setup ();
		m_transform.SetParent (GameSceneManager.m_mapObjectsParent, false);
		m_transform.position = pos;
		m_moveDir = dir;
		if (m_moveDir.x < 0.0f) {
			m_spriteTransform.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);
		} else {
			m_spriteTransform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
		m_speed = speed;
		m_powAdd = powAdd;

		m_rotate.z = 0.0f;
		m_spriteTransform.localEulerAngles = m_rotate;

		this.gameObject.SetActive (true);
		m_phase = 10;
		// Straight flight lasts 2 seconds unless a wall or trigger ends it sooner.
		m_shotTime = 2.0f;
		GameSceneManager.playVoice (m_param.m_voice);
	}

	public bool checkReturn()
	{
		if (m_phase == 0) {
			return true;
		}
		return false;
	}
	public void comeBack()
	{
		// Ignored when idle; from any other phase, even mid-arc, it switches to homing and resets
		// the arc time.
		if (m_phase == 0) {
			
		} else {
			m_phase = 20;
			m_retrunTime = 0.0f;
		}
	}

	public bool checkRayHitWall()
	{
		Vector3 vecD = m_transform.localPosition;
		Vector3 vecS = vecD + m_moveDir * 0.2f;

		if (Physics.Linecast (vecD, vecS, 33554688)) {
			return true;
		}

		return false;
	}
}
