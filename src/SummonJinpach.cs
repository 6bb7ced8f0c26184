/*
 * Spawns a summon that does not move, at the player's position offset by -0.01 in z, and keeps it
 * until finish is called; the next Update then destroys it. On start, if summons 5 and 6 are both
 * active, it returns both and sets the global SUMMON_COMBINATION flag and its own combination
 * flag, and escape clears the global flag again.
 */
using UnityEngine;
using System.Collections.Generic;

//召喚キャラクター塵八
public class SummonJinpach : SummonCharacterBase
{
    protected CharacterController m_cc;
    private int m_phase;//0

    private float m_attackTime;

    private bool m_combinationFlag;
    private List<int> m_combinationIDList = new List<int>();

    // Use this for initialization
    void Start()
    {
        setup();
        m_cc = GetComponent<CharacterController>();

        m_transform.localPosition = GameSceneManager.m_player.transform.localPosition;
        m_transform.localPosition += new Vector3(0,0,-0.01f);
        GameSceneManager.playSe(SE.WARP1);

        //リザレクションとの組み合わせ確認（ここからスタート）
        if( GameSceneManager.checkSummonActive( 5 ) && GameSceneManager.checkSummonActive( 6 ) )
        {
			GameSceneManager.forcedReturnSummonID(5);
			GameSceneManager.forcedReturnSummonID(6);
			GameSceneManager.SUMMON_COMBINATION = true;

            //組み合わせ用変数を格納
            m_combinationFlag = true;
		}

        if( m_combinationFlag )
        {
			CombiSummonEffectManager.effect(2,m_transform.localPosition);
		}
    }

    // Update is called once per frame
    void Update()
    {
        m_deltatime = StTime.DELTA_TIME;

        // Phase 0 only advances the animator by hand; phase 10, set by finish, destroys the object
        // on the next frame.
        switch( m_phase )
        {
        case 0:
            break;

        case 10:
            Destroy(gameObject);
            break;
        }

        m_animator.Update(m_deltatime);
    }

    //リザレクション時に見える帰還イベントがスキルから発動
    public override void finish()
    {
        m_phase = 10;
    }

    //通常時で帰還する場合
    public override void escape()
    {
        base.escape();

        if( m_combinationFlag )
        {
			GameSceneManager.SUMMON_COMBINATION = false;
		}
    }
}
