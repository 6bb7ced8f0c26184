/*
 * Holds the audio clips and volume values set in the inspector, and in Start hands each list to
 * the static StSoundManager so other code can play sounds by number. The SE_ constants name sound
 * numbers for common interface events, and several names share one number: 9 serves the window
 * open, window close and letter scroll names, and 31 serves both skill level up and stock up.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonSound : MonoBehaviour
{
	public const int SE_DECIDE = 1;
	public const int SE_CANCEL = 2;
	public const int SE_ERROR = 3;
	public const int SE_PAUSE = 34;
	public const int SE_SELECT = 5;
	public const int SE_SSELECT_WINDOW_OPEN = 9;
	public const int SE_SSELECT_WINDOW_CLOSE = 9;
	public const int SE_SELECT_SUMMON = 5;
	public const int SE_GAUGE_INCREASE_SUMMON = 8;
	public const int SE_SKILL_LV_UP = 31;
	public const int SE_SKILL_RESET = 67;
	public const int SE_DECIDE_TALK = 10;
	public const int SE_WINDOW_OPEN_TALK = 9;
	public const int SE_WINDOW_CLOSE_TALK = 9;
	public const int SE_STOCK_UP = 31;
	public const int SE_LOCK_OPEN = 65;
	public const int SE_KNOCK_OUT = 66;
	public const int SE_LETTER_SCROLL = 9;
	
	public List<AudioClip> m_bgmList;
	public List<AudioClip> m_seList;
	public List<AudioClip> m_jingleList;
	public List<AudioClip> m_voiceList;
	/// <summary>
	/// The volume lists are passed on their own, apart from the clip lists.
	/// </summary>
	public List<float> m_jingleVolumeList;
	public List<float> m_seVolumeList;

    // Start is called before the first frame update
    void Start()
    {
		// Nothing is passed to the manager until this Start has run.
		StSoundManager.setBgmList(m_bgmList);
		StSoundManager.setSeList(m_seList);
		StSoundManager.setJingleList(m_jingleList);
		StSoundManager.setVoiceList(m_voiceList);
		StSoundManager.setJingleVolumeList(m_jingleVolumeList);
		StSoundManager.setSeVolumeList(m_seVolumeList);
	}

}
