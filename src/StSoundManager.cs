/*
 * Provides shared audio playback over four channels: BGM, sound effects, jingles and voice. The
 * static play, stop and volume methods only record requests in static fields. Update on the
 * singleton then applies those requests each frame through execBgm, execSe, execJingle and
 * execVoice. Clip lists and optional per-clip volume lists are installed through the set methods;
 * played volume is the per-clip value times the channel master. Awake keeps the first instance,
 * destroys later duplicates, and copies the inspector AudioSources into static fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 共通音管理クラス
/// </summary>
public class StSoundManager : MonoBehaviour {
    public static StSoundManager m_instance = null;

    /// <summary>
    /// Assigned in the inspector; Awake copies them into the static sources used by the exec
    /// methods.
    /// </summary>
    public AudioSource m_audioSourceBgmSetter;
    public AudioSource m_audioSourceSeSetter;
    public AudioSource m_audioSourceJingleSetter;
    public AudioSource m_audioSourceVoiceSetter;

    /** AudioSourceクラスのコンポーネントのメンバ変数 */
    private static AudioSource m_audioSourceBgm = null;
    private static AudioSource m_audioSourceSe = null;
    private static AudioSource m_audioSourceJingle = null;
    private static AudioSource m_audioSourceVoice = null;

    /** AudioSouceに登録するAudioClipのメンバ変数 */
    public static List<AudioClip> m_bgmList = null;
    public static List<AudioClip> m_seList = null;
    public static List<AudioClip> m_jingleList = null;
    public static List<AudioClip> m_voiceList = null;

    public static List<float> m_bgmVolumeList = null;
    public static List<float> m_seVolumeList = null;
    public static List<float> m_jingleVolumeList = null;
    public static List<float> m_voiceVolumeList = null;
    
    /// <summary>
    /// m_bgmID is a pending request: -1 means none and -100 means stop. m_bgmKeepID holds the last
    /// applied ID so the same track is not restarted.
    /// </summary>
    public static int m_bgmID = -1;
    public static int m_bgmKeepID = -1;
    /// <summary>
    /// Pending effect IDs for this frame; execSe plays them and clears the list.
    /// </summary>
    public static List<int> m_seID = new List<int>();
    public static int m_jingleID = -1;
    public static List<int> m_voiceID = new List<int>();

    public static bool m_loopFlag = true;
    public static bool m_bgmFlag = true;
    public static bool m_seFlag = true;

    public static bool m_changeVolumeBgmFlag = false;
    public static bool m_changeVolumeSeFlag = false;

    public static bool m_stopVoice = false;

    public static bool m_isPlayingBgm = false;
    public static bool m_isPlayingBgmPause = false;

    public static bool m_bgmPitchFlag = false;
    public static float m_bgmPitch = 1.0f;

    public static float m_bgmVolume = 1.0f;
    public static float m_bgmVolumeMaster = 1.0f;
    /// <summary>
    /// Fade phase: 0 idle, 10 fading in, 20 fading out, 21 stop check after a fade-out.
    /// </summary>
    public static int m_phaseBgmFade = 0;
    public static int m_bgmFadeFrame = 0;
    public static float m_bgmFadeFrameVolume = 1.0f;
    public static float m_bgmFadeTime = 1.0f;
    public static float m_bgmFadeAimVolume = 1.0f;
    /// <summary>
    /// Signed total volume change for the fade; negative when fading out.
    /// </summary>
    public static float m_bgmFadeSubVolume = 1.0f;

    public static float m_seVolumeMaster = 1.0f;
    public static float m_voiceVolumeMaster = 1.0f;

    public static bool m_restartBgmFlag = false;
    public static int m_restartBgmID = -1;
    public static float m_stopBgmTime = 0.0f;

    /// <summary>
    /// Stepped volumes out of m_volumeIntMax; for example, 6 of 12 becomes a master volume of 0.5.
    /// </summary>
    public static int m_volumeIntBgm = 12;
    public static int m_volumeIntSe = 12;
    public static int m_volumeIntVoice = 12;
    public static int m_volumeIntMax = 12;

	public static float m_deltaTime = 0.0f;
    

    void Awake() {

        // A second instance destroys its own GameObject, so the first instance's AudioSources stay
        // in use.
        if (m_instance != null) {

            Destroy(this.gameObject);
            return;
        }
        m_instance = this;

        m_audioSourceBgm = m_audioSourceBgmSetter;
        m_audioSourceSe = m_audioSourceSeSetter;
        m_audioSourceJingle = m_audioSourceJingleSetter;
        m_audioSourceVoice = m_audioSourceVoiceSetter;
    }

    void Update() {
		// Stored before the exec calls so BGM fades step by this frame's time.
		m_deltaTime = StTime.DELTA_TIME;
		
        execBgm();
        execSe();
        execJingle();
        execVoice();
    }

    void OnDestroy() {
    }

    public static void execBgm() {
        if (m_audioSourceBgm == null) return;
        if (m_bgmList == null) return;

        // Out-of-range IDs are reset to -1 (no request), but the -100 stop sentinel is preserved.
        if (m_bgmID != -100) {
            if (m_bgmID < 0 || m_bgmID >= m_bgmList.Count) {
                m_bgmID = -1;
            }
        }

        if (m_bgmID != -1) {
            if (m_bgmFlag) {
                if (m_bgmID == -100) {
                    m_audioSourceBgm.Stop();
                }
                else {
                    // Requesting the track already recorded in m_bgmKeepID does not restart it.
                    if (m_bgmID != m_bgmKeepID) {
                        m_audioSourceBgm.clip = m_bgmList[m_bgmID];
                        m_audioSourceBgm.loop = m_loopFlag;
                        m_audioSourceBgm.pitch = 1.0f;

                        m_audioSourceBgm.volume = m_bgmVolume;

                        m_audioSourceBgm.Play();
                    }
                }
            }
            else {
                // With BGM disabled the request is consumed, and the source is stopped only if a
                // volume change was pending.
                if (m_changeVolumeBgmFlag) {
                    m_changeVolumeBgmFlag = false;
                    m_audioSourceBgm.Stop();
                }
            }
            // Records the applied ID and clears the request so it is processed once.
            m_bgmKeepID = m_bgmID;
            m_bgmID = -1;
        }

        if (m_changeVolumeBgmFlag) {
            m_changeVolumeBgmFlag = false;
            m_audioSourceBgm.volume = m_bgmVolume;
        }
        
        if (m_bgmPitchFlag) {
            m_bgmPitchFlag = false;
            m_audioSourceBgm.pitch = m_bgmPitch;
        }

        // Example: fadeOutBgm(2.0) from volume 1.0 gives a change of -1.0, or -0.5 per second; at
        // a delta of 0.016 each frame lowers volume by 0.008, reaching 0 in about 2 seconds.
        switch (m_phaseBgmFade) {
            case 0:
                break;
            case 10://Bgmフェードイン 
                m_bgmVolume += m_bgmFadeSubVolume / m_bgmFadeTime * m_deltaTime;
                if (m_bgmVolume >= m_bgmFadeAimVolume) {
                    m_bgmVolume = m_bgmFadeAimVolume;
                    m_phaseBgmFade = 0;
                }
                m_audioSourceBgm.volume = m_bgmVolume;
                break;
            case 20://Bgmフェードアウト
                m_bgmVolume += m_bgmFadeSubVolume / m_bgmFadeTime * m_deltaTime;
                // Clamps to the target to absorb overshoot from the final frame step.
                if (m_bgmVolume <= m_bgmFadeAimVolume) {
                    m_bgmVolume = m_bgmFadeAimVolume;
                    m_phaseBgmFade++;
                }
                m_audioSourceBgm.volume = m_bgmVolume;
                break;
            case 21://Bgmストップ
                // The source stops only when the fade ended at zero; a fade to a partial volume
                // keeps playing.
                if (m_bgmVolume <= 0) {
                    m_audioSourceBgm.Stop();
                }
                m_phaseBgmFade = 0;
                break;
        }
    }

    /// <summary>
    /// Each queued ID plays through PlayOneShot, so effects overlap instead of replacing each
    /// other. Out-of-range IDs are skipped silently.
    /// </summary>
    public static void execSe() {
        for (int i = 0; i < m_seID.Count; i++) {
            if (m_seID[i] < 0 || m_seID[i] >= m_seList.Count) {
                continue;
            }
            if (m_seVolumeList != null) {
                m_audioSourceSe.PlayOneShot(m_seList[m_seID[i]], m_seVolumeList[m_seID[i]] * m_seVolumeMaster);
            }
            else {
                m_audioSourceSe.PlayOneShot(m_seList[m_seID[i]], m_seVolumeMaster);
            }
        }
        m_seID.Clear();
    }


    /// <summary>
    /// Only one jingle can be pending; its volume uses the BGM master rather than a separate
    /// master.
    /// </summary>
    public static void execJingle() {
        if (m_audioSourceJingle == null) return;
        if (m_jingleList == null) return;

        if (m_jingleID < 0 || m_jingleID >= m_jingleList.Count) {
            m_jingleID = -1;
        }

        if (m_jingleID != -1) {
            m_audioSourceJingle.clip = m_jingleList[m_jingleID];
            m_audioSourceJingle.loop = false;
            m_audioSourceJingle.pitch = 1.0f;

            if (m_jingleVolumeList == null) {
                m_audioSourceJingle.volume = m_bgmVolumeMaster;
            }
            else {
                m_audioSourceJingle.volume = m_jingleVolumeList[m_jingleID] * m_bgmVolumeMaster;
            }

            m_audioSourceJingle.Play();
            m_jingleID = -1;
        }
    }
    
    /// <summary>
    /// A pending stop is applied before the queued voices, so playVoiceStop cuts earlier voices and
    /// then plays the new one. Voice volume is scaled by 2.0 on top of the per-clip value and
    /// master.
    /// </summary>
    public static void execVoice(){
        if(m_stopVoice == true){
            m_audioSourceVoice.Stop();
            m_stopVoice = false;
        }
    
        for(int i = 0; i < m_voiceID.Count; i++){
            if(m_voiceID[i] < 0 || m_voiceID[i] >= m_voiceList.Count){
                continue;
            }
            
            if(m_voiceVolumeList != null){
                m_audioSourceVoice.PlayOneShot( m_voiceList[ m_voiceID[i] ], m_voiceVolumeList[ m_voiceID[i] ] * m_voiceVolumeMaster * 2.0f );
            }
            else{
                m_audioSourceVoice.PlayOneShot( m_voiceList[ m_voiceID[i] ], m_voiceVolumeMaster * 2.0f );
            }
        }
        m_voiceID.Clear();
    }

    /// <summary>
    /// Clearing m_bgmKeepID makes the next playBgm start playback even if the index matches the
    /// previous list's track.
    /// </summary>
    public static void setBgmList(List<AudioClip> bgmList){
        m_bgmList = bgmList;
        m_bgmKeepID = -1;
    }

    public static void setSeList(List<AudioClip> seList) {
        m_seList = seList;
    }

    public static void setJingleList(List<AudioClip> jingleList) {
        m_jingleList = jingleList;
    }

    public static void setVoiceList(List<AudioClip> voiceList) {
        m_voiceList = voiceList;
    }



    public static void setSeVolumeList(List<float> seVoList) {
        m_seVolumeList = seVoList;
    }

    public static void setJingleVolumeList(List<float> jingleVoList) {
        m_jingleVolumeList = jingleVoList;
    }

    public static void setVoiceVolumeList(List<float> voiceVoList) {
        m_voiceVolumeList = voiceVoList;
    }


    public static AudioClip getSeAudioClip(int id) {
        return m_seList[id];
    }





    /// <summary>
    /// Takes effect on the next Update and cancels any running fade by resetting the fade phase to
    /// 0.
    /// </summary>
    public static void playBgm(int id, bool loop = true) {
        m_bgmID = id;
        m_loopFlag = loop;
        m_bgmPitch = 1.0f;

        if (m_bgmVolumeList == null) {
            m_bgmVolume = m_bgmVolumeMaster;
        }
        else {
            m_bgmVolume = m_bgmVolumeList[m_bgmID] * m_bgmVolumeMaster;
        }

        m_isPlayingBgm = true;
        m_phaseBgmFade = 0;
    }

    public static void stopBgm(float fadetime = 0.0f) {
        if (fadetime != 0.0f) {
            fadeOutBgm(fadetime, 0.0f);
            m_bgmKeepID = -1;//止めた曲は次のplayBgmで最初から
        }
        else {
            // The stop sentinel makes execBgm call Stop on the next frame.
            m_bgmID = -100;
        }
    }

    /// <summary>
    /// Sets both master and current volume; the flag makes execBgm apply the value on the next
    /// frame.
    /// </summary>
    public static void setVolumeBgm(float v) {
        m_changeVolumeBgmFlag = true;

        m_bgmVolumeMaster = v;
        m_bgmVolume = v;
    }

    //任意時間でフェードイン（リストで事前に設定したBGM音量を基準にする）
    public static void fadeInBgm(float time) {
        m_bgmFadeTime = time;

        if (m_bgmVolumeList == null) {
            m_bgmFadeAimVolume = m_bgmVolumeMaster;
        }
        else {
            m_bgmFadeAimVolume = m_bgmVolumeList[m_bgmID] * m_bgmVolumeMaster;
        }

        // Signed distance from the current volume to the target; execBgm adds it gradually over
        // the given time.
        m_bgmFadeSubVolume = m_bgmFadeAimVolume - m_bgmVolume;

        m_phaseBgmFade = 10;
    }

    //任意時間でフェードアウト（指定したボリュームまで）
    public static void fadeOutBgm(float time, float volume = 0.0f) {
        m_bgmFadeTime = time;
        m_bgmFadeAimVolume = volume;
        // Starts from the current volume, so calling this in the middle of a fade continues from
        // that level.
        m_bgmFadeSubVolume = m_bgmFadeAimVolume - m_bgmVolume;

        m_phaseBgmFade = 20;
    }



    public static void playSe(int id) {
        // IDs of 0 or below are ignored, and an ID already queued this frame is not queued again.
        if (id <= 0) return;

        for(int i = 0 ; i < m_seID.Count ; i++){
            if(id == m_seID[i]){
                return;
            }
        }
        m_seID.Add(id);
    }

    public static void setVolumeSe(float v) {
        m_seVolumeMaster = v;
    }

    /// <summary>
    /// Returns the highest valid index, or -1 when no list is set.
    /// </summary>
    public static int getSeMaxID() {
        if (m_seList == null) {
            return -1;
        }
        return m_seList.Count - 1;
    }





    public static void playJingle(int id) {
        if (id <= 0) return;

        // Overwrites any jingle requested earlier in the same frame.
        m_jingleID = id;
    }


    

    public static void playVoice(int id) {
        if (id <= 0) return;

        for(int i = 0 ; i < m_voiceID.Count ; i++){
            if(id == m_voiceID[i]){
                return;
            }
        }
        m_voiceID.Add(id);
    }
    
    public static void playVoiceStop(int id) {
        // The stop flag is set before the ID check, so playVoiceStop(0) just stops current voices.
        m_stopVoice = true;
        
        if (id <= 0) return;

        for(int i = 0 ; i < m_voiceID.Count ; i++){
            if(id == m_voiceID[i]){
                return;
            }
        }
        m_voiceID.Add(id);
    }

    public static void setVolumeVoice(float v) {
        m_voiceVolumeMaster = v;
    }

    public static int getVoiceMaxID() {
        if (m_voiceList == null) {
            return -1;
        }
        return m_voiceList.Count - 1;
    }
    
    
    public static int getBgmCount() {
        return m_bgmList.Count;
    }
    
    public static int getSeCount() {
        return m_seList.Count;
    }
    
    public static int getJingleCount() {
        return m_jingleList.Count;
    }
    
    public static int getVoiceCount() {
        return m_voiceList.Count;
    }

    public static void setVolumeIntBgm(int v){
        m_volumeIntBgm = v;
        // Converts the step to a 0-to-1 master volume; for example, 12 of 12 becomes 1.0.
        setVolumeBgm((float)m_volumeIntBgm / m_volumeIntMax);
    }
    
    public static int getVolumeIntBgm(){
        return m_volumeIntBgm;
    }
    

    public static void setVolumeIntSe(int v){
        m_volumeIntSe = v;
        setVolumeSe((float)m_volumeIntSe / m_volumeIntMax);
    }
    
    public static int getVolumeIntSe(){
        return m_volumeIntSe;
    }


    public static void setVolumeIntVoice(int v){
        m_volumeIntVoice = v;
        setVolumeVoice((float)m_volumeIntVoice / m_volumeIntMax);
    }
    
    public static int getVolumeIntVoice(){
        return m_volumeIntVoice;
    }
}
