/*
 * Animation-event handler for the falling summon: it sets up the hitbox strength, size and effect
 * from the summon's level, and it plays the impact sound when the hitbox fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonSeikaiEvent : SummonCharacterEventBase
{
    [SerializeField]
    AttackCollision m_attackCollision;
    [SerializeField]
    List<GameParam_Attack> m_apList;

    Vector3[] m_hitScale = new Vector3[]
    {
        new Vector3(10,10,1),
        new Vector3(15,12,1),
        new Vector3(20,15,1),
    };

    public override void setParam_Attack(int paramIndex)
    {
        // paramIndex is ignored and the level alone picks the entry. m_hitScale has three sizes,
        // so levels 1 to 3 are covered. Example: level 2 uses index 1 and a 15 by 12 hitbox.
        int paramId = m_charaBase.getLv()-1;
        AttackParam param = new AttackParam();
        param.setup(m_apList[paramId]);
        if (m_charaBase.getScale().x < 0)
        {
            param.m_pushBack.x *= -1;
        }
        m_attackCollision.setAttackParam(param);
        setCollisionScale(m_hitScale[paramId]);
    }
    public override void collision_attack(float time)
    {
        m_attackCollision.attack(time);
        GameSceneManager.playSe(56);
    }

    public override void effectSp(int id)
    {
        // The requested id is ignored, and the effect is chosen by level: level 1 gives 1, level 3
        // gives 3.
        int lv = m_charaBase.getLv() - 1;
        base.effectSp(lv + 1);
    }
    public override void setCollisionScale(Vector3 scale)
    {
        m_attackCollision.transform.localScale = scale;
    }
}
