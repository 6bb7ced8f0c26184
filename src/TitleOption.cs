using UnityEngine;
using Talvenor;

public class TitleOption : MonoBehaviour
{
    // フェーズ
    private int m_phase;

    private void Update()
    {
        switch (m_phase)
        {
            case 0:
                if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    m_phase = 100;
                    StSoundManager.playSe(2);
                }
                break;

            case 100:
                break;
        }
    }

    public void open()
    {
        this.gameObject.SetActive(true);
        m_phase = 0;
    }

    public void close()
    {
        this.gameObject.SetActive(false);
        m_phase = 0;
    }

    public bool checkShiftSaveData()
    {
        if (m_phase == 100)
        {
            return true;
        }

        return false;
    }
}
