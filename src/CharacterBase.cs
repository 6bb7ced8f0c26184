/*
 * Shared base component for characters: it keeps a parameter asset, the current STATE, position,
 * scale, HP and cached Unity components, and answers questions about which animation layer 0 of
 * the Animator is playing. Start caches the Rigidbody and Animator, turns the Animator off, finds
 * the CollisionGround child, records the starting scale and then fills HP through resetParam, so
 * m_param must be assigned before Start runs for HP to be non-zero. CharacterEventBase forwards
 * calls such as combo_enable, downFinish and stopMove to the virtual hooks here, many of which do
 * nothing or return fixed defaults until a subclass overrides them. The motion checks all compare
 * the current state's full path hash with the HASH_ fields.
 */
using UnityEngine;
using Talvenor;
using System.Collections.Generic;

/// <summary>
/// Derived character classes extend this through its virtual methods; the non-virtual motion checks
/// are shared as they are.
/// </summary>
public class CharacterBase : MonoBehaviour {
    public const float DEFAULT_GRAVITY = 30.0f;

	/// <summary>
	/// キャラクターの態勢
	/// </summary>
	public enum CHARA_SIZE {
		NORMAL = 0,     // 通常時
		SLIDING,		// スライディング
		/// <summary>
		/// MAX equals 2, the number of postures listed before it, so it can serve as a count when
		/// looping over postures.
		/// </summary>
		MAX
	};

	/// <summary>
	/// キャラクターの状態(なんかあるからステータス避けてます)
	/// </summary>
	public enum STATE {
        NORMAL = 0,		// 通常時
		GRAB_WALL,		// 壁掴み
		CLIMB,			// 壁登り
		SLIDING,		// スライディング
		KEMURIDAMA,		// けむり玉
		MIGAWARI,		// 変わり身
		MOZUOTOSHI,		// もず落とし
		DAMAGE,			// ダメージ
		DEATH,			// 死亡
		DOWNSMASH,		// 打ち下げられる
		EVENT,			// イベント中

		/// <summary>
		/// MAX equals 11, the number of real states listed before it.
		/// </summary>
		MAX,
	};

    /// <summary>
    /// resetParam, checkThrow, getHpMax, getSpeed, getJumpPower and both bullet-speed getters
    /// return zero, false or leave values unchanged when this is null.
    /// </summary>
    public GameParam_Status m_param;	// パラメータ
	/// <summary>
	/// spriteRendererEnable looks up its SpriteRenderer on this component's GameObject rather than
	/// on the character's own.
	/// </summary>
	public CharacterEventBase m_charaEvent;	// イベント管理

	// キャラクターの当たり判定情報(1が通常時、2がスライディング時)
	public List<Vector2>	m_ccStateCenter;	// 中心座標
	public List<float>		m_ccStateRadius;	// 半径
    public List<float>      m_ccStateHeight;    // 高さ
    public float            m_centerHeight;     // 中心部分の高さ

    /// <summary>
    /// In this class only shiftEvent writes the state, setting EVENT or NORMAL; getState and
    /// checkAnimetionUpdateState read it.
    /// </summary>
    protected STATE m_state;     // 状態

	// param
	protected Vector3 m_position;	// 座標
	/// <summary>
	/// The sign of x carries the facing: eventDir flips it, and CharacterEventBase.setParam_Attack
	/// mirrors push-back when it is negative.
	/// </summary>
	protected Vector3 m_scale;		// 向き
	protected Vector3 m_center;		// 中心点の座標
	/// <summary>
	/// resetParam sets this to getHpMax; getHpNow returns it.
	/// </summary>
	protected int m_hpNow;			// HP現在数値
	protected int m_hpMax;			// HPマックス数値
	protected int m_jumpCount;		// ジャンプ(壁蹴りなどで使用しないように気をつける)
	protected int m_dashCount;		// ダッシュ回数
	protected int m_groundCheck;    // 接地チェック
    protected Transform m_transform;
    protected Rigidbody m_rb;
	protected Animator m_animator;	// アニメーター
	/// <summary>
	/// Written by combo_enable, where any non-zero flag means true.
	/// </summary>
	protected bool m_comboEnable;		// コンボフラグ入れ物
	/// <summary>
	/// downFinish sets this to true and nothing in this class sets it back to false, so a reader
	/// has to clear it before waiting for the next down.
	/// </summary>
	protected bool m_downFinish;		// ダウンイベント終了
	/// <summary>
	/// Holds the attribute of the last hit from setDamageAttribute; 0 after resetDamageAttribute,
	/// and checkAttributeStun treats 1 as stun.
	/// </summary>
	protected int m_damageAttribute;
	protected PlayerCollision m_collisionGround; // 地面判定

	// ★状態とそのアニメーション管理
	protected readonly int HASH_WAIT_01		= Animator.StringToHash("Base Layer.wait_01");
	/// <summary>
	/// These are full-path hashes that include the "Base Layer." prefix, so they equal
	/// AnimatorStateInfo.fullPathHash only for states with exactly these names directly in that
	/// layer; renaming or nesting a state in the controller makes every check using its hash return
	/// false.
	/// </summary>
	protected readonly int HASH_IDLE_01		= Animator.StringToHash("Base Layer.idle_01");
	protected readonly int HASH_IDLE_02		= Animator.StringToHash("Base Layer.idle_02");
	protected readonly int HASH_JUMP_UP		= Animator.StringToHash("Base Layer.jump_up");
	protected readonly int HASH_JUMP_DOWN   = Animator.StringToHash("Base Layer.jump_down");
	protected readonly int HASH_JUMP_TOP	= Animator.StringToHash("Base Layer.jump_top");
	protected readonly int HASH_MOVE_01		= Animator.StringToHash("Base Layer.move_01");
	protected readonly int HASH_RUN_01		= Animator.StringToHash("Base Layer.run_01");
	protected readonly int HASH_ATTACK_01   = Animator.StringToHash("Base Layer.attack_01");
	protected readonly int HASH_ATTACK_02   = Animator.StringToHash("Base Layer.attack_02");
	protected readonly int HASH_ATTACK_03   = Animator.StringToHash("Base Layer.attack_03");
	protected readonly int HASH_ATTACK_04   = Animator.StringToHash("Base Layer.attack_04");
	protected readonly int HASH_ATTACK_05	= Animator.StringToHash("Base Layer.attack_05");
	protected readonly int HASH_ATTACK_06	= Animator.StringToHash("Base Layer.attack_06");
	protected readonly int HASH_ATTACK_07	= Animator.StringToHash("Base Layer.attack_07");
	protected readonly int HASH_ATTACK_AIR_01 = Animator.StringToHash("Base Layer.attack_air_01");
	protected readonly int HASH_ATTACK_AIR_02 = Animator.StringToHash("Base Layer.attack_air_02");
	protected readonly int HASH_ATTACK_AIR_03 = Animator.StringToHash("Base Layer.attack_air_03");
	protected readonly int HASH_ATTACK_AIR_04 = Animator.StringToHash("Base Layer.attack_air_04");
	protected readonly int HASH_ATTACK_AIR_05 = Animator.StringToHash("Base Layer.attack_air_05");
	protected readonly int HASH_SHOT_01 = Animator.StringToHash("Base Layer.shot_01");
	protected readonly int HASH_SHOT_02 = Animator.StringToHash("Base Layer.shot_02");
	protected readonly int HASH_SHOT_AIR_01 = Animator.StringToHash("Base Layer.shot_air_01");
	protected readonly int HASH_SHOT_AIR_02 = Animator.StringToHash("Base Layer.shot_air_02");
	protected readonly int HASH_SHOT_CLIMB_01 = Animator.StringToHash("Base Layer.shot_climb_01");
	protected readonly int HASH_SHOT_CLIMB_02 = Animator.StringToHash("Base Layer.shot_climb_02");
	protected readonly int HASH_DASH_AIR	= Animator.StringToHash("Base Layer.dash_air");
	protected readonly int HASH_SLIDING		= Animator.StringToHash("Base Layer.sliding_01");
	protected readonly int HASH_GUARD		= Animator.StringToHash("Base Layer.guard_01");
	protected readonly int HASH_GRAB		= Animator.StringToHash("Base Layer.grab_01");
	protected readonly int HASH_CLIMB_IDLE	= Animator.StringToHash("Base Layer.climb_idle_01");
	protected readonly int HASH_CLIMB		= Animator.StringToHash("Base Layer.climb_01");
	protected readonly int HASH_CHARGE		= Animator.StringToHash("Base Layer.charge_01");
	protected readonly int HASH_DAMAGE_01	= Animator.StringToHash("Base Layer.damage_01");
	protected readonly int HASH_DOWN_01		= Animator.StringToHash("Base Layer.down_01");
	protected readonly int HASH_ATTACK_SP_01	= Animator.StringToHash("Base Layer.attack_sp_01");
	protected readonly int HASH_ATTACK_SP_02	= Animator.StringToHash("Base Layer.attack_sp_02");
	protected readonly int HASH_ATTACK_SP_03	= Animator.StringToHash("Base Layer.attack_sp_03");
	protected readonly int HASH_ATTACK_SP_04	= Animator.StringToHash("Base Layer.attack_sp_04");
	protected readonly int HASH_ATTACK_SP_05	= Animator.StringToHash("Base Layer.attack_sp_05");
	protected readonly int HASH_ATTACK_SP_06	= Animator.StringToHash("Base Layer.attack_sp_06");
	protected readonly int HASH_ATTACK_SP_07	= Animator.StringToHash("Base Layer.attack_sp_07");
	protected readonly int HASH_SP_MOZUOTOSH = Animator.StringToHash("Base Layer.sp_mozuotoshi");
	protected readonly int HASH_KEMURIDAMA	= Animator.StringToHash("Base Layer.kemuridama_01");
	protected readonly int HASH_SHOKAN_01	= Animator.StringToHash("Base Layer.shokan_01");
	protected readonly int HASH_CLEAR_01	= Animator.StringToHash("Base Layer.clear_01");
	protected readonly int HASH_TEST		= Animator.StringToHash("Base Layer.sp_Test");
	protected readonly int HASH_TEST_02		= Animator.StringToHash("Base Layer.sp_test_02");

	// ★イベントで使う変数
	protected Vector3 EVENT_MOVE = new Vector3();					// 移動
	/// <summary>
	/// EVENT_MOVE and EVENT_ANIM only record what the event setters pass in; nothing in this class
	/// reads them back.
	/// </summary>
	protected string EVENT_ANIM = string.Empty;						// アニメーション

	void Start() {
        m_rb = GetComponent<Rigidbody>();
        m_animator = GetComponent<Animator>();
		// The Animator is disabled as soon as it is fetched, so it does not advance its states
		// until other code enables it again.
		m_animator.enabled = false;
		// Transform.Find returns null when no direct child named CollisionGround exists, and
		// calling GetComponent on that null then throws, so the prefab needs this child.
		m_collisionGround = transform.Find("CollisionGround").GetComponent<PlayerCollision>();
        // The starting local scale is kept so that eventDir can flip only the sign of x while
        // keeping its size.
        m_scale = gameObject.transform.localScale;
        // Runs last, after the components are cached; with no m_param assigned it returns early
        // and HP stays at 0.
        resetParam(); // パラメータに従い数値更新
	}

	void Update() {

	}

	/// <summary>
	/// 場所の設定
	/// </summary>
	/// <param name="pos"></param>
	public virtual void setPosition( Vector3 pos ) {
		// Only the stored value changes; the transform is not moved, unlike eventSetPosition.
		m_position = pos;
	}

	/// <summary>
	/// 状態を取得します
	/// </summary>
	/// <returns>状態</returns>
	public virtual STATE getState() { return m_state; }

	/// <summary>
	/// レイヤーの設定
	/// </summary>
	/// <param name="layer">Layer.</param>
	public virtual void setLayer( int layer ) {
		// Only this GameObject's layer changes; child objects keep their own layers.
		gameObject.layer = layer;
	}

	/// <summary>
	/// レイヤーの取得
	/// </summary>
	/// <returns>Layer.</returns>
	public virtual int getLayer() {
		return gameObject.layer;
	}

	public virtual void spriteRendererEnable(bool flag) {
		// A GameObject without a SpriteRenderer is left alone instead of raising an error.
		SpriteRenderer sr = m_charaEvent.GetComponent<SpriteRenderer>();
		if (sr != null) {
			sr.enabled = flag;
		}
	}

	public virtual void resetParam() {
        if (m_param == null) return;
        // Refills HP to the asset's maximum, for example 0 to 120 when m_hpMax in the asset is
        // 120.
        m_hpNow = getHpMax();
    }

	public virtual void shiftEvent(bool flag) {
		// Both entering and leaving an event restart idle_01 on layer 0 from normalized time 0,
		// then set the state; Play here takes the state name, not one of the HASH_ fields.
		m_animator.Play("idle_01", 0, 0f);
		if (flag) {
			m_state = STATE.EVENT;
		}
		else {
			m_state = STATE.NORMAL;
		}
	}

	public virtual void resetAnim() {
		/* do nothing*/
	}

	/// <summary>
	/// アニメーションの更新を見るかどうかのチェック
	/// </summary>
	/// <returns>The animetion update state.</returns>
	public virtual bool checkAnimetionUpdateState() {
		// Only the MIGAWARI state turns animation update checks off; every other state, EVENT
		// included, returns true.
		if (m_state == STATE.MIGAWARI) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 判定リストの手前に別のObjが存在しているかチェックする
	/// </summary>
	/// <returns></returns>
	public virtual bool checkLineFront() {
		return true;
	}

	public virtual bool checkAnimEnd() {
		// normalizedTime keeps growing on looping states (2.4 after two loops and a bit), so a
		// looping animation counts as ended after its first cycle and stays ended; a state just
		// entered reads near 0 and returns false.
		if (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) return false;

		return true;
	}

	public virtual bool checkProgressEventState() {
		return true;
	}

	public virtual bool checkNoDamageState() {
		return false;
	}

	public virtual bool checkMotion(int hash) {
		// The argument must be a full-path hash such as the HASH_ fields; a short name hash never
		// matches fullPathHash.
		if (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == hash) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// アイドルモーション判定
	/// </summary>
	/// <returns></returns>
	public virtual bool checkIdleMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		// Only idle_01 and idle_02 count; wait_01 does not.
		if (info.fullPathHash == HASH_IDLE_01 || info.fullPathHash == HASH_IDLE_02) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// 共通モーション判定
	/// </summary>
	/// <returns></returns>
	public virtual bool checkCommonMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		// Same as checkIdleMotion plus run_01.
		if (info.fullPathHash == HASH_IDLE_01
		    || info.fullPathHash == HASH_IDLE_02
		    || info.fullPathHash == HASH_RUN_01) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// 移動しても良いアニメをcheckする
	/// </summary>
	/// <returns></returns>
	public bool checkMoveMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		// The result is inverted: any state in this list blocks movement, and every state not
		// listed, including jumps, air attacks and air shots, returns true.
		if (info.fullPathHash == HASH_ATTACK_01 ||
		    info.fullPathHash == HASH_ATTACK_02 ||
		    info.fullPathHash == HASH_ATTACK_03 ||
		    info.fullPathHash == HASH_ATTACK_04 ||
		    info.fullPathHash == HASH_ATTACK_05 ||
		    info.fullPathHash == HASH_ATTACK_06 ||
		    info.fullPathHash == HASH_ATTACK_07 ||
		    info.fullPathHash == HASH_SHOT_01 ||
		    info.fullPathHash == HASH_SHOT_02 ||
		    info.fullPathHash == HASH_SLIDING ||
			info.fullPathHash == HASH_DASH_AIR ||
			info.fullPathHash == HASH_CLIMB ||
			info.fullPathHash == HASH_GUARD ||
			info.fullPathHash == HASH_CHARGE ||
			info.fullPathHash == HASH_ATTACK_SP_01 ||
			info.fullPathHash == HASH_ATTACK_SP_02 ||
			info.fullPathHash == HASH_ATTACK_SP_03 ||
			info.fullPathHash == HASH_ATTACK_SP_04 ||
			info.fullPathHash == HASH_ATTACK_SP_05 ||
			info.fullPathHash == HASH_ATTACK_SP_06 ||
			info.fullPathHash == HASH_ATTACK_SP_07 ||
			info.fullPathHash == HASH_SHOKAN_01 ||
			info.fullPathHash == HASH_TEST ||
			info.fullPathHash == HASH_TEST_02) {
			return false ;
		}

		return true;
	}

	/// <summary>
	/// 向きを固定するアニメをcheckする
	/// </summary>
	/// <returns></returns>
	public bool checkFixDirectionMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		// This list is the checkMoveMotion list without shokan_01 and the two test states, plus
		// air shots 1-2 and air attacks 1-5, so air attacks fix facing while still allowing
		// movement.
		if (info.fullPathHash == HASH_ATTACK_01 ||
			info.fullPathHash == HASH_ATTACK_02 ||
		    info.fullPathHash == HASH_ATTACK_03 ||
		    info.fullPathHash == HASH_ATTACK_04 ||
		    info.fullPathHash == HASH_ATTACK_05 ||
		    info.fullPathHash == HASH_ATTACK_06 ||
		    info.fullPathHash == HASH_ATTACK_07 ||
		    info.fullPathHash == HASH_SHOT_01 ||
		    info.fullPathHash == HASH_SHOT_02 ||
		    info.fullPathHash == HASH_SHOT_AIR_01 ||
		    info.fullPathHash == HASH_SHOT_AIR_02 ||
		    info.fullPathHash == HASH_SLIDING ||
		    info.fullPathHash == HASH_DASH_AIR ||
		    info.fullPathHash == HASH_CLIMB ||
		    info.fullPathHash == HASH_GUARD ||
		    info.fullPathHash == HASH_CHARGE ||
		    info.fullPathHash == HASH_ATTACK_AIR_01 ||
		    info.fullPathHash == HASH_ATTACK_AIR_02 ||
		    info.fullPathHash == HASH_ATTACK_AIR_03 ||
		    info.fullPathHash == HASH_ATTACK_AIR_04 ||
		    info.fullPathHash == HASH_ATTACK_AIR_05 ||
		    info.fullPathHash == HASH_ATTACK_SP_01 ||
		    info.fullPathHash == HASH_ATTACK_SP_02 ||
		    info.fullPathHash == HASH_ATTACK_SP_03 ||
		    info.fullPathHash == HASH_ATTACK_SP_04 ||
		    info.fullPathHash == HASH_ATTACK_SP_05 ||
		    info.fullPathHash == HASH_ATTACK_SP_06 ||
		    info.fullPathHash == HASH_ATTACK_SP_07) {
			return true;
		}

		return false;
	}
	public bool checkAttackMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		// Covers ground attacks 1-7, shots 1-2 and special attacks 1-6; attack_sp_07 is not
		// included here but is reported by checkDashMotion.
		if (info.fullPathHash == HASH_ATTACK_01 ||
		    info.fullPathHash == HASH_ATTACK_02 ||
		    info.fullPathHash == HASH_ATTACK_03 ||
		    info.fullPathHash == HASH_ATTACK_04 ||
		    info.fullPathHash == HASH_ATTACK_05 ||
		    info.fullPathHash == HASH_ATTACK_06 ||
		    info.fullPathHash == HASH_ATTACK_07 ||
		    info.fullPathHash == HASH_SHOT_01 ||
		    info.fullPathHash == HASH_SHOT_02 ||
		    info.fullPathHash == HASH_ATTACK_SP_01 ||
		    info.fullPathHash == HASH_ATTACK_SP_02 ||
		    info.fullPathHash == HASH_ATTACK_SP_03 ||
		    info.fullPathHash == HASH_ATTACK_SP_04 ||
		    info.fullPathHash == HASH_ATTACK_SP_05 ||
		    info.fullPathHash == HASH_ATTACK_SP_06) {
			return true ;
		}
		
		return false;
	}

	public bool checkAttackAirMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		// Air attacks 1-4 only; attack_air_05 is not in this set, though checkFixDirectionMotion
		// includes it.
		if (info.fullPathHash == HASH_ATTACK_AIR_01 ||
		    info.fullPathHash == HASH_ATTACK_AIR_02 ||
		    info.fullPathHash == HASH_ATTACK_AIR_03 ||
		    info.fullPathHash == HASH_ATTACK_AIR_04) {
			return true ;
		}
		
		return false;
	}

	public bool checkShotMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		if (info.fullPathHash == HASH_SHOT_01 ||
		    info.fullPathHash == HASH_SHOT_02) {
			return true ;
		}
		
		return false;
	}
	
	public bool checkShotAirMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		if (info.fullPathHash == HASH_SHOT_AIR_01 ||
		    info.fullPathHash == HASH_SHOT_AIR_02) {
			return true ;
		}
		
		return false;
	}

	public bool checkShotClimbMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		if (info.fullPathHash == HASH_SHOT_CLIMB_01 ||
		    info.fullPathHash == HASH_SHOT_CLIMB_02) {
			return true ;
		}
		
		return false;
	}

	public bool checkGuardMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		if (info.fullPathHash == HASH_GUARD) {
			return true ;
		}

		return false;
	}

	public bool checkJumpMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		if (info.fullPathHash == HASH_JUMP_UP ||
		    info.fullPathHash == HASH_JUMP_TOP ||
		    info.fullPathHash == HASH_JUMP_DOWN) {
			return true ;
		}
		
		return false;
	}

	public bool checkGrabWallMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		// Grabbing and both climbing states (idle and moving) all count as being on a wall.
		if (info.fullPathHash == HASH_GRAB ||
		    info.fullPathHash == HASH_CLIMB_IDLE ||
		    info.fullPathHash == HASH_CLIMB) {
			return true ;
		}
		
		return false;
	}

	public bool checkSlidingMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		if (info.fullPathHash == HASH_SLIDING) {
			return true ;
		}

		return false;
	}

	public bool checkDashMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		// Besides the air dash, attack_sp_07 also reports as a dash.
		if (info.fullPathHash == HASH_DASH_AIR ||
			info.fullPathHash == HASH_ATTACK_SP_07) {
			return true;
		}

		return false;
	}

	public bool checkKemuridamaMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		if (info.fullPathHash == HASH_KEMURIDAMA) {
			return true;
		}

		return false;
	}

	public bool checkKemuridamaShitfMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		// True for idle_01, run_01, ground attacks 1-7, the three jump states, air attacks 1-2 and
		// shot_01; idle_02, shot_02 and the other air attacks return false.
		if (info.fullPathHash == HASH_IDLE_01 ||
		    info.fullPathHash == HASH_RUN_01 ||
		    info.fullPathHash == HASH_ATTACK_01 ||
		    info.fullPathHash == HASH_ATTACK_02 ||
		    info.fullPathHash == HASH_ATTACK_03 ||
		    info.fullPathHash == HASH_ATTACK_04 ||
		    info.fullPathHash == HASH_ATTACK_05 ||
		    info.fullPathHash == HASH_ATTACK_06 ||
		    info.fullPathHash == HASH_ATTACK_07 ||
		    info.fullPathHash == HASH_JUMP_UP ||
		    info.fullPathHash == HASH_JUMP_DOWN ||
		    info.fullPathHash == HASH_JUMP_TOP ||
		    info.fullPathHash == HASH_ATTACK_AIR_01 ||
		    info.fullPathHash == HASH_ATTACK_AIR_02 ||
		    info.fullPathHash == HASH_SHOT_01)  {
			return true;
		}
		
		return false;
	}

	public bool checkSpiritChargeMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);

		if (info.fullPathHash == HASH_CHARGE) {
			return true ;
		}

		return false;
	}

	public bool checkEnemyThroughMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		// Sliding, attack_sp_07 and attack_05 are the states listed here that return true.
		if (info.fullPathHash == HASH_SLIDING ||
		    info.fullPathHash == HASH_ATTACK_SP_07 ||
			info.fullPathHash == HASH_ATTACK_05) {
			return true ;
		}
		
		return false;
	}

	public bool checkDamageMotion() {
		if (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == HASH_DAMAGE_01) {
			return true ;
		}
		return false;
	}

	public bool checkNoShiftDamageMotion() {
		// Only sliding returns true.
		if (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == HASH_SLIDING) {
			return true;
		}
		return false;
	}

	public bool checkSummonMotion() {
		if (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == HASH_SHOKAN_01) {
			return true ;
		}
		return false;
	}

	/// <summary>
	/// もず落としの予告モーションに入っているか確認する
	/// </summary>
	/// <returns></returns>
	public bool checkMozuotoshiReadyMotion() {
		AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
		
		// attack_04, attack_air_04 and attack_sp_01 are the three states that count as the warning
		// motion.
		if (info.fullPathHash == HASH_ATTACK_04 ||
		    info.fullPathHash == HASH_ATTACK_AIR_04 ||
		    info.fullPathHash == HASH_ATTACK_SP_01) {
			return true ;
		}
		
		return false;
	}

	/// <summary>
	/// ダメージ処理
	/// </summary>
	/// <param name="ap">Ap.</param>
	public virtual void damage( AttackParam ap ) {
	}

	/// <summary>
	/// ダメージアトリビュートの設定
	/// </summary>
	/// <param name="ap">Ap.</param>
	public virtual void setDamageAttribute(AttackParam ap) {
		// The attribute stays set until resetDamageAttribute clears it, so checkAttributeStun
		// keeps answering for the most recent hit.
		m_damageAttribute = ap.m_attribute;
	}

	/// <summary>
	/// ダメージアトリビュートのリセット
	/// </summary>
	public virtual void resetDamageAttribute() {
		m_damageAttribute = 0;
	}
	
	/// <summary>
	/// スタンアトリビュートが有るかチェック
	/// </summary>
	/// <returns><c>true</c>, if attribute was checked, <c>false</c> otherwise.</returns>
	public virtual bool checkAttributeStun() {
		// Only the exact value 1 reports stun; any other attribute, including 0 after a reset,
		// returns false.
		if (m_damageAttribute == 1) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// カメラ判定
	/// </summary>
	/// <returns><c>true</c>, if camera in was checked, <c>false</c> otherwise.</returns>
	public virtual bool checkCameraIn() { return false; }

	/// <summary>
	/// 地面に立っているかチェックを行う
	/// </summary>
	/// <returns></returns>
	public virtual bool isGround() {
		return false;
	}

	/// <summary>
	/// 死んでいるかチェックを行う
	/// </summary>
	/// <returns></returns>
	public virtual bool checkDeath() {
		return false;
	}
	
	public virtual void revival() { /* do nothing*/ }
	public virtual void resetMoveX(float x) { /* do nothing */ }
	public virtual void resetMoveY(float y) { /* do nothing */ }

	/// <summary>
	/// 移動を一時的に停止する
	/// </summary>
	/// <param name="t"></param>
	public virtual void stopMove(float t) { /* do nothing */ }
	/// <summary>
	/// 移動を一時的に減速する
	/// </summary>
	/// <param name="t"></param>
	public virtual void slowMove(float t) { /* do nothing */ }

	/// <summary>
	/// コンボ判定受付開始
	/// </summary>
	/// <param name="flag"></param>
	public virtual void combo_enable( int flag ) { 
		// Any non-zero flag, negative ones included, enables combo input; only 0 disables it.
		m_comboEnable = (flag==0) ? false : true; 
    }

	/// <summary>
	/// スピリットチャージ中の処理
	/// </summary>
	/// <param name="time"></param>
	public virtual void sp_enable( float time ) {
	}

	/// <summary>
	/// キャンセルチェック開始
	/// </summary>
	/// <param name="flag"></param>
	public virtual void cancelAttack( float flag ) { /* do nothing */ }
	public virtual void collision_attack( float time ) { /* do nothing */ }



	/// <summary>
	/// パラメータセット
	/// </summary>
	/// <param name="paramIndex"></param>
	public virtual void setParam_Attack(int paramIndex) { /* do nothing */ }



	/// <summary>
	/// エフェクト再生
	/// </summary>
	/// <param name="id"></param>
	public virtual void ef_play( int id ) { /* do nothing */ }

	/// <summary>
	/// エフェクト再生(くっつき型)
	/// </summary>
	/// <param name="id"></param>
	public virtual void ef_playAttache(int id) { /* do nothing */ }


	/// <summary>
	/// エフェクト再生(キャラクター以外が再生する系)
	/// </summary>
	/// <param name="id"></param>
	public virtual void ef_playOther(int id) { /* do nothing */ }

	/// <summary>
	/// ショット処理
	/// </summary>
	public virtual void shot(int id) { /* do nothing */ }

	/// <summary>
	/// ショット数をカウントします
	/// </summary>
	public virtual void shotCount(int add = 1) { /* do nothing */ }

	/// <summary>
	/// ショット数を取得
	/// </summary>
	public virtual int getShotCount() { return 0; }

	/// <summary>
	/// ダウン終了割り込み処理
	/// </summary>
	public virtual void downFinish() {
		// Only raises the flag; deciding what happens when the down ends is left to code that
		// reads m_downFinish.
		m_downFinish = true;
	}

	/// <summary>
	/// 左右反転処理
	/// </summary>
	/// <param name="flag"></param>
	public virtual void spriteFlipX(bool flag) {
	}

	/// <summary>
	/// 上下反転処理
	/// </summary>
	/// <param name="flag"></param>
	public virtual void spriteFlipY(bool flag) {
	}

	/// <summary>
	/// 色情報替え
	/// </summary>
	/// <param name="id"></param>
	public virtual void changeMaterial(int id) {
		/* do nothing */
	}

	/// <summary>
	/// 投げが可能か判定
	/// </summary>
	/// <returns></returns>
	public virtual bool checkThrow() {
		if (m_param != null) {
			// Returns the asset's throw flag as it is; without an asset nothing can be thrown.
			return m_param.m_throw;
		}

		return false;
	}

	/// <summary>
	/// イベントが発生中であるかチェック
	/// </summary>
	/// <returns><c>true</c>, if active was checked, <c>false</c> otherwise.</returns>
	public virtual bool checkEventActive() {
		// This reads the static scene-wide flag, not m_state, so it can be true while this
		// character's state is NORMAL and false while it is EVENT.
		return GameSceneManager.EVENT;
	}

	/// <summary>
	/// イベント移動
	/// </summary>
	public virtual void eventSetPosition( Vector3 pos ) {
		m_position = pos;
		// Both the stored position and the transform change at once, so the object moves right
		// away.
		transform.position = m_position;
	} public virtual void eventSetPositionX( float x ) {
		m_position.x = x;
		// Only one axis of m_position changes, but the whole vector is written, so if the
		// transform has moved since m_position was last set, the other axes jump back to the
		// stored values.
		transform.position = m_position;
	}
	public virtual void eventSetPositionY( float y ) {
		m_position.y = y;
		transform.position = m_position;
	}

	public virtual void eventMoveAdd(Vector3 move) {
		// Adds to the stored movement, so repeated calls accumulate: (1,2,0) plus (3,0,0) gives
		// (4,2,0).
		EVENT_MOVE += move;
	} public virtual void eventMoveAddX(float x) {
		// Unlike eventMoveAdd, the X and Y variants replace one component: from (1,2,0),
		// eventMoveAddX(3) gives (3,2,0).
		EVENT_MOVE.x = x;
	} public virtual void eventMoveAddY(float y) {
		EVENT_MOVE.y = y;
	}

	/// <summary>
	/// イベント中限定角度指定
	/// </summary>
	/// <param name="dir"></param>
	public virtual void eventDir(float dir) { 
		// Only a strictly positive dir gives positive x; zero and negatives give negative x, so
		// from a scale of (2,2,1), dir -1 or 0 gives (-2,2,1) and dir 1 gives (2,2,1).
		if (dir > 0) {
			m_scale.x = StMath.Abs(m_scale.x);
		}
		else {
			m_scale.x = -StMath.Abs(m_scale.x);
		}

		// The magnitude taken from m_scale is kept, so a scaled-up character keeps its size when
		// it turns.
		transform.localScale = m_scale;
	}

	/// <summary>
	/// イベント中限定アニメーション
	/// </summary>
	/// <param name="anim"></param>
	public virtual void eventAnim(string anim) { EVENT_ANIM = anim; }
	
	/// <summary>
	/// トランスフォームを取得
	/// </summary>
	/// <returns>The transform.</returns>
	public virtual Transform getTransform() { return m_transform; }


	/// <summary>
	/// 現在のポジションを取得
	/// </summary>
	/// <returns>The position.</returns>
	public virtual Vector3 getPosition() { return m_position; }

	
	/// <summary>
	/// スケールを取得
	/// </summary>
	/// <returns>The scale.</returns>
	public virtual Vector3 getScale() { return m_scale; }


	/// <summary>
	/// 中心点を獲得
	/// </summary>
	/// <returns>The center.</returns>
	public virtual Vector3 getCenter() { return m_center; }


	/// <summary>
	/// Both grab timers return 0 here until a subclass overrides them.
	/// </summary>
	public virtual float getTimeGrab() { return 0.0f; }
	public virtual float getTimeGrabMax() { return 0.0f; }
	public virtual int getHpNow() { return m_hpNow; }
	public virtual int getHpMax() { 
        // Returns the asset's maximum, not the m_hpMax field.
        if (m_param == null) return 0;
		return m_param.m_hpMax; 
	}
	public virtual float getSpeed() {
        if (m_param == null) return 0.0f;
		return m_param.m_speed; 
	}
	public virtual float getJumpPower() {
        if (m_param == null) return 0.0f;
		return m_param.m_jump; }
	public virtual float getSpeedBullet1() {
        if (m_param == null) return 0.0f;
        return m_param.m_speed_bullet_1; }
	public virtual float getSpeedBullet2() {
        if (m_param == null) return 0.0f;
        return m_param.m_speed_bullet_2; }
	/// <summary>
	/// Unlike the getters above, these read m_param without a null check, so they need the asset
	/// assigned before they are called.
	/// </summary>
	public virtual float getDamageTime() { return m_param.m_damage_time; }
	public virtual float getNockBackTime() { return m_param.m_nockback_time; }
	public virtual int getSpirit() { return m_param.m_spirit; }
	public virtual int getPowAdd() { return m_param.m_pow_add; }

	public virtual int getVoiceDamage() { return m_param.m_voiceDamage; }

	public virtual int getVoiceDown() { return m_param.m_voiceDown;  }

	/// <summary>
	/// 独自有効数値1ゲット
	/// </summary>
	/// <returns>The value int1.</returns>
	public virtual int getValueI1() { return m_param.m_valueI_1; }

	/// <summary>
	/// 独自有効数値2ゲット
	/// </summary>
	/// <returns>The value i2.</returns>
	public virtual int getValueI2() { return m_param.m_valueI_2; }

	/// <summary>
	/// 独自有効数値3ゲット
	/// </summary>
	/// <returns>The value float1.</returns>
	public virtual float getValueF1() { return m_param.m_valueF_1; }

	/// <summary>
	/// 独自有効数値4ゲット
	/// </summary>
	/// <returns>The value f2.</returns>
	public virtual float getValueF2() { return m_param.m_valueF_2; }



	/// <summary>
	/// 復活回数ゲット
	/// </summary>
	/// <returns>The revival count.</returns>
	public virtual int getRevivalCount() { return 0; }

	
	/// <summary>
	/// 変わり身残り回数ゲット
	/// </summary>
	/// <returns>The substitute count.</returns>
	public virtual int getSubstituteCount() { return 0; }

	/// <summary>
	/// 切り札残り回数ゲット
	/// </summary>
	/// <returns>The kiwami auto count.</returns>
	public virtual int getKiwamiAutoCount() { return 0; }
}
