/*
 * Saizo, the player character. On Awake it registers itself as GameSceneManager.m_player, and it
 * takes damage unless invincible, guarding or down. Summoning runs through m_summonPhase:
 * LateUpdate spends a skill stock, sets the phase to 2 and plays the summon motion; summonCutIn
 * moves it to 1 and starts the cut-in; summon moves it to 0 and spawns the selected prefab at
 * SKILL_LV. Each step runs only from the phase left by the step before, so an event that arrives
 * twice or out of order is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

// 才蔵（プレイヤー）
public class PSaizo : PlayerBase
{
    // 召喚キャラのプレハブ（召喚ID順、スキル42～50）
    [SerializeField]
    private List<GameObject> m_summonPrefabList;

    // 召喚モーションのイベント待ち（2:カットイン 1:召喚 0:なし）。イベントはPSaizoとPSaizoEvent（こちらへ中継）の両方に届くので一度だけ行う
    private int m_summonPhase;

    void Awake()
    {
        GameSceneManager.m_player = this;

        // アニメーションイベントの中継とスキル
        m_charaEvent.setup(this);
        ((PSaizoEvent)m_charaEvent).setupSkill();

        resetParam();
    }

    /// <summary>敵の攻撃を食らう処理.</summary>
    public override void damage(AttackParam ap)
    {
        // 無敵中・ガード中・力尽きた後は減らない
        if(gameObject.layer == LayerManager.INVINCIBLE || checkMotion(HASH_GUARD) || checkDeath()) {
            return;
        }

        base.damage(ap);

        if(ap != null) {
            // HP is lowered here, after base.damage, and clamped at 0 so that checkDeath and the
            // UI never see a negative value.
            m_hpNow -= ap.m_damage;
            if(m_hpNow < 0) {
                m_hpNow = 0;
            }
        }
        // Counts every accepted hit, including a call with a null ap.
        GameSceneManager.DAMAGE_COUNT++;
    }

    // 常にカメラ内：敵の弾はカメラ内のキャラにだけ当たる（AttackBullet）(inferred)
    public override bool checkCameraIn()
    {
        return true;
    }

    public override bool checkDeath()
    {
        return m_hpNow <= 0;
    }

    /// <summary>コンティニュー：全回復して再開.</summary>
    public override void revival()
    {
        m_hpNow = getHpMax();
        m_state = STATE.NORMAL;
        resetAnim();
    }

    /// <summary>HP回復（最大HPに対する割合）.</summary>
    public void recovery(float rate)
    {
        // For example, with a maximum of 200, a rate of 0.25 adds 50 and 0.33 adds 66 after the
        // int cast truncates; the result is capped at the maximum.
        m_hpNow += (int)(getHpMax() * rate);
        if(m_hpNow > getHpMax()) {
            m_hpNow = getHpMax();
        }
    }

    /// <summary>無敵（無敵レイヤー13）.</summary>
    public void invincible(bool flag)
    {
        gameObject.layer = flag ? LayerManager.INVINCIBLE : LayerManager.PLAYER;
    }

    /// <summary>ガード開始：振っていた攻撃判定を消す（inferred）.</summary>
    public void guardStart()
    {
        m_attackCollision.reset();
    }

    // 召喚の入力（A、PlayerBaseが空けているボタン）: ストックを使って召喚モーションへ
    void LateUpdate()
    {
        // Input is read only in the normal state, during gameplay, while summoning is allowed and
        // while a move motion plays.
        if(m_state != STATE.NORMAL || !GameSceneManager.checkGamePlay() || !GameSceneManager.SUMMON_POSSIBLE || !checkMoveMotion()) {
            return;
        }
        // Requires a stock, a selected ring slot and a true checkSummonID for that slot.
        if(GameSceneManager.SKILL_STOCK <= 0 || GameSceneManager.SKILL_INDEX < 0 || !GameSceneManager.checkSummonID(GameSceneManager.SKILL_INDEX)) {
            return;
        }
        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.A)) {
            // The stock is spent as soon as the button is pressed, before the summon motion's
            // events arrive.
            GameSceneManager.SKILL_STOCK--;
            m_summonPhase = 2;
            m_animator.Play("shokan_01", 0, 0.0f);
        }
    }

    // 召喚：リングで選んだキャラをそのレベルで出す
    public void summon()
    {
        if(m_summonPhase != 1) {
            return;
        }
        m_summonPhase = 0;

        // SKILL_INDEX indexes m_summonPrefabList directly, so the list must have an entry for
        // every selectable index.
        GameObject obj = Instantiate(m_summonPrefabList[GameSceneManager.SKILL_INDEX]);
        obj.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
        obj.GetComponent<SummonCharacterBase>().setLv(GameSceneManager.SKILL_LV, GameSceneManager.SKILL_INDEX);
        GameSceneManager.SUMMON_COUNT++;
    }

    // 召喚演出：カットイン
    public void summonCutIn()
    {
        if(m_summonPhase != 2) {
            return;
        }
        m_summonPhase = 1;

        GameSceneManager.m_cutInManager.cutInStart(GameSceneManager.SKILL_INDEX);
    }

    // 手裏剣の数（PSaizoEventが投げるたびに数える）
    public override void shotCount(int add = 1)
    {
        m_shotCount += add;
    }

    public override int getShotCount()
    {
        return m_shotCount;
    }

    // 攻撃パラメータと手裏剣はクリップのイベントを同じオブジェクトのPSaizoEventがスキル込みで受ける。
    // PlayerBaseの受け口も動くと振りSEと手裏剣が二重になる
    public override void setParam_Attack(int paramIndex)
    {
    }

    public override void shot(int id)
    {
    }
}
