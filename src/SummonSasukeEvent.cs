/*
 * Handles animation events for the summon: it loads per-level attack parameters into the hitbox
 * and forwards timing calls to it. It also fires projectiles toward enemy positions that
 * createTargetList recorded earlier, so that method must run before bunshinShot for the shots to
 * aim.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonSasukeEvent : SummonCharacterEventBase
{
    [SerializeField]
    AttackCollision m_attackCollision;
    [SerializeField]
    List<GameParam_Attack> m_apList;

    List<Vector3> m_targetPosList = new List<Vector3>();

    public override void setParam_Attack(int paramIndex)
    {
        // Each level owns a block of 10 entries in m_apList. Example: level 2 with paramIndex 3
        // reads entry 13.
        int paramId = paramIndex + (m_charaBase.getLv()-1) * 10;
        AttackParam param = new AttackParam();
        param.setup(m_apList[paramId]);
        // When the character faces left, the push-back in x is mirrored so hits still knock
        // enemies away from it.
        if (m_charaBase.getScale().x < 0)
        {
            param.m_pushBack.x *= -1;
        }
        GameSceneManager.playSe(param.m_swingSe);
        m_attackCollision.setAttackParam(param);
    }

    public override void collision_attack(float time)
    {
        m_attackCollision.attack(time);
    }
    public override void reset_attack()
    {
        m_attackCollision.reset();
    }

    public override void effectSp(int id)
    {
        base.effectSp(id - 3);
    }

    /// <summary>
    /// Copies the centres of the camera-visible enemies on the current line, so shots aim where
    /// enemies stood at this moment.
    /// </summary>
    public void createTargetList()
    {
        m_targetPosList.Clear();
        List<CharacterBase> eList;
        if (m_charaBase.getLineFront())
        {
            eList = GameSceneManager.m_eCameraInListF;
        }
        else
        {
            eList = GameSceneManager.m_eCameraInListB;
        }
        for (int i = 0; i < eList.Count; i++)
        {
            m_targetPosList.Add(eList[i].getCenter());
        }
    }
    /// <summary>
    /// With no recorded targets the shot flies straight along the facing. Otherwise num picks a
    /// target, clamped to the last one, so extra shots all go to it.
    /// </summary>
    public void bunshinShot(int num)
    {

        float speed = 6;
        float time = 2;
        int id = m_charaBase.getLv() - 1;

        Vector3 pos = m_bulletManager.transform.position;

        Vector3 dir = new Vector3();
        if (m_targetPosList.Count <= 0)
        {
            dir.x = m_charaBase.getScale().x;
        }
        else
        {
            if (num >= m_targetPosList.Count)
            {
                num = m_targetPosList.Count - 1;
            }
            dir = m_targetPosList[num] - pos;
            dir.Normalize();
        }
        
        // Shots from the back line go faster and live longer: speed 7 and time 3 instead of 6 and
        // 2.
        if (!m_charaBase.getLineFront())
        {
            speed += 1;
            time += 1;
        }
        m_bulletManager.bullet(id,dir,speed,time,pos);
        GameSceneManager.playSe(18);
    }
}
