/*
 * Shows the global spirit total as seven digit images, one sprite per decimal digit. The sprites
 * are redrawn only when GameSceneManager.SPIRIT_COUNT_TOTAL differs from the cached value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActionUISpiritCount : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> SPRITE_NUM;

    [SerializeField]
    private Text m_text;

    [SerializeField]
    private List<Image> m_numImageList;


    /// <summary>
    /// Last total drawn. It starts at 0, so a total of 0 is never drawn by this script.
    /// </summary>
    private int m_num;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Skips all work on frames where the total is unchanged.
        if (m_num == GameSceneManager.SPIRIT_COUNT_TOTAL) { return; }
        m_num = GameSceneManager.SPIRIT_COUNT_TOTAL;

        int num = m_num;
        // Clamps to seven digits, so 12345678 shows as 9999999.
        if (9999999 < num) num = 9999999;

        // Splits the value into digits. For 1234567, the parts are 1,2,3,4,5,6,7 from the millions
        // down to the ones.
        int num1000000 = (num / 1000000);
        int num100000 = (num % 1000000) / 100000;
        int num10000 = (num % 100000) / 10000;
        int num1000 = (num % 10000) / 1000;
        int num100 = (num % 1000) / 100;
        int num10 = (num % 100) / 10;
        int num1 = num % 10;

        // Element 0 is the ones digit and element 6 the millions. SPRITE_NUM is indexed by digit
        // value, so it needs ten sprites, 0 through 9.
        m_numImageList[0].sprite = SPRITE_NUM[num1];
        m_numImageList[1].sprite = SPRITE_NUM[num10];
        m_numImageList[2].sprite = SPRITE_NUM[num100];
        m_numImageList[3].sprite = SPRITE_NUM[num1000];
        m_numImageList[4].sprite = SPRITE_NUM[num10000];
        m_numImageList[5].sprite = SPRITE_NUM[num100000];
        m_numImageList[6].sprite = SPRITE_NUM[num1000000];
    }
}
