/*
 * Shows the letter collection screen. On start it hides each letter slot not yet collected in the
 * save data and writes a collected/36 count into the title. Each frame it then slides between two
 * 1920-wide pages on left/right input and scrolls a looping two-piece background.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class LetterUI : MonoBehaviour {
	private const int LETTER_MAX = 36;
	[SerializeField] protected Text titleText;

	private GameObject page1;
	private GameObject page2;
	private int page;
	private const int SCROLL_TIME = 30;
	private int scrollMode;
	private int time;
	private GameObject bg1;
	private GameObject bg2;
	private float bgScroll;

	void Start () {
		page1 = GameObject.Find("Page 1");
		page2 = GameObject.Find("Page 2");
		
		GameObject piece1 = page1.transform.Find("Piece").gameObject;
		// Letters 1–18 sit on page 1 and 19–36 on page 2, found as children named by two-digit
		// number, so letter 7 is "07"; a slot shows only when its save flag is exactly 1.
		for (int i = 0; i < 18; i++) {
			string name = (i+1).ToString("D2");
			GameObject letter = piece1.transform.Find(name).gameObject;
			byte flag = LocalSaveManager.getFlagLetter(i+1);
			letter.SetActive(flag == 1);
		}
		
		GameObject piece2 = page2.transform.Find("Piece").gameObject;
		for (int i = 18; i < LETTER_MAX; i++) {
			string name = (i+1).ToString("D2");
			GameObject letter = piece2.transform.Find(name).gameObject;
			byte flag = LocalSaveManager.getFlagLetter(i+1);
			letter.SetActive(flag == 1);
		}
		
		page = 0;
		scrollMode = 0;
		time = 0;
		// Page 2 starts one page-width to the right, off screen.
		page2.transform.localPosition = new Vector3(1920, 8, 0);
		
		int c = 0;
		for (int i = 0; i < LETTER_MAX; i++) {
			if (LocalSaveManager.getFlagLetter(i + 1) == 1) {
				c++;
			}
		}
		if (StLanguage.getGameLanguage() == StLanguage.LANGUAGE.JAPANESE) {
			titleText.text = "昌幸の手紙    " + c.ToString("G") + "/36";
		} else {
			titleText.text = "Masayuki's Letter    " + c.ToString("G") + "/36";
		}
		// 全部集まったらトモナリを解放
		LocalSaveManager.completeLetterOpenMasayuki();
		
		bg1 = GameObject.Find("BG1");
		bg2 = GameObject.Find("BG2");
	}

	void Update () {
		// Input is read only while no slide is running; LEFT works only from page 1 and RIGHT only
		// from page 0.
		if (scrollMode == 0) {
			if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.LEFT)) {
				if (page == 1) {
					page = 0;
					scrollMode = 1;
					time = 0;
					StSoundManager.playSe(9);
				}
			} else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.RIGHT)) {
				if (page == 0) {
					page = 1;
					scrollMode = 2;
					time = 0;
					StSoundManager.playSe(9);
				}
			}
		}
		float percent = Easing.InOutQuart(time, SCROLL_TIME, 1920, 0.0f);
		switch (scrollMode) {
		default: break;
		case 1:
			page1.transform.localPosition = new Vector3(percent - 1920, 8, 0);
			page2.transform.localPosition = new Vector3(percent       , 8, 0);
			break;
		case 2:
			// Page 1 goes to -percent and page 2 to 1920-percent, so as percent nears 1920 page 2
			// takes page 1's place; mode 1 mirrors this.
			page1.transform.localPosition = new Vector3(0 - percent       , 8, 0);
			page2.transform.localPosition = new Vector3(1920 - percent,      8, 0);
			break;
		}
		if (scrollMode != 0) {
			time++;
			// A slide draws frames with time 0 to 30 and returns to mode 0 when time reaches 31.
			if (time > SCROLL_TIME) {
				scrollMode = 0;
			}
		}
		
		Vector3 pos;
		// The two backgrounds stay 1920 apart and move 0.5 per frame, so they reset after 3840
		// frames.
		pos = new Vector3(-1920 + bgScroll, 0, 0);
		bg1.transform.localPosition = pos;
		pos.x = bgScroll;
		bg2.transform.localPosition = pos;
		bgScroll += 0.5f;
		if (bgScroll >= 1920) {
			bgScroll = 0;
		}
	}
}
