/*
 * Keeps the game's save state in static fields and stores it as encrypted JSON files: one per
 * numbered slot plus one system-settings file. saveData and loadData only record the target file
 * name (and, for saves, the serialized JSON) in static fields and set m_state. The single
 * MonoBehaviour instance then does the file work in Update, stepping through a phase counter and
 * returning m_state to WAIT, and any failure code is left for checkError. Each file holds a 4-byte
 * length followed by ciphertext from LocalSaveEncrypt. The remaining methods map stage clears,
 * missions, records, skills, characters and letters onto indexes in SAVE_DATA's arrays.
 */
using System.Threading;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

using UnityEngine;

public class LocalSaveManager : MonoBehaviour
{
	/// <summary>
	/// Paths are built as "{folder}/{mount}/{file}"; Start replaces both parts, so anything saved
	/// before Start runs goes under the initial values.
	/// </summary>
	public static string PATH_SAVE_FOLDER = "TestAppPersistentFolder";
	public static string PATH_SAVE_MOUNT = "SaveData";
	public static string PATH_SAVE_FILE_NAME = "save";
	public static string PATH_SAVE_SYSTEM_FILE_NAME = "saveSys";
	
	/// <summary>
	/// -1 selects the system file; threadLoad and Update phase 22 use the sign of this value to
	/// choose between SAVE_DATA and SAVE_DATA_SYSTEM.
	/// </summary>
	public static int SAVE_FILE_NUM = 0;
	public static int SAVE_FILE_ACTIVE_NUM = 0;
	
	public static bool SAVE_SYSTEM = false;

	public static SaveDataSystem SAVE_DATA_SYSTEM = new SaveDataSystem();
	public static SaveData SAVE_DATA = new SaveData();

	/// <summary>
	/// Hand-off from the static request methods to Update: the file name relative to the path root,
	/// and the JSON captured when the save was requested.
	/// </summary>
	public static string EXEC_SAVE_FILE_PATH = string.Empty;
	public static string EXEC_SAVE_JSON = string.Empty;

	public static STATE m_state = STATE.WAIT;

	public enum STATE
	{
		WAIT = 0,
		SAVING,
		SAVING_WAIT,
		LOADING,
		LOADING_WAIT,
	};

	/// <summary>
	/// Created in Awake, so a slot save or load requested before Awake has run hits a null builder.
	/// </summary>
	public static StringBuilder m_sb = null;

	public static LocalSaveManager m_instance = null;

	/// <summary>
	/// m_error holds the result of the latest file operation: 0 for success, ERROR_NOT_EXIST, or 2
	/// for a failed read, decrypt or write. Update copies a nonzero value into m_errorRtn, which
	/// every request clears and checkError returns.
	/// </summary>
	public static int m_error = 0;
	public static int m_errorRtn = 0;
	public const int ERROR_NOT_EXIST = 1;

	public const int NORMAL_FILE_MAX = 1;

	/// <summary>
	/// Update step: 0 idle, 10 to 12 saving, 20 to 22 loading.
	/// </summary>
	private int m_phase;
	private Thread m_thread;

	/// <summary>
	/// A second instance destroys its own GameObject before it can overwrite m_instance or m_sb.
	/// </summary>
	void Awake()
	{
		if (m_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		m_instance = this;

		m_sb = new StringBuilder();
	}
	
	/// <summary>
	/// With an empty mount, paths take the form "SaveData//save00", and these relative paths
	/// resolve against the process working directory.
	/// </summary>
	void Start()
	{
		LocalSaveManager.PATH_SAVE_FOLDER = "SaveData";
		LocalSaveManager.PATH_SAVE_MOUNT = string.Empty;
	}
	
	// Update is called once per frame
	void Update()
	{
		switch (m_phase)
		{
			// A request is picked up on the next Update. A successful save then needs two more
			// calls, so checkSaveLoadEnd turns true no earlier than the third Update after
			// saveData.
			case 0:
				{
					if (m_state == STATE.SAVING_WAIT)
					{
						m_phase = 10;
					}
					else if (m_state == STATE.LOADING_WAIT)
					{
						m_phase = 20;
					}
				}
				break;

			// threadSave runs synchronously here on the main thread, so this frame waits for the
			// encryption and the file write.
			case 10:
				{
					threadSave();
					m_phase++;
				}
				break;
			// Success returns straight to idle; a failure goes to phase 12, which publishes the
			// code one frame later.
			case 11:
				{
					if (m_state == STATE.SAVING_WAIT)
					{
						if (LocalSaveManager.m_error == 0)
						{
							if (m_thread != null)
							{
								m_thread.Abort();
								m_thread = null;
							}

							m_state = STATE.WAIT;
							m_phase = 0;
						}
						else
						{
							m_phase++;
						}
					}
				}
				break;
			// Publishes the failure for checkError and resets to idle so the next request can
			// start.
			case 12:
				{
					LocalSaveManager.m_errorRtn = LocalSaveManager.m_error;

					m_phase = 0;
					m_error = 0;
					m_state = STATE.WAIT;
				}
				break;
			case 20:
				{
					threadLoad();
					m_phase++;
				}
				break;
			case 21:
				{
					if (m_state == STATE.LOADING_WAIT)
					{
						if (LocalSaveManager.m_error == 0)
						{
							if (m_thread != null)
							{
								m_thread.Abort();
								m_thread = null;
							}

							m_state = STATE.WAIT;
							m_phase = 0;
						}
						else
						{
							m_phase++;
						}
					}
				}
				break;
			// On failure the target object is replaced by a fresh default. A missing or unreadable
			// file therefore leaves default data, not the data held before the load: SAVE_DATA for
			// a slot, SAVE_DATA_SYSTEM for -1.
			case 22:
				{
					if (LocalSaveManager.m_error != 0)
					{
						LocalSaveManager.m_errorRtn = LocalSaveManager.m_error;
						if (LocalSaveManager.SAVE_FILE_NUM >= 0)
						{
							SAVE_DATA = new SaveData();
						}
						else
						{
							SAVE_DATA_SYSTEM = new SaveDataSystem();
						}

						m_phase = 0;
						m_error = 0;
						m_state = STATE.WAIT;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Only SAVE_DATA is reset in memory; the queued save is of the system file (num -1), so the
	/// fresh slot data reaches disk only through a later slot save.
	/// </summary>
	public static void resetSaveData()
	{
		SAVE_DATA = new SaveData();
		saveData(-1, true);
	}

	public static bool checkSaveLoadEnd()
	{
		if (m_state == STATE.WAIT)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// カレントのデータをアプリケーションに保存
	/// </summary>
	public static void saveData(int num = -1, bool dateFlag = true)
	{
		// The data is serialized at request time, so changes to SAVE_DATA made after this call are
		// not in the file. A second call before Update reaches phase 10 replaces the pending path
		// and JSON.
		LocalSaveManager.m_errorRtn = 0;

		if (num >= 0)
		{
			LocalSaveManager.SAVE_FILE_NUM = num;

			LocalSaveManager.SAVE_FILE_ACTIVE_NUM = num;

			// dateFlag applies only to slot saves; the system branch ignores it.
			if (dateFlag == true)
			{
				LocalSaveManager.SAVE_DATA.m_saveDate = getDateLong();
			}

			m_sb.Length = 0;
			// The file name is the base name plus at least two digits: slot 3 gives "save03", slot
			// 12 "save12", slot 123 "save123".
			EXEC_SAVE_FILE_PATH = m_sb.Append(LocalSaveManager.PATH_SAVE_FILE_NAME).Append(LocalSaveManager.SAVE_FILE_NUM.ToString("00")).ToString();
			EXEC_SAVE_JSON = JsonUtility.ToJson(LocalSaveManager.SAVE_DATA);
		}
		else
		{
			LocalSaveManager.SAVE_FILE_NUM = -1;

			EXEC_SAVE_FILE_PATH = LocalSaveManager.PATH_SAVE_SYSTEM_FILE_NAME;
			EXEC_SAVE_JSON = JsonUtility.ToJson(SAVE_DATA_SYSTEM);
		}

		// A null JSON leaves m_state unchanged, so no save is queued.
		if (EXEC_SAVE_JSON == null)
		{
			return;
		}
		
		m_state = STATE.SAVING_WAIT;
	}

	public static void saveSystemData()
	{
		saveData(-1, true);
	}

	public static void saveActiveData()
	{
		saveData(LocalSaveManager.SAVE_FILE_ACTIVE_NUM, true);
	}

	/// <summary>
	/// Ends in SAVING_WAIT on both paths, so phase 11 can proceed; m_error tells that phase whether
	/// to publish a failure.
	/// </summary>
	public void threadSave()
	{
		if (saveFileStreamJsonStr(EXEC_SAVE_FILE_PATH, EXEC_SAVE_JSON) == false)
		{
			LocalSaveManager.m_error = 2;

			m_state = STATE.SAVING_WAIT;

			return;
		}

		LocalSaveManager.m_error = 0;

		m_state = STATE.SAVING_WAIT;

		return;
	}
	
	/// <summary>
	/// アプリケーションに保存されたデータをカレントへ
	/// </summary>
	public static void loadData(int num = -1)
	{
		// Uses the same path rules as saveData. The file is read later in threadLoad, which
		// replaces SAVE_DATA or SAVE_DATA_SYSTEM as a whole.
		LocalSaveManager.m_errorRtn = 0;

		if (num >= 0)
		{
			LocalSaveManager.SAVE_FILE_NUM = num;
			LocalSaveManager.SAVE_FILE_ACTIVE_NUM = num;
			
			m_sb.Length = 0;
			EXEC_SAVE_FILE_PATH = m_sb.Append(LocalSaveManager.PATH_SAVE_FILE_NAME).Append(LocalSaveManager.SAVE_FILE_NUM.ToString("00")).ToString();
		}
		else
		{
			LocalSaveManager.SAVE_FILE_NUM = -1;

			EXEC_SAVE_FILE_PATH = LocalSaveManager.PATH_SAVE_SYSTEM_FILE_NAME;
		}
		
		m_state = STATE.LOADING_WAIT;
	}

	public void threadLoad()
	{
		string path = EXEC_SAVE_FILE_PATH;

		// Code 1 lets callers tell a missing file apart from a damaged one, which gives 2.
		if (LocalSaveManager.checkFileExists(path) == false)
		{
			m_error = ERROR_NOT_EXIST;

			m_state = STATE.LOADING_WAIT;

			return;
		}
		
		string loadJsonStr = LocalSaveManager.loadFileStreamJsonStr(path);
		
		if (loadJsonStr == null)
		{
			m_error = 2;

			m_state = STATE.LOADING_WAIT;

			return;
		}

		if (LocalSaveManager.SAVE_FILE_NUM >= 0)
		{
			LocalSaveManager.SAVE_DATA = JsonUtility.FromJson<SaveData>(loadJsonStr);
		}
		else
		{
			LocalSaveManager.SAVE_DATA_SYSTEM = JsonUtility.FromJson<SaveDataSystem>(loadJsonStr);
		}

		m_error = 0;

		m_state = STATE.LOADING_WAIT;
	}

	/// <summary>
	/// Example: 100 bytes of UTF-8 JSON gain a 1-byte length prefix (101 bytes), zero padding up to
	/// 128, and PKCS7 adds a full 32-byte block, so the file is 4 + 160 = 164 bytes. Any exception
	/// is swallowed and reported as false.
	/// </summary>
	private static bool saveFileStreamJsonStr(string path, string json)
	{
		int secretLen = 0;
		FileStream stream = null;
		
		try
		{
			// Unicode用にバイトデータを作成
			MemoryStream m = new MemoryStream();
			// Write(string) stores a 7-bit-encoded length before the UTF-8 bytes; the loader
			// relies on it to find the end of the text and skip the padding.
			BinaryWriter w = new BinaryWriter(m);
			w.Write(json);

			// パディング
			while (m.Length % 32 != 0)
			{
				w.Write((byte) 0);
			}

			// Closing flushes the writer; ToArray still works on the closed MemoryStream.
			w.Close();
			
			byte[] bs = m.ToArray();

			// 暗号化
			byte[] bytesSecret = LocalSaveEncrypt.encryptRJ256(bs);

			secretLen = bytesSecret.Length;

			//既にディレクトリが存在しない場合、ディレクトリを新規作成
			if (System.IO.Directory.Exists(string.Format("{0}/{1}", PATH_SAVE_FOLDER, PATH_SAVE_MOUNT)) == false)
			{
				//ディレクトリを新規作成
				System.IO.Directory.CreateDirectory(string.Format("{0}/{1}", PATH_SAVE_FOLDER, PATH_SAVE_MOUNT));
			}

			string sPath = string.Format("{0}/{1}/{2}", PATH_SAVE_FOLDER, PATH_SAVE_MOUNT, path);

			// FileMode.Create replaces any existing file with this name.
			stream = new FileStream(sPath, FileMode.Create, FileAccess.Write);

			w =new BinaryWriter(stream);
			w.Write(secretLen);
			w.Write(bytesSecret);

			w.Close();
			stream.Close();
		}
		catch (Exception)
		{
			if (stream != null)
			{
				stream.Close();
			}
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns null for a missing file, a length mismatch, or any exception while reading,
	/// decrypting or decoding.
	/// </summary>
	private static string loadFileStreamJsonStr(string path)
	{
		byte[] bytesSecret = null;
		byte[] bytesDecrypted = null;
		string ret = null;
		FileStream stream = null;

		try
		{
			int readLen = 0;
			int compLen = 0;

			string sPath = string.Format("{0}/{1}/{2}", PATH_SAVE_FOLDER, PATH_SAVE_MOUNT, path);
			
			//既にファイルが存在しない場合、処理終了
			if (System.IO.File.Exists(sPath) == false)
			{
				return null;
			}

			stream = new FileStream(sPath, FileMode.Open, FileAccess.Read);

			// Unicode用にバイトデータを作成
			BinaryReader reader = new BinaryReader(stream);

			// The stored int must equal the file size minus its own 4 bytes; a 164-byte file must
			// record 160.
			compLen = (int)stream.Length - 4;
			readLen = reader.ReadInt32();

			if (readLen != compLen)
			{
				reader.Close();
				stream.Close();
				return null;
			}

			bytesSecret= reader.ReadBytes(compLen);

			// 復号化
			bytesDecrypted = LocalSaveEncrypt.decryptRJ256(bytesSecret);

			reader.Close();
			stream.Close();

			// ReadString reads only as many bytes as its length prefix gives, so the zero padding
			// after the JSON is discarded.
			MemoryStream m = new MemoryStream(bytesDecrypted);
			BinaryReader r = new BinaryReader(m);
			
			// パディングを捨てる
			ret = r.ReadString();
			
			r.Close();
		}
		catch (Exception)
		{
			if (stream != null)
			{
				stream.Close();
			}
			return null;
		}

		return ret;
	}

	
	/// <summary>
	/// ファイルの存在確認
	/// </summary>
	/// <param name="fname">ファイル名</param>
	public static bool checkFileExists(string fname)
	{
		string sPath = string.Format("{0}/{1}/{2}", PATH_SAVE_FOLDER, PATH_SAVE_MOUNT, fname);

		if (File.Exists(sPath) == false)
		{
			return false;
		}

		return true;
	}

	public static int checkError()
	{
		return m_errorRtn;
	}

	/// <summary>
	/// 日付結果戻り値取得
	/// </summary>
	public static long getDateLong()
	{
		// Packs local time as decimal digits: year, then month, day, hour, minute and second at
		// two digits each. Every term after the first is computed in int, which fits because the
		// largest, 12 × 100000000, is 1,200,000,000.
		int yyyy = DateTime.Now.Year;
		int mm = DateTime.Now.Month;
		int dd = DateTime.Now.Day;
		int hh = DateTime.Now.Hour;
		int ii = DateTime.Now.Minute;
		int ss = DateTime.Now.Second;

		long ret = yyyy * (long)10000000000;
		ret += mm * 100000000;
		ret += dd * 1000000;
		ret += hh * 10000;
		ret += ii * 100;
		ret += ss;

		return ret;
	}

	//===============================================

	public static void initParamSystem()//初期化
	{
		SAVE_DATA_SYSTEM.m_volumeBgm = 5;
		SAVE_DATA_SYSTEM.m_volumeSe = 5;
		SAVE_DATA_SYSTEM.m_volumeVoice = 5;
		SAVE_DATA_SYSTEM.m_vibration = 1;
	}
	
	public static void startParamSystem()//データ反映
	{
		StSoundManager.setVolumeIntBgm(SAVE_DATA_SYSTEM.m_volumeBgm);
		StSoundManager.setVolumeIntSe(SAVE_DATA_SYSTEM.m_volumeSe);
		StSoundManager.setVolumeIntVoice(SAVE_DATA_SYSTEM.m_volumeVoice);
		
		Talvenor.StPadController.setVibrationEnable(SAVE_DATA_SYSTEM.m_vibration);
	}

	/// <summary>
	/// Returns without changing SAVE_DATA when the skill table is unavailable. Otherwise it starts
	/// from a fresh SaveData and seeds the flag for table index i at 300 + i: 10 (locked) when the
	/// first lock entry is nonzero, or 1 when the first level costs no spirit.
	/// </summary>
	public static void initParam()//初期化
	{
		DB_Skill skillParam = DatabaseManager.getSkillParam();
		if (skillParam == null)
		{
			return;
		}

		SAVE_DATA = new SaveData();

		int num = skillParam.getDataCount();
		DB_SkillInfo skillInfo;
		for (int i = 0; i < num; i++)
		{
			skillInfo = skillParam.getData(i);

			if (skillInfo.m_lockFlagList[0] != 0)
			{
				setFlag(301 + i - 1, 10);//キーが開いてない
			}
			else if (skillInfo.m_needSpiritList[0] == 0)
			{
				setFlag(301 + i - 1, 1);
			}

		}

		setSelectStageId(1, 1, 0);

		// Flag 501 is character 1's unlock flag, as laid out in setFlagCharacter.
		setFlag(501, 1);

	}
	
	public static void startParam()//データ反映
	{//これnewGameの開始場所に持ってくるやつ

		GameSceneManager.AREA_ID = SAVE_DATA.m_selectAreaID;
		GameSceneManager.STAGE_ID = SAVE_DATA.m_selectStageID;
		GameSceneManager.DIFFICULT = SAVE_DATA.m_selectDiffcultID;
		
	}
	
	//===============================================

	public static void setSoundVolume(int bgm, int se, int voice)
	{
		SAVE_DATA_SYSTEM.m_volumeBgm = bgm;
		SAVE_DATA_SYSTEM.m_volumeSe = se;
		SAVE_DATA_SYSTEM.m_volumeVoice = voice;
	}
	
	public static void setVibration(int vibration)
	{
		SAVE_DATA_SYSTEM.m_vibration = vibration;
	}
	
	public static void setScreen(int screenResolution, int fullScreen)
	{
		SAVE_DATA_SYSTEM.m_screenResolution = screenResolution;
		SAVE_DATA_SYSTEM.m_fullscreen = fullScreen;
	}
	
	public static void setSelectStageId(int area, int stage, int dif)
	{
		SAVE_DATA.m_selectAreaID = area;
		SAVE_DATA.m_selectStageID = stage;
		SAVE_DATA.m_selectDiffcultID = dif;

	}

	public static void setRacordTime(int area, int stage, int dif, int time)
	{
		// Record index is (area-1)*4 + (stage-1) + dif*30; area 2, stage 3, difficulty 1 gives 4 +
		// 2 + 30 = 36. All eight record accessors use this formula.
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		SAVE_DATA.m_stageRecordTime[num] = time;
	}

	public static int getRacordTime(int area, int stage, int dif)
	{
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		return SAVE_DATA.m_stageRecordTime[num];
	}

	public static void setRacordCombo(int area, int stage, int dif, int c)
	{
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		SAVE_DATA.m_stageRecordCombo[num] = c;
	}

	public static int getRacordCombo(int area, int stage, int dif)
	{
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		return SAVE_DATA.m_stageRecordCombo[num];
	}

	public static void setRacordKill(int area, int stage, int dif, int c)
	{
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		SAVE_DATA.m_stageRecordKill[num] = c;
	}

	public static int getRacordKill(int area, int stage, int dif)
	{
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		return SAVE_DATA.m_stageRecordKill[num];
	}

	public static void setRacordSpirit(int area, int stage, int dif, int c)
	{
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		SAVE_DATA.m_stageRecordSprit[num] = c;
	}

	public static int getRacordSpirit(int area, int stage, int dif)
	{
		int num = ((area-1) * 4 + (stage-1)) + dif * 30;
		return SAVE_DATA.m_stageRecordSprit[num];
	}

	//-------

	public static void setSpirit(int spirit)
	{
		// The value is clamped to 0..9999999 after it is assigned; addSpirit uses the same bounds.
		SAVE_DATA.m_spirit = spirit;
		
		if (SAVE_DATA.m_spirit < 0)
			SAVE_DATA.m_spirit = 0;
		else if(SAVE_DATA.m_spirit > 9999999)
			SAVE_DATA.m_spirit = 9999999;
	}

	public static int getSpirit()
	{
		return SAVE_DATA.m_spirit;
	}

		public static void addSpirit(int c)
	{
		SAVE_DATA.m_spirit += c;
		
		if (SAVE_DATA.m_spirit < 0)
			SAVE_DATA.m_spirit = 0;
		else if(SAVE_DATA.m_spirit > 9999999)
			SAVE_DATA.m_spirit = 9999999;
	}

	public static void setSkillLv(int id, int lv)
	{
		// Levels share the flag array at 300 + id and are truncated to a byte.
		setFlag(300 + id, (byte)lv);
	}
	public static int getSkillLv(int id)
	{
		byte ret = getFlag(300 + id);
		// Values of 10 and above are lock states (10 from initParam, 11 from processSkillKeyCheck)
		// and read as level 0.
		if (ret >= 10)
			ret = 0;//ロックしてるフラグ

		return ret;
	}
	//-------
	
	public static void setFlag(int id, byte flag)
	{
		// Each typed accessor below is an offset into this array: stage clears from 21, missions
		// from 101, skills from 301, characters from 501, letters from 601, new-skill marks from
		// 701. An index outside the array throws.
		SAVE_DATA.m_flag[id] = flag;
	}
	
	public static byte getFlag(int id)
	{
		return SAVE_DATA.m_flag[id];
	}

	//ここで、ステージの進捗をクリアしたかもろもろ図る
	public static void setFlagStageClear(int area, int stage, int dif, byte flag)
	{
		int areaId = area-1;
		int stageId = stage-1;

		// Index is 21 + dif*20 + (area-1)*4 + (stage-1); area 2, stage 3, difficulty 1 gives 21 +
		// 20 + 4 + 2 = 47.
		SAVE_DATA.m_flag[21 + dif * 20 + areaId * 4 + stageId] = flag;
	}
	
	/// <summary>
	/// ステージクリア状態を見る
	/// </summary>
	public static int getFlagStageClear(int area, int stage, int dif)
	{
		int areaId = area-1;
		int stageId = stage-1;
		
		// A negative difficulty asks whether the stage is cleared at difficulty 0, 1 or 2, and
		// returns 1 or 0.
		if(dif < 0)
		{

			if (SAVE_DATA.m_flag[21 + areaId * 4 + stageId] > 0
				|| SAVE_DATA.m_flag[41 + areaId * 4 + stageId] > 0
				|| SAVE_DATA.m_flag[61 + areaId * 4 + stageId] > 0
				)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
		return SAVE_DATA.m_flag[21 + dif * 20 + areaId * 4 + stageId];
	}

	public static void setFlagMission(int area, int stage, int dif, int index, byte flag)
	{
		int areaId = area-1;
		int stageId = stage-1;

		// Index is 101 + dif*60 + (area-1)*12 + (stage-1)*3 + index; area 2, stage 3, difficulty
		// 1, index 2 gives 101 + 60 + 12 + 6 + 2 = 181.
		SAVE_DATA.m_flag[101 + dif * 60 + areaId * 12 + stageId * 3 + index] = flag;
	}
	
	/// <summary>
	/// ミッション達成状態を見る
	/// </summary>
	public static int getFlagMission(int area, int stage, int dif, int index)
	{
		int areaId = area-1;
		int stageId = stage-1;

		return SAVE_DATA.m_flag[101 + dif * 60 + areaId * 12 + stageId * 3 + index];
	}
	

	
	//スキル解放状態の変更
	public static void setFlagSkill(int id, byte flag)
	{
		int num = id-1;

		// Skill id n uses flag 300 + n, the same slot that setSkillLv and getSkillLv use.
		SAVE_DATA.m_flag[301 + num] = flag;
	}
	
	public static byte getFlagSkill(int id)
	{
		int num = id-1;

		return SAVE_DATA.m_flag[301 + num];
	}
	
	//スキル解放状態の変更
	public static void setFlagSkillNew(int id, byte flag)
	{
		int num = id-1;
		
		// New-skill marks sit 400 above the skill flag, the offset that processSkillKeyCheck
		// writes.
		SAVE_DATA.m_flag[701 + num] = flag;
	}
	
	public static byte getFlagSkillNew(int id)
	{
		int num = id-1;
		
		return SAVE_DATA.m_flag[701 + num];
	}
	
	//キャラクター解放状態の変更
	public static void setFlagCharacter(int id, int flag)
	{
		int num = id-1;

		SAVE_DATA.m_flag[501 + num] = (byte)flag;//char値で管理しているので注意
	}
	//解放状態を確認
	public static byte getFlagCharacter(int id)
	{
		int num = id-1;

		return SAVE_DATA.m_flag[501 + num];
	}
	
	public static byte getFlagLetter(int id)
	{
		int num = id-1;
		
		return SAVE_DATA.m_flag[601 + num];
	}
	
	/// <summary>
	/// Returns if the TOMONARI character flag is already set. Otherwise it sets that flag only when
	/// letter flags 1 through MAX are all nonzero.
	/// </summary>
	public static void completeLetterOpenMasayuki()
	{
		//マサユキの解放判定
		if(LocalSaveManager.getFlagCharacter((int)DB_KyoukanInfoType.ID.TOMONARI) != 0)
		{
			return;
		}
		
		for(int i = 0;i < (int)DB_KyoukanInfoType.ID.MAX; i++ )
		{
			if(LocalSaveManager.getFlagLetter(i+1) == 0)
			{
				return;//クリアしていない
			}
		}
		//マサユキGET
		setFlagCharacter((int)DB_KyoukanInfoType.ID.TOMONARI, 1);
		
	}
	
	//新作スキルをゲットしている
	public static bool checkNewSKill()
	{
		// True if the new-skill mark for any id from 1 to MAX_ID-1 is exactly 1.
		for(int i = 1; i < (int)DB_SkillType.ID.MAX_ID; i++)
		{
			if(LocalSaveManager.getFlag(i+700) == 1)
			{
				return true;
			}
		}
		return false;
	}
	
	public static List<int> processSkillKeyCheck()
	{
		// Unlocks each skill still at lock value 10 whose lock flags are all set, and returns
		// their ids. Returns null when the skill table is unavailable and an empty list when
		// nothing changes.
		DB_Skill skillParam = DatabaseManager.getSkillParam();
		if (skillParam == null)
			return null;
		//新規で解放したスキル
		List<int> ret = new List<int>();
		
		int num = skillParam.getDataCount();
		DB_SkillInfo skillInfo;
		int flagID = 0;
		
		for(int i = 0; i < num; i++)
		{
			skillInfo = skillParam.getData(i);
			// Table index i is taken as skill id i, so the table order must match the ids.
			flagID = 301 + i-1;//厳密にFlagIDと等しい
			if(getFlag(flagID) == 10 &&//未解放で
			   checkSkillKeyOpen(skillInfo))//全てのキーを開放している
			{
				//解放
				//ただの習得クエストキーなら開放状態
				if(skillInfo.m_needSpiritList[0] == 0)
				{
					// A skill with a free first level becomes level 1 at once; otherwise it gets
					// 11, which means unlocked but still read as level 0.
					setFlag(flagID, 1);
				}
				else
				{
					setFlag(flagID, 11);
				}
				setFlag(flagID+400, 1);//new フラグを建てる
				
				ret.Add(skillInfo.m_id);
			}
		}
		return ret;
	}
	
	//キーが開いているのか確認
	public static bool checkSkillKeyOpen(DB_SkillInfo info)
	{
		// A skill with an empty lock list counts as open.
		List<int> keys = info.m_lockFlagList;
		for(int i = 0; i < keys.Count; i++)
		{
			if(getFlag(keys[i]) == 0)
			{
				return false;
			}
		}
		return true;
		
	}
	
	public static void resetSkillNewFlag()
	{
		
		for(int i = 1; i < (int)DB_SkillType.ID.MAX_ID; i++)
		{
			LocalSaveManager.setFlagSkillNew(i, 0);//解放スキルオールクリア
			
		}
	}
	//スキルリセット
	public static void resetSkill(bool backSoulFlag = false)
	{
		// Skills at levels 1 to 3 drop to 1 if their first level is free, or to 0 otherwise;
		// levels 0, 10 and 11 are untouched. With costs 20, 50 and 100, a skill at level 2 adds 70
		// to the refund and its flag becomes 0.
		DB_Skill skillParam = DatabaseManager.getSkillParam();
		if (skillParam == null)
			return;
		
		List<int> ret = new List<int>();
		
		int num = skillParam.getDataCount();
		DB_SkillInfo skillInfo;
		int lv = 0;

		int soulTotal = 0;
		// The loop starts at 1, so table index 0 is never reset; index i maps to flag 300 + i.
		for(int i = 1; i < num; i++)
		{
			skillInfo = skillParam.getData(i);
			lv = SAVE_DATA.m_flag[300 + i];//enumと要素数を一致させている
			if(0 < lv && lv <= 3)//解放している && マックスをクリアしていない(マックスをクリアした後にリセットさせたくない)
			{
				if(lv == 3)
				{
					soulTotal += skillInfo.m_needSpiritList[2];
					soulTotal += skillInfo.m_needSpiritList[1];
					soulTotal += skillInfo.m_needSpiritList[0];
				}
				else if(lv == 2)
				{
					soulTotal += skillInfo.m_needSpiritList[1];
					soulTotal += skillInfo.m_needSpiritList[0];
				}
				else if(lv == 1)
				{
					soulTotal += skillInfo.m_needSpiritList[0];
				}
				
				//アクルクエストの場合1 で その他
				if(skillInfo.m_needSpiritList[0] == 0)
				{
					SAVE_DATA.m_flag[300 + i] = 1;
				}
				else
				{
					SAVE_DATA.m_flag[300 + i] = 0;
				}
			}
		}
		// The refund goes through addSpirit, so it is capped at 9999999.
		if(backSoulFlag == true)
			addSpirit(soulTotal);
	}

	public static void debugAllStage()
	{
		// Marks all 5 areas × 4 stages as cleared at difficulty 0, which is flags 21 through 40.
		for (int area = 0; area < 5; area++)
		{
			for (int stage = 0; stage < 4; stage++)
			{
				setFlagStageClear(area + 1, stage + 1, 0, 1);
			}
		}

	}

	/// <summary>
	/// Raises each skill to its table maximum and sets every positive lock flag and its max-level
	/// flag to 1.
	/// </summary>
	public static void debugSkillMax()
	{
		DB_SkillInfo skillInfo = null;

		for(int i = 1; i < (int)DB_SkillType.ID.MAX_ID; i++)
		{
			LocalSaveManager.setSkillLv(i, DatabaseManager.getSkillParam(i).m_maxLv);

			skillInfo = DatabaseManager.getSkillParam(i);
			for(int k=0; k<skillInfo.m_lockFlagList.Count; k++)
			{
				if(skillInfo.m_lockFlagList[k] <= 0) continue;
				LocalSaveManager.setFlag(skillInfo.m_lockFlagList[k], 1);
			}
			if(skillInfo.m_maxLvFlag > 0)
			{
				LocalSaveManager.setFlag(skillInfo.m_maxLvFlag, 1);
			}
		}
	}

	//どのデータからロードしても恒久データ以外はセーブサンクが取れているかチェック
	public static void debugSkillLvMaxChecker()
	{
		// Lowers any skill above its table maximum; locked skills read as 0 and so are left alone.
		DB_SkillInfo skillInfo = null;
		
		for(int i = 1; i < (int)DB_SkillType.ID.MAX_ID; i++)
		{
			skillInfo = DatabaseManager.getSkillParam(i);
			if(LocalSaveManager.getSkillLv(i) > skillInfo.m_maxLv)
			{
				LocalSaveManager.setSkillLv(i, skillInfo.m_maxLv);
			}
		}
	}

	/// <summary>
	/// Loads the system file synchronously, outside the Update state machine, without touching
	/// m_state or m_error. It sets the same path root as Start, so it can run before Start. A
	/// missing or unreadable file leaves SAVE_DATA_SYSTEM as it was.
	/// </summary>
	public static void wakeupPCLoadSystemData()
	{
		LocalSaveManager.PATH_SAVE_FOLDER = "SaveData";
		LocalSaveManager.PATH_SAVE_MOUNT = string.Empty;
		
		LocalSaveManager.SAVE_FILE_NUM = -1;
		
		EXEC_SAVE_FILE_PATH = LocalSaveManager.PATH_SAVE_SYSTEM_FILE_NAME;

		string path = EXEC_SAVE_FILE_PATH;
		
		if (LocalSaveManager.checkFileExists(path) == false)
		{
			return;
		}
		
		string loadJsonStr = LocalSaveManager.loadFileStreamJsonStr(path);
		
		if (loadJsonStr == null)
		{
			return;
		}
		
		LocalSaveManager.SAVE_DATA_SYSTEM = JsonUtility.FromJson<SaveDataSystem>(loadJsonStr);
	}
}
