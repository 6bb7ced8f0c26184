/*
 * Shows a guidance line in a UI Text, with button tokens such as "[A]" or arrows replaced by
 * spawned icon objects. Both setText overloads and reDrawText go through createStrItem. It swaps
 * each token for a one-character placeholder, records that character's index, and blanks it with a
 * full-width space. It then lays the text out with a TextGenerator and instantiates the matching
 * prefab at that character's x position. The spawned icons are kept in m_itemList and destroyed
 * before every rebuild, and Update rebuilds whenever the screen size changes because positions are
 * scaled from a 1920x1080 reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonGuidance : MonoBehaviour
{
    /// <summary>
    /// Indexed by token position in ITEM_TARGET, so it needs an entry for every token index that
    /// can appear in the text.
    /// </summary>
    [SerializeField] private List<GameObject> m_itemPrefab = null;
	[SerializeField] private Text m_text = null;
	[SerializeField] private GameObject m_newIconObj = null;
	protected RectTransform m_rt = null;
	protected TextGenerator m_textGenerator = null;

	[SerializeField] private GuidanceTextData m_gtextData = null;

	private class GuidanceStrItem
	{
		public string m_target = null;
		public int m_strNum = 0;
		public int m_id = 0;

		public GameObject m_obj = null;
		public Vector2 m_pos = new Vector2();
	}
	private int m_keepScreenW;
	private int m_keepScreenH;
	private int m_offsetLen = 0;
	protected string[] m_guidanceStr = {
		"　セーブデータ選択画面　　",
		"　セーブデータ開始確認画面　　",
		"　オプション画面　　",
		"　オプション確認画面　　",
		"　X : 獣勇士の部屋　　Y : 忍術ツリー　　L R : エリア選択　　ZL ZR : 難易度選択　　A : 決定　　B : 戻る　　",
		"",
	};
	/// <summary>
	/// ITEM_TARGET and ITEM_TEMP are parallel: token i becomes placeholder i, and i also selects
	/// m_itemPrefab[i].
	/// </summary>
	protected string[] ITEM_TARGET = { "[A]", "[B]", "[X]", "[Y]", "[L]", "[R]", "[ZL]", "[ZR]", "[+]", "[-]", "↑", "↓", "←", "→", };
	protected string[] ITEM_TEMP = { "①", "②", "③", "④", "⑤", "⑥", "⑦", "⑧", "⑨", "⑩", "⑪", "⑫", "⑬", "⑭", };
	private string m_originalStr = "";
	private string m_drawStr = "";
    
	private List<GuidanceStrItem> m_itemList = new List<GuidanceStrItem>();

	void Start()
    {
		m_keepScreenW = Screen.width;
		m_keepScreenH = Screen.height;
	}
 
	void Update()
	{
		if (m_keepScreenW != Screen.width ||
			m_keepScreenH != Screen.height ) {
			m_keepScreenW = Screen.width;
			m_keepScreenH = Screen.height;
			reDrawText();
		} 
	}
	public void init()
	{
		// Setup runs only once, and m_text must already be assigned by the time any text is set.
		if (m_rt == null) {
			m_rt = this.m_text.GetComponent<RectTransform>();
			m_textGenerator = new TextGenerator();
		}
	}
	public void setText(int id)
    {
		clearStrItem();
		// An id of -1 clears the text and icons without a database lookup.
		if (id == -1)
		{
			m_originalStr = string.Empty;
		}
		else
		{
			m_originalStr = DatabaseManager.getGuidance(id);
		}
		m_drawStr = createStrItem(m_originalStr);
		m_text.text = m_drawStr;
		this.gameObject.SetActive(true);
		if (m_newIconObj != null)
		{
			m_newIconObj.SetActive(false);
		}
	}
	public void setText(string str)
	{
		clearStrItem();
		m_originalStr = str;
		m_drawStr = createStrItem(m_originalStr);
		m_text.text = m_drawStr;
		this.gameObject.SetActive(true);
		if (m_newIconObj != null)
		{
			m_newIconObj.SetActive(false);
		}
	}

	public void reDrawText()
	{
		m_drawStr = createStrItem(m_originalStr);
		m_text.text = m_drawStr;
	}

	public void setActive(bool flag)
    {
		this.gameObject.SetActive(flag);
	}

	public void clearStrItem()
	{
		for (int i = 0; i < m_itemList.Count; i++)
		{
			Destroy(m_itemList[i].m_obj);
		}
		m_itemList.Clear();
	}
	public string createStrItem(string str)
	{
		init();
		clearStrItem();
		// These factors map layout coordinates from the current screen to a 1920x1080 reference;
		// at 960 pixels wide, rateW is 2.
		float rateW = 1920.0f / Screen.width;
		float rateH = 1080.0f / Screen.height;
		GuidanceStrItem newItem = null;
		string newStr = str;
		int strPos = 0;
		for (int i = 0; i < ITEM_TARGET.Length; i++)
		{
			newStr = newStr.Replace(ITEM_TARGET[i], ITEM_TEMP[i]);
		}
		for (int i = 0; i < ITEM_TARGET.Length; i++)
		{
			strPos = 0;
			for (; ; )
			{
				// Each placeholder and the full-width space that replaces it are one character, so
				// indices found here stay valid after earlier placeholders are blanked. For "[A]
				// ok", the placeholder is found at index 0 and prefab 0 is recorded there.
				strPos = newStr.IndexOf(ITEM_TEMP[i],strPos);
				if (strPos < 0)
				{
					break;
				}
				newItem = new GuidanceStrItem();
				newItem.m_target = ITEM_TARGET[i];
				newItem.m_id = i;
				newItem.m_strNum = strPos;
				m_itemList.Add(newItem);
				strPos++;
			}
			newStr = newStr.Replace(ITEM_TEMP[i],"　");
		}
		TextGenerationSettings gs = m_text.GetGenerationSettings(m_rt.sizeDelta);
		m_textGenerator.Populate(newStr, gs);
		Vector2 pos;
		float offsetY = 0;
		float offsetX = 0;
		UICharInfo[] chars = m_textGenerator.GetCharactersArray();
		offsetY = chars[0].cursorPos.y;
		for (int i = 0; i < m_itemList.Count; i++)
		{
			// Icons use only the x of their character; for example, cursor x 100 on a 960-wide
			// screen gives (100 + 10) * 2 = 220.
			pos = chars[m_itemList[i].m_strNum].cursorPos;
			offsetX = 40.0f;
			pos.x += 10.0f;
			pos.x *= rateW;
			pos.y *= rateH;
			m_itemList[i].m_pos = pos;
			m_itemList[i].m_obj = Instantiate(m_itemPrefab[m_itemList[i].m_id]);
			m_itemList[i].m_obj.transform.SetParent(this.transform, false);
			m_itemList[i].m_obj.transform.localPosition = new Vector3(pos.x, 0.0f, 0.0f);
		}
		return newStr;
	}

	public void setupNewIcon(float x)
    {
		// Without an assigned icon the call does nothing; both setText overloads hide the icon
		// again.
		if (m_newIconObj == null)
        {
			return;
        }
		m_newIconObj.SetActive(true);
		m_newIconObj.transform.localPosition = new Vector3(x, 40.0f, 0.0f);
    }
}
