/*
 * Types out a UI Text one character at a time and shows small ruby labels above marked spans.
 * enterText strips each marker pair from the input and records where each span starts and how long
 * it is. It then lays the string out with a TextGenerator and places one inactive label object per
 * span. showStart arms the typing state, Update reveals a character every m_drawFrame frames and
 * switches labels on as their start is reached, and showAll jumps to the end. enterText must run
 * before showStart so that the stripped text and the label list exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RubyTestUGUI : MonoBehaviour
{

	/// <summary>
	/// Opening and closing markers. The text between them is a one-digit span length, one skipped
	/// character, then the ruby text.
	/// </summary>
	private const string RUBY_S_STR = "○";
	private const string RUBY_E_STR = "●";

	protected RectTransform m_rt;
	protected Text m_text;
	protected TextGenerator m_textGenerator;

	/// <summary>
	/// Divided by the screen size to turn generator pixel positions into canvas units.
	/// </summary>
	public Vector2 CANVAS_SIZE = new Vector2(0,0);

	public GameObject PREFAB_RUBY;

	protected int m_drawFrameCount = 0;
	protected int m_showIndex = 0;
	/// <summary>
	/// 0 is idle and 1 is typing.
	/// </summary>
	protected int m_showState = 0;
	protected int m_rubyIndex = 0;

	protected string m_baseText = string.Empty;
	protected string m_rubyCutText = string.Empty;
	protected string m_showText = string.Empty;

	protected List<RubyData> m_rubyList = new List<RubyData>();

	protected int m_drawFrame = 3;

	void Start ()
	{
		m_rt = GetComponent<RectTransform>();
		m_text = GetComponent<Text>();
		m_textGenerator = new TextGenerator();
	}

	void Update ()
	{
		switch(m_showState){
		case 0:
			break;
		case 1:
			m_drawFrameCount++;
			// Steps only every m_drawFrame calls, so with 3 a 10-character string takes about 30
			// updates to appear.
			if(m_drawFrameCount < m_drawFrame){ break;}
			m_drawFrameCount = 0;
			m_showIndex++;
			if(m_showIndex > m_rubyCutText.Length){
				m_showState = 0;
				break;
			}

			//ルビ登場チェック
			if(m_rubyList.Count > m_rubyIndex){
				// Labels are parsed left to right, so the list is ordered by start, and at most
				// one label is switched on per revealed character.
				if(m_rubyList[m_rubyIndex].m_start <= m_showIndex){
					m_rubyList[m_rubyIndex].m_obj.SetActive(true);
					m_rubyIndex++;
				}
			}

			//描画処理
			m_showText = m_rubyCutText.Substring(0,m_showIndex);
			m_text.text = m_showText;

			break;
		}
	}

	public void initText()
	{
		// Fetches components here as well, in case this is called before Start.
		if(m_rt == null){
			m_rt = GetComponent<RectTransform>();
			m_text = GetComponent<Text>();
			m_textGenerator = new TextGenerator();
		}

		releaseRuby();
		m_text.text = string.Empty;
	}

	public void enterText(string txt)
	{
		initText();

		m_baseText = txt;
		m_rubyCutText = txt;

		int rubyStartIndex = m_rubyCutText.IndexOf(RUBY_S_STR);
		int rubyEndIndex = 0;
		string rubyStr = null;
		RubyData rd = null;

		float rx = CANVAS_SIZE.x/Screen.width;
		float ry = CANVAS_SIZE.y/Screen.height;

		while(rubyStartIndex >= 0)
		{
			rubyEndIndex = m_rubyCutText.IndexOf(RUBY_E_STR);
			if(rubyEndIndex < 0){break;}

			// Example: "A○2,xy●BC" gives start 1 and end 6, so rubyStr is "2,xy", the ruby is "xy"
			// and the length is 2. Removing the marker leaves "ABC" with the span at index 1, so
			// "xy" sits over "BC".
			rubyStr = m_rubyCutText.Substring(rubyStartIndex+1,rubyEndIndex-rubyStartIndex-1);
			rd = new RubyData();
			rd.m_text = rubyStr.Substring(2);
			// Start is an index into the already stripped text, because earlier markers were
			// removed before this search.
			rd.m_start = rubyStartIndex;
			rd.m_len = int.Parse(rubyStr.Substring(0,1));
			m_rubyList.Add(rd);
			m_rubyCutText = m_rubyCutText.Remove(rubyStartIndex, rubyEndIndex-rubyStartIndex+1);
			rubyStartIndex = m_rubyCutText.IndexOf(RUBY_S_STR);
		}

		if(m_rubyList.Count <= 0){return;}

		TextGenerationSettings sett = m_text.GetGenerationSettings (m_rt.sizeDelta);
		m_textGenerator.Populate(m_rubyCutText,sett);
		Vector2 v, v2;
		float w,hy = 0;
		UICharInfo[] charInfo = m_textGenerator.GetCharactersArray();
		hy = charInfo[0].cursorPos.y;

		for(int i=0;i<m_rubyList.Count;i++){
			v = charInfo[m_rubyList[i].m_start].cursorPos;
			v2 = charInfo[m_rubyList[i].m_start+m_rubyList[i].m_len-1].cursorPos;
			w = charInfo[m_rubyList[i].m_start+m_rubyList[i].m_len-1].charWidth;
			// Centre x is the left edge of the first character plus half the distance to the right
			// edge of the last one.
			m_rubyList[i].m_x = v.x + (v2.x + w - v.x) / 2;
			m_rubyList[i].m_y = v.y;
			m_rubyList[i].m_x *= rx;
			m_rubyList[i].m_y *= ry;
			m_rubyList[i].m_obj = Instantiate(PREFAB_RUBY);
			m_rubyList[i].m_obj.transform.SetParent(transform,false);
			// Shifted down 4 units from the line's cursor y.
			m_rubyList[i].m_obj.transform.localPosition = new Vector3(m_rubyList[i].m_x,m_rubyList[i].m_y-4,0);
			m_rubyList[i].m_obj.GetComponent<Text>().text = m_rubyList[i].m_text;
			m_rubyList[i].m_obj.SetActive(false);
		}

	}

	public void showStart()
	{
		m_showState = 1;
		m_showIndex = 0;
		m_rubyIndex = 0;
		m_showText = string.Empty;
		m_text.text = string.Empty;
	}
	public void showAll()
	{
		for(int i=0;i<m_rubyList.Count;i++){
			m_rubyList[i].m_obj.SetActive(true);
		}
		m_text.text = m_rubyCutText;
		// m_showState is left unchanged, so the next typing step pushes m_showIndex past the end
		// and returns to idle.
		m_showIndex = m_rubyCutText.Length;
	}
	public virtual bool isActive()
	{
		return (m_showState == 0)?(false):(true);
	}

	public void releaseRuby()
	{
		for(int i=0;i<m_rubyList.Count;i++){
			Destroy(m_rubyList[i].m_obj);
		}
		m_rubyList.Clear();
	}
}
