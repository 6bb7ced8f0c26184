/*
 * Keeps a rolling history of left-stick directions in numpad layout, one entry per updateStick
 * call and capped at 60. checkCommand then looks for a given sequence of direction changes within
 * the most recent entries. The KEY enum uses a separate 0–8 numbering that none of the shown
 * methods use.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

public class KeyCommand
{
    public int pad;
    public float time;
}

public class CommandController
{
    protected List<int>    m_list = new List<int>();
    /// <summary>
    /// Last recorded direction; starts at 5, which is neutral.
    /// </summary>
    protected int         m_old  = 5;
    public enum           KEY
    {
        NONE = 0,
        U    = 1,
        UR   = 2,
        R    = 3,
        DR   = 4,
        D    = 5,
        DL   = 6,
        L    = 7,
        UL   = 8
    }

    public void updateStick (int pid)
    {
        // Numpad layout: 8 up, 2 down, 4 left, 6 right, corners for diagonals, 5 neutral. Right is
        // checked before left, so it wins if both are held.
        int arrow = 5;

        //-----------------------------
        //EIGHT WAY方向の更新
        //-----------------------------
        if (StPadController.getHold(pid, StPadController.KEY.STICK_L_RIGHT))
        {
            //右
            if(StPadController.getHold(pid, StPadController.KEY.STICK_L_UP))
            {
                arrow = 9;
            }
            else if(StPadController.getHold(pid, StPadController.KEY.STICK_L_DOWN))
            {
                arrow = 3;
            }
            else
            {
                arrow = 6;
            }
        }
        else if(StPadController.getHold(pid, StPadController.KEY.STICK_L_LEFT))
        {
            //左
            if(StPadController.getHold(pid, StPadController.KEY.STICK_L_UP))
            {
                arrow = 7;
            }
            else if(StPadController.getHold(pid, StPadController.KEY.STICK_L_DOWN))
            {
                arrow = 1;
            }
            else
            {
                arrow = 4;
            }
        }
        else if(StPadController.getHold(pid, StPadController.KEY.STICK_L_UP))
        {
            //上
            arrow = 8;
        }
        else if(StPadController.getHold(pid, StPadController.KEY.STICK_L_DOWN))
        {
            //下
            arrow = 2;
        }

        m_old = arrow;
        m_list.Add(arrow);
        // Beyond 60 entries the oldest is dropped, so windows longer than 60 see only 60.
        if(m_list.Count > 60)
        {
            m_list.RemoveAt(0);
        }
    }
    public void reset()
    {
        m_list.Clear();
    }

    //猶予内にコマンド成立したか判定する
    public bool checkCommand(List<int> list, int frame = 20)
    {
        // Seeding key with the first command element means a leading run of that direction counts
        // as already held and is skipped. With history 2,2,3,6 and list {2,3,6} the 2 is never
        // matched, while 5,2,3,6 succeeds. list must be non-empty.
        int key = list[0];
        int sameCount = 0;
        int successCount = 0;

        // The window starts frame entries from the end, or at 0 when history is shorter.
        int start = m_list.Count - frame;
        if(start < 0)
        {
            start = 0;
        }
        for(int i=start; i<m_list.Count; ++i)
        {
            sameCount++;
            //猶予フレーム経過
            if(sameCount >= frame)
            {
                // The break comes before the match test, so at most frame-1 entries are checked.
                // With 60 entries and frame 20, indices 40 to 58 are checked.
                break;
            }
            //入力値が同じ
            if(key == m_list[i])
            {
                continue;
            }

            // Only changes of direction are compared. A change that does not match leaves
            // successCount alone, so stray directions between steps are tolerated.
            key = m_list[i];
            //指定コマンドと同じ
            if(list[successCount] == m_list[i])
            {
                successCount++;
                if (list.Count <= successCount)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
