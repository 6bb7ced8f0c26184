/*
 * Shows the stage title banner. open activates the object, restarts the title animation and writes
 * the area and stage names. Update deactivates the object once that animation reaches normalized
 * time 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionUIStageTitle : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;
    [SerializeField]
    private Text m_text;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (checkAnimEnd() == true)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void open()
    {
        this.gameObject.SetActive(true);
        m_animator.Play("GameStartStageTitle_00", 0, 0.0f);
        // Area and stage names come from the word table at offsets 40 and 50, joined by a space.
        m_text.text = DatabaseManager.getWord(40 + GameSceneManager.AREA_ID) + " " + DatabaseManager.getWord(50 + GameSceneManager.STAGE_ID);
    }

    public bool checkAnimEnd()
    {
        if (1.0f <= m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime) { return true; }
        return false;
    }
}
