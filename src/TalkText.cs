/*
 * Reveals ruby-annotated text one character at a time. In SHOW_STEP, one character is added every
 * m_drawFrame frames, and a ruby object is activated once its whole base span is visible. Pressing
 * A or holding B shows everything at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkText : RubyTestUGUI {
    // 表示状態
    private const int SHOW_NONE = 0;
    private const int SHOW_STEP = 1;
    private const int SHOW_END = 2;
    //-----
    void Start(){
        m_rt = GetComponent<RectTransform>();
        m_text = GetComponent<Text>();
        m_textGenerator = new TextGenerator();
    }
    //-----
    void Update(){
        switch(m_showState){
            case SHOW_NONE:
                break;
            case SHOW_STEP:
                // A skip passes through SHOW_END for one frame before returning to SHOW_NONE, so
                // isActive stays true on that frame.
                if(Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A) == true
                   || Talvenor.StPadController.getHold(Talvenor.StPadController.KEY.B) == true){
                    showAll();
                    m_showIndex = m_rubyCutText.Length;
                    //-----
                    m_showState++;
                } else {
                    m_drawFrameCount ++;
                    if(m_drawFrameCount >= m_drawFrame){
                        m_drawFrameCount = 0;
                        //-----
                        m_showIndex ++;
                        // For a 3-character text, indexes 1 to 3 reveal it and index 4 stops the
                        // reveal, leaving the full text in place.
                        if(m_showIndex > m_rubyCutText.Length){
                            m_showState = SHOW_NONE;
                        } else {
                            if(m_rubyList.Count > m_rubyIndex){
                                // Only the next ruby in m_rubyList is checked, so at most one is
                                // activated per step. A ruby with m_start 2 and m_len 2 appears
                                // when m_showIndex reaches 4, since Substring then shows
                                // characters 0 to 3.
                                if(m_rubyList[m_rubyIndex].m_start + m_rubyList[m_rubyIndex].m_len <= m_showIndex){
                                    m_rubyList[m_rubyIndex].m_obj.SetActive(true);
                                    m_rubyIndex ++;
                                }
                            }
                            //-----
                            m_showText = m_rubyCutText.Substring(0,m_showIndex);
                            //-----
                            m_text.text = m_showText;
                        }
                    }
                }
                break;
            case SHOW_END:
                m_showState = SHOW_NONE;
                break;
        }
    }
    //-----
    public override bool isActive(){
        return (m_showState == SHOW_NONE ? false : true);
    }
}
