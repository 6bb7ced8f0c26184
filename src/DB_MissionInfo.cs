/*
 * One mission row; DB_Mission.init fills each of its three lists with nine ints.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_MissionInfo
{
    // ★登録パラメータ
    public int m_id;
    public string m_stage;
    public List<int> m_missionIDList;
    public List<int> m_missionParamList;
    public List<int> m_missionRewardList;
}
