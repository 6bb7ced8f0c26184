/*
 * Shows one summon character's picture in the skill ring. setup must run first to cache the Image,
 * and then each update sets it white when GameSceneManager.checkSummonID(m_id) is true and to grey
 * COLOR_SUMMONED otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

// スキルリングのアイコン1つ（召喚キャラの絵）
public class ActionUISkillIcon : MonoBehaviour
{
    // 召喚中のキャラのアイコンの色（推定）
    private readonly Color COLOR_SUMMONED = new Color(0.5f, 0.5f, 0.5f, 1f);

    private Image m_image;
    private int m_id;

    public void setup()
    {
        m_image = GetComponent<Image>();
    }

    // 毎フレーム（リングから）: 召喚中のキャラは暗くする
    public void update()
    {
        m_image.color = GameSceneManager.checkSummonID(m_id) ? Color.white : COLOR_SUMMONED;
    }

    public void setId(int id)
    {
        m_id = id;
    }

    public void setSprite(Sprite sprite)
    {
        m_image.sprite = sprite;
    }
}
