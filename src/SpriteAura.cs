/*
 * Shows one fading copy of a sprite. start sets the sprite, resets alpha to 1 and activates the
 * object. Update then lowers alpha by 2 per second and deactivates the object once alpha reaches
 * 0.2, about 0.4 seconds later. The manager reuses inactive instances.
 */
using UnityEngine;

//---------------------------------------------------------
//オーラ
//---------------------------------------------------------
public class SpriteAura : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	public Color m_color;

	private SpriteRenderer m_sprite;
	private Vector3 m_position;
	private Vector3 m_scale;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// 開始
	//----------------------------------------
	private void Start()
	{
		m_sprite = GetComponent<SpriteRenderer>();
	}

	//----------------------------------------
	// 更新
	//----------------------------------------
	private void Update()
	{
		float d = StTime.DELTA_TIME;

		// The RGB of m_color comes from the inspector; only alpha is animated.
		m_color.a -=(2.0f*d);
		if(m_color.a <= 0.2)
		{
			gameObject.SetActive(false);
			return;
		}
		m_sprite.color = m_color;
	}

	//----------------------------------------
	// 開始
	//----------------------------------------
	public void start(Sprite s)
	{
		m_color.a = 1.0f;
		m_scale.x = m_scale.y = 1.0f;
		m_position.x = m_position.y = 0.0f;

		m_sprite.sprite = s;
		m_sprite.color = m_color;

		gameObject.SetActive(true);
		transform.localScale = m_scale;
	}

	//----------------------------------------
	// スプライト設定
	//----------------------------------------
	public void setSprite(Sprite s)
	{
		m_sprite.sprite = s;
	}
}
