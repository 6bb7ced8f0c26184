/*
 * Shows a guidance line in which button tokens such as "[A]" are replaced by icon objects.
 * createStrItem swaps each token for a padded placeholder glyph and records every placeholder
 * position. It then turns each placeholder into a full-width space and uses a TextGenerator to
 * place a prefab icon over it. The setText overloads feed it text and show the result, and
 * clearStrItem destroys the previous icons before each rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillDetailText : MonoBehaviour
{
	/// <summary>
	/// Indexed by token position in ITEM_TARGET, so it needs an entry for every token that can
	/// appear.
	/// </summary>
	[SerializeField]
	private List< GameObject > m_itemPrefab;

	[SerializeField]
	private Text m_text;

	protected RectTransform m_rt = null;
	protected TextGenerator m_textGenerator = null;

	private int m_offsetLen = 0;

	private class GuidanceStrItem
	{
		public string m_target = null;
		public int m_strNum = 0;
		public int m_id = 0;
		public GameObject m_obj = null;
		public Vector2 m_pos = new Vector2();
	};

	/// <summary>
	/// ITEM_TARGET and ITEM_TEMP are paired by index.
	/// </summary>
	protected string[] ITEM_TARGET =		new string[]{"[A]","[B]","[X]","[Y]","[L]","[R]","[ZL]","[ZR]","[+]","[-]","[↑]","[↓]","[←]","[→]","[LS]","[RS]"};
	protected string[] ITEM_TEMP =			new string[]{"①" ,"②" ,"③" ,"④" ,"⑤","⑥","⑦","⑧","⑨" ,"⑩" ,"⑪" ,"⑫" ,"⑬","⑭","⑮","⑯"};

	private string m_originalStr = string.Empty;
	private string m_drawStr = string.Empty;

	private List< GuidanceStrItem > m_itemList = new List< GuidanceStrItem >();

	void Start() {
	}

	void Update() {
	}

	public void init()
	{
		if(m_rt == null){
			m_rt = m_text.GetComponent<RectTransform>();

			m_textGenerator = new TextGenerator();
		}
	}

	public void setText(int id)
	{
		clearStrItem();
		// An id of -1 shows an empty line instead of looking up guidance.
		if(id == -1){
			m_originalStr = string.Empty;
		}
		else{
			m_originalStr = DatabaseManager.getGuidance(id);
		}
		m_drawStr = createStrItem(m_originalStr);
		m_text.text = m_drawStr;

		gameObject.SetActive(true);
	}

	public void setText(string str)
	{
		clearStrItem();
		m_originalStr = str;

		m_drawStr = createStrItem(m_originalStr);
		m_text.text = m_drawStr;

		// Squeezes the text only horizontally, and only when it is wider than 960; a preferred
		// width of 1200 gives an x scale of 0.8.
		float TEXTWIDTH_MAX = 960;
		if (m_text.preferredWidth > TEXTWIDTH_MAX){
			m_rt.localScale = new Vector3(TEXTWIDTH_MAX / m_text.preferredWidth, 1, 1);
        }else{
			m_rt.localScale	= new Vector3(1,1,1);
		}
		gameObject.SetActive(true);
	}

	public void setActive(bool flag)
	{
		gameObject.SetActive(flag);
	}

	public void clearStrItem()
	{
		for(int i=0;i<m_itemList.Count;i++){
			GameObject.Destroy(m_itemList[i].m_obj);
		}
		m_itemList.Clear();
	}

	public string createStrItem(string str)
	{
		init();

		clearStrItem();

		// Converts generator positions from screen pixels to the 1920x1080 layout.
		float _rx = 1920.0f / Screen.width;
		float _ry = 1080.0f / Screen.height;

		GuidanceStrItem _gsi = null;

		string _drawStr = str;


		for(int i=0;i<ITEM_TARGET.Length;i++){
			_drawStr = _drawStr.Replace(ITEM_TARGET[i], " "+ ITEM_TEMP[i] + " ");
        }

		int _strPos = 0;
		for(int i=0;i<ITEM_TARGET.Length;i++){
			_strPos = 0;
			while(true){
				// Each placeholder and its full-width space are both one character, so the
				// positions recorded here stay valid after the replacement and match the
				// generator's character indices. Example: "Press [A]" becomes "Press  ① " and
				// records index 7.
				_strPos = _drawStr.IndexOf(ITEM_TEMP[i],_strPos);
				if(_strPos < 0){break;}
				_gsi = new GuidanceStrItem();
				_gsi.m_target = ITEM_TARGET[i];
				_gsi.m_id = i;
				_gsi.m_strNum = _strPos;
				m_itemList.Add(_gsi);
				_strPos++;
			}
			_drawStr = _drawStr.Replace(ITEM_TEMP[i],"　");
		}

		TextGenerationSettings _sett = m_text.GetGenerationSettings (m_rt.sizeDelta);
		m_textGenerator.Populate(_drawStr,_sett);
		Vector2 v;
		float w,hy = 0;
		UICharInfo[] charInfo = m_textGenerator.GetCharactersArray();
		hy = charInfo[0].cursorPos.y;

		for(int i=0;i<m_itemList.Count;i++){
			v = charInfo[m_itemList[i].m_strNum].cursorPos;
			w = 40;
			v.x *= _rx;
			v.y *= _ry;
			m_itemList[i].m_pos = v;
			m_itemList[i].m_obj = GameObject.Instantiate(m_itemPrefab[m_itemList[i].m_id]);
			m_itemList[i].m_obj.transform.SetParent(transform,false);
			// A fixed offset and a 1.4 scale place the icon over the blank.
			m_itemList[i].m_obj.transform.localPosition = new Vector3(v.x+29,v.y-43,0);
			m_itemList[i].m_obj.transform.localScale = new Vector3(1.4f,1.4f,1);
		}

		return _drawStr;
	}
}
