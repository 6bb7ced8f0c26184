/*
 * Shows GameSceneManager.PLAY_TIME as minutes and seconds with four digit images. Images 0 and 1
 * hold the seconds' ones and tens, and images 2 and 3 the minutes' ones and tens. A pair of images
 * is only updated when its value differs from the cached one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActionUITime : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> SPRITE_NUM;

    [SerializeField]
    private Text m_text;

    [SerializeField]
    private List<Image> m_numImageList;

    /// <summary>
    /// Cached values start at 0, so at 0 minutes or 0 seconds the images keep whatever sprite they
    /// already had.
    /// </summary>
    private int m_second;
    private int m_minute;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Example: 754 seconds gives 12 minutes and 34 seconds, shown as the digits 1, 2, 3 and 4.
        int time = (int)GameSceneManager.PLAY_TIME;
        int minuteWk = time / 60;
        int secondWk = time % 60;
        if(m_second != secondWk)
        {
            m_second = secondWk;
            m_numImageList[1].sprite = SPRITE_NUM[m_second / 10];
            m_numImageList[0].sprite = SPRITE_NUM[m_second % 10];
        }
        if(m_minute != minuteWk)
        {
            m_minute = minuteWk;
            m_numImageList[3].sprite = SPRITE_NUM[m_minute / 10];
            m_numImageList[2].sprite = SPRITE_NUM[m_minute % 10];
        }
    }
}
