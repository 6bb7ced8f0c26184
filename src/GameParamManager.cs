/*
 * Holds the values for one attack hit in AttackParam, filled either from a GameParam_Attack or
 * from another AttackParam. GameParamManager only exposes two serialized lists of
 * GameParam_Attack; its Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackParam
{
    public int m_damage; //ダメージ
    public int m_attribute; //属性
    public float m_damageTime; //ダメージ付与時間
    public Vector2 m_pushBack = new Vector2(); //ノックバック時の移動量
    public float m_pushBackTime; //ノックバック時間
    /// <summary>
    /// This and the -1 defaults below hold only until setup or copy overwrites every field.
    /// </summary>
    public int m_guardReduce = 1; //ガードブレイク力
    public int m_smash; //スマッシュ状態か
    public int m_special; //必殺状態か
    public int m_reflection; //反射状態か
    public int m_swingSe = -1; //振りSE
    public int m_hitSe = -1; //ヒットSE
    public int m_hitEffect = -1; //ヒットエフェクト番号

    public int m_hitShake; //ヒット時に敵に与える震え
    public int m_voice = -1; //発生する声

    //データのセットアップ
    public void setup(GameParam_Attack param)
    {
        // The source's m_pow becomes the damage value.
        m_damage = param.m_pow;
        m_attribute = param.m_attribute;
        m_damageTime = param.m_damageTime;
        // Vector2 is a struct, so this copies the value and later changes to either side stay
        // separate.
        m_pushBack = param.m_pushBack;
        m_pushBackTime = param.m_pushBackTime;
        m_guardReduce = param.m_guardReduce;
        m_smash = param.m_smash;
        m_special = param.m_special;
        m_reflection = param.m_reflection;
        m_swingSe = param.m_swingSe;
        m_hitSe = param.m_hitSe;
        m_hitEffect = param.m_hitEffect;
        m_hitShake = param.m_hitShake;
        m_voice = param.m_voice;
    }
    //別パラメータからのコピー
    public void copy(AttackParam param)
    {
        // Copies every field, so the result matches param exactly.
        m_damage = param.m_damage;
        m_attribute = param.m_attribute;
        m_damageTime = param.m_damageTime;
        m_pushBack = param.m_pushBack;
        m_pushBackTime = param.m_pushBackTime;
        m_guardReduce = param.m_guardReduce;
        m_smash = param.m_smash;
        m_special = param.m_special;
        m_reflection = param.m_reflection;
        m_swingSe = param.m_swingSe;
        m_hitSe = param.m_hitSe;
        m_hitEffect = param.m_hitEffect;
        m_hitShake = param.m_hitShake;
        m_voice = param.m_voice;
    }
}

//属性策定用定数
public class DamageAttribute
{
    /// <summary>
    /// Attribute value compared against m_attribute.
    /// </summary>
    public const int STUN = 100;
}

public class GameParamManager : MonoBehaviour
{
    /// <summary>
    /// Both lists are serialized in the inspector; this class neither reads nor changes them.
    /// </summary>
    public List<GameParam_Attack> m_listAttackParam;
    public List<GameParam_Attack> m_listAttackParamEnemy;

    // Use this for initialization
    void Start()
    {
    }
}
