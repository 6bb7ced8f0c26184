/*
 * Shows a save slot's timestamp as separate date and time texts. The texts are either set directly
 * as strings or derived by setDate from a single packed number.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class TitleSaveDataWindow : MonoBehaviour
{
    // 日時テキスト
    [SerializeField]
    private Text m_textDate;

    // 時間テキスト
    [SerializeField]
    private Text m_textTime;

    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void setTextDate(string text)
    {
        m_textDate.text = text;
    }

    public void setTextTime(string text)
    {
        m_textTime.text = text;
    }

    // 日付
    public void setDate(long date)
    {
        // Zero marks an empty slot, so both fields show dashes instead of a time.
        if (date == 0)
        {
            m_textDate.text = "--------";
            m_textTime.text = "--------";
            return;
        }

        // 加工
        int year = (int)(date / 10000000000L);
        // The number packs its digits as YYYYMMDDhhmmss. For example, 12345678901234 gives year
        // 1234, month 56, day 78, hour 90, minute 12 and second 34.
        int month = (int)(date % 10000000000L / 100000000L);
        int day = (int)(date % 100000000L / 1000000L);
        int hour = (int)(date % 1000000L / 10000L);
        int minute = (int)(date % 10000L / 100L);
        int second = (int)(date % 100L);

        // YYYY/MM/DD
        string dateText = year.ToString("0000") + "/" + month.ToString("00") + "/" + day.ToString("00");
        // HH:II:SS
        string timeText = hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00");
        
        m_textDate.text = dateText;
        m_textTime.text = timeText;
    }
}
