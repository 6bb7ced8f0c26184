//=================================================================
//                             include
//=================================================================
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

//=================================================================
//                             class
//=================================================================
namespace Talvenor
{
	/// <summary>
	/// Keeps all cache state in static fields, so every instance and every static caller share one
	/// bundle cache, load queue and error list. Loaded bundles live in named groups, and lookups
	/// search those groups by path. Update drives loadPC one step per frame until the queue is
	/// empty.
	/// </summary>
	public class StAssetBundleManager : MonoBehaviour
	{
		//=================================================================
		//---static private
		static StAssetBundleManager	m_instance		= null;
		/// <summary>
		/// Caps how many queued entries load() moves into the busy list for parallel WWW downloads;
		/// loadPC ignores it and handles one entry at a time.
		/// </summary>
		static int					m_simultaneousMax	= 3;//C#にdefineがない、、

		/// <summary>
		/// Copied onto each entry queued by addLoadList; entries queued before any setCurrentGroup
		/// call go into a group created under this initial name.
		/// </summary>
		static string m_currentGroupName = string.Empty;
		/// <summary>
		/// Searched first by getAsset, getGameObject, loadScene and loadSceneAsync. Set to null by
		/// deleteGroupAll, and by deleteGroup when it removes this group.
		/// </summary>
		static StAssetBundleCacheGroup	m_currentAssetBundleCacheGroup = null;
		/// <summary>
		/// createNewGroup reuses a group by name instead of adding another, so group names stay
		/// unique in this list.
		/// </summary>
		static List<StAssetBundleCacheGroup>	m_assetBundleCacheGroupList			= new List<StAssetBundleCacheGroup>();
		/// <summary>
		/// While this list is non-empty, load and loadPC both return at once, so the whole queue
		/// halts until resetError clears it.
		/// </summary>
		static List<StAssetBundleCache>			m_assetBundleCacheErrorList			= new List<StAssetBundleCache>();
		/// <summary>
		/// Queue in request order; only element 0 is turned into an AssetBundle. Entries leave it
		/// on success or failure, and checkFinishLoad reports done when it is empty.
		/// </summary>
		static List<StAssetBundleLoadWorks>		m_assetBundleCacheLoadWorksList		= new List<StAssetBundleLoadWorks>();
		/// <summary>
		/// Entries being downloaded by WWW in load(); each stays in both lists until it is removed
		/// from both together.
		/// </summary>
		static List<StAssetBundleLoadWorks>		m_assetBundleCacheLoadWorksBusyList	= new List<StAssetBundleLoadWorks>();
		static string m_streamingAssetsPath		= null;
		static string m_assetsBundlePath		= null;

//=================================================================
//	private variable
//=================================================================
		[SerializeField] private bool	DONT_DESTROY_FLAG;

		/// <summary>
		/// Step of the head entry: 0 starts a request, 1 waits for it, 2 removes the finished
		/// entry, 10 records a failed one.
		/// </summary>
		int								m_phaseLoad = 0;
		/// <summary>
		/// The single in-flight bundle creation request, so only one bundle is created at a time.
		/// </summary>
		AssetBundleCreateRequest		m_abcRequest;

//=================================================================
//	easy accsess function
//=================================================================
		//--------------------------------
		// StreamingAssetsを返す
		//--------------------------------
		public static string StreamingAssetsPath
		{
			get
			{
				if( m_streamingAssetsPath == null ){
					// The trailing slash lets callers append a relative path directly.
					m_streamingAssetsPath = Application.streamingAssetsPath + "/";
				}
				return m_streamingAssetsPath;
			}
		}
		
		//--------------------------------
		// AssetsBundlePath（テスト環境で使うような形にしておきます。）
		//--------------------------------
		public static string AssetsBundlePath
		{
			get
			{
				if( m_assetsBundlePath == null ){
	                // Built from StreamingAssetsPath, which fills that cache too if it is still
	                // empty.
	                m_assetsBundlePath		= StreamingAssetsPath + "AssetBundles/StandaloneWindows64/";
				}
				return m_assetsBundlePath;
			}
		}
		
		
		//--------------------------------
		// request進行度を返します
		//--------------------------------
		public float getRequestProgress()
		{
			// Valid only after load or loadPC has started a request; before that m_abcRequest is
			// null.
			return m_abcRequest.progress;
		}

	//=================================================================
		//--------------------------------
		// Awake()
		//--------------------------------
		private void Awake()
		{
			// With the flag set, the first instance survives scene loads and later ones destroy
			// themselves. Without it, the object destroys itself if a flagged instance already
			// exists, and it never registers itself.
			if (DONT_DESTROY_FLAG)
			{
				if (m_instance == null)
				{
					m_instance = this;
					DontDestroyOnLoad(gameObject);
				}
				else
				{
					Destroy(gameObject);
				}
			}
			else
			{
				if (m_instance != null)
				{
					Destroy(gameObject);
				}
			}
			return;
		}

		//--------------------------------
		// Update()
		//--------------------------------
		private void Update()
		{
			// Once the queue is empty there is nothing to do. Otherwise loadPC advances one step
			// per frame, so each bundle takes at least three frames: start, completion check and
			// removal.
			if( checkFinishLoad() ){
				return;
			}
			loadPC();
		}

		//--------------------------------
		// 使用済みキャッシュデータを作る
		// 使っていないキャッシュから順に削除して容量を減らす。
		//--------------------------------
		static public StAssetBundleCacheGroup createNewGroup( string name, bool lockFlag=false )
		{
			//使用済みキャッシュにいる場合は、そっち
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				// An existing group is returned as it is, so lockFlag only applies when the group
				// is first created: calling ("a", true) after ("a", false) still gives an unlocked
				// group.
				if( m_assetBundleCacheGroupList[i].m_name == name ){
					return m_assetBundleCacheGroupList[i];
				}
			}
			//使用済みキャッシュを作る
			StAssetBundleCacheGroup asbCacheG = new StAssetBundleCacheGroup();
			asbCacheG.m_name				= name;
			asbCacheG.m_assetBundleCacheList	= new List<StAssetBundleCache>();
			asbCacheG.m_lock				= lockFlag;
			m_assetBundleCacheGroupList.Add( asbCacheG );
			return asbCacheG;
		}
		
		//--------------------------------
		// 新しく使用中グループを作り、そのグループをアクセスグループにします。
		//--------------------------------
		static public void setCurrentGroup( string name, bool lockFlag=false )
		{
			// The name is stamped on entries queued later by addLoadList.
			m_currentAssetBundleCacheGroup	= createNewGroup( name, lockFlag );
			m_currentGroupName				= m_currentAssetBundleCacheGroup.m_name;
		}

		//--------------------------------
		// 入力されたアセットバンドルがキャッシュ済みか確認
		// キャッシュ済みならtrue
		//--------------------------------
		static public bool checkAssetBundle( string name )
		{
			List<StAssetBundleCache>	asbCachePool;
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					// Compares with m_name, the full path string passed to addLoadList, not with
					// the bundle's own name.
					if( asbCachePool[j].m_name == name ){
						return true;
					}
				}
			}
			return false;
		}
		
		// ロード待ちか
		static public bool checkAssetBundleWork( string name )
		{
			for( int i=0; i<m_assetBundleCacheLoadWorksList.Count; i++ ){
				if( m_assetBundleCacheLoadWorksList[i].m_abChache.m_name == name ){
					return true;
				}
			}
			return false;
		}

		//--------------------------------
		// ロード予約リストに入れる
		//--------------------------------
		static public void addLoadList( string path )
		{
			// A path that is already cached or already queued is ignored, so duplicate requests
			// collapse into one load.
			if( checkAssetBundle( path ) == true ){
				return;
			}
			if( checkAssetBundleWork( path ) == true ){
				return;
			}

			StAssetBundleCache abc		= new StAssetBundleCache();
			abc.m_name					= path;
			abc.m_nameGroup				= m_currentGroupName;
			// Recreates the group if it was deleted after setCurrentGroup. The entry joins the
			// group's list only when its bundle finishes loading.
			abc.m_group					= createNewGroup( m_currentGroupName );// 削除済みなら作り直す
			StAssetBundleLoadWorks	abw	= new StAssetBundleLoadWorks();
			abw.m_abChache				= abc;
			m_assetBundleCacheLoadWorksList.Add( abw );
		}

		//--------------------------------
		// ロード予約リストに入れる（StreamingAssetsに入っているアセットバンドル用）
		//--------------------------------
		static public void addLoadListStreamingAssets( string path )
		{
			// The stored key is the full path; loadScene rebuilds this same key from the relative
			// path.
			string asbPath				= StAssetBundleManager.StreamingAssetsPath + path;
			addLoadList( asbPath );
		}

		//--------------------------------
		// ロード処理
		//--------------------------------
		public void load()
		{
	        // WWW-based variant: it fills the busy list, advances every busy download, then turns
	        // the head of the queue into a bundle.
	        int workCount   = m_assetBundleCacheLoadWorksList.Count;
	        int errorCount  = m_assetBundleCacheErrorList.Count;

			//　必要な情報がない
			if( workCount <= 0 ){
				return;
			}
			//　エラーがある
			if( errorCount > 0 ){
				return;
			}
			//　現在ロード中のリストに項目を追加
			if( m_assetBundleCacheLoadWorksBusyList.Count < m_simultaneousMax ){
				// Only WAIT entries are taken. The loop below moves new busy entries out of WAIT
				// in this same call, so they are not added again next time.
				for( int i=0; i<workCount && m_assetBundleCacheLoadWorksBusyList.Count < m_simultaneousMax; i++ ){
					if( m_assetBundleCacheLoadWorksList[i].m_state == StAssetBundleLoadWorks.STATE.WAIT ){
						m_assetBundleCacheLoadWorksBusyList.Add( m_assetBundleCacheLoadWorksList[i] );
					}
				}
			}
			
			//　同時進行でダウンロードしてるところ。
			StAssetBundleLoadWorks abw	= null;
			for( int i=0; i<m_assetBundleCacheLoadWorksBusyList.Count; i++ ){
				abw	= m_assetBundleCacheLoadWorksBusyList[i];
				//　ダウンロード開始
				switch( abw.m_phase ){
					case 0:
						abw.m_www	= new WWW( abw.m_abChache.m_name );
						abw.m_state	= StAssetBundleLoadWorks.STATE.LOAD_FILE;
						abw.m_phase++;
						break;
					case 1:
						if( abw.m_www.isDone == true ){
							if( string.IsNullOrEmpty( abw.m_www.error ) == false ){
								abw.m_state		= StAssetBundleLoadWorks.STATE.ERROR;
								m_assetBundleCacheErrorList.Add( abw.m_abChache );
							}else{
								abw.m_state		= StAssetBundleLoadWorks.STATE.LOAD_FILE_END;
							}
							abw.m_phase++;
						}
						break;
					default:
						break;
				}
			}

			//　最初に入ったリクエストを処理してく。
			abw	= m_assetBundleCacheLoadWorksList[0];
			switch( m_phaseLoad ){
				case 0:
					if( abw.m_state == StAssetBundleLoadWorks.STATE.LOAD_FILE_END ){
						// The bundle is built from the downloaded bytes, so the WWW must stay
						// alive until case 2 or case 10 disposes it.
						m_abcRequest		= AssetBundle.LoadFromMemoryAsync(abw.m_www.bytes);
						abw.m_state			= StAssetBundleLoadWorks.STATE.EXPANSION_AB;
						m_phaseLoad++;
					}else if( abw.m_state == StAssetBundleLoadWorks.STATE.ERROR ){
						//　ダウンロード失敗（エラーリストには登録済み）
						abw.m_www.Dispose();
						m_assetBundleCacheLoadWorksList.Remove( abw );
						m_assetBundleCacheLoadWorksBusyList.Remove( abw );
					}
					break;
				case 1:
					if( m_abcRequest.isDone == true ){
						if( m_abcRequest.assetBundle != null ){
							//　データを保存してくれる箱
							abw.m_abChache.m_assetBundle		= m_abcRequest.assetBundle;
							// Adding to the group list is what makes checkAssetBundle and the
							// lookups find the bundle.
							abw.m_abChache.m_group.m_assetBundleCacheList.Add( abw.m_abChache );
							m_phaseLoad++;
						}else{
							//　データ異常
							m_phaseLoad	= 10;
						}
					}
					break;
				case 2:
					// Releases the downloaded bytes and advances the queue, so the next entry
					// becomes the head with m_phaseLoad back at 0.
					abw.m_www.Dispose();
					m_assetBundleCacheLoadWorksList.Remove( abw );
					m_assetBundleCacheLoadWorksBusyList.Remove( abw );
					m_phaseLoad	= 0;
					break;
				//　エラーがあるなら、そう教える。
				case 10:
					abw.m_www.Dispose();
					m_assetBundleCacheErrorList.Add( abw.m_abChache );
					m_assetBundleCacheLoadWorksList.Remove( abw ); 
					m_assetBundleCacheLoadWorksBusyList.Remove( abw );
					m_phaseLoad	= 0;
					break;
			}
		}

		/// <summary>
		/// File-based variant: it opens the head entry's path with LoadFromFileAsync, with no WWW,
		/// busy list or parallel downloads.
		/// </summary>
		public void loadPC()
		{
	        int workCount   = m_assetBundleCacheLoadWorksList.Count;
	        int errorCount  = m_assetBundleCacheErrorList.Count;

			//　必要な情報がない
			if( workCount <= 0 ){
				return;
			}
			//　エラーがある
			if( errorCount > 0 ){
				return;
			}

			StAssetBundleLoadWorks abw	= null;
			abw	= m_assetBundleCacheLoadWorksList[0];

			switch( m_phaseLoad ){
				case 0:
					// m_name must be a readable file path, such as the StreamingAssets path built
					// by addLoadListStreamingAssets.
					m_abcRequest		= AssetBundle.LoadFromFileAsync(abw.m_abChache.m_name);
					m_phaseLoad++;
					break;
				case 1:
					if( m_abcRequest.isDone == true ){
						if( m_abcRequest.assetBundle != null ){
							//　データを保存してくれる箱
							abw.m_abChache.m_assetBundle		= m_abcRequest.assetBundle;
							abw.m_abChache.m_group.m_assetBundleCacheList.Add( abw.m_abChache );
							m_phaseLoad++;
						}else{
							//　データ異常
							m_phaseLoad	= 10;
						}
					}
					break;
				case 2:
					// Only the queue is touched because this path never uses the busy list.
					m_assetBundleCacheLoadWorksList.Remove( abw );
					m_phaseLoad	= 0;
					break;
				//　エラーがあるなら、そう教える。
				case 10:
					// The failed entry leaves the queue here, so after resetError loading resumes
					// with the next entry.
					m_assetBundleCacheErrorList.Add( abw.m_abChache );
					m_assetBundleCacheLoadWorksList.Remove( abw ); 
					m_phaseLoad	= 0;
					break;
			}

		}


		//--------------------------------
		// ロード予約リストが完了しているかチェック
		// 終了したらtrue
		//--------------------------------
		static public bool checkFinishLoad()
		{
			// A failed entry is removed from the queue, so this can return true after a failure;
			// check checkErrorLoad as well.
			if( m_assetBundleCacheLoadWorksList.Count <= 0 ){
				return true;
			}
			return false;
		}

		//--------------------------------
		// エラーがあるか
		//--------------------------------
		static public bool checkErrorLoad()
		{
			if( m_assetBundleCacheErrorList.Count > 0 ){
				return true;
			}
			return false;
		}

		//--------------------------------
		// ロード時の、エラーリストをリセット
		//--------------------------------
		static public void resetError()
		{
			// Once cleared, the early return in load and loadPC no longer applies and the queue
			// resumes.
			m_assetBundleCacheErrorList.Clear();
		}

	//=================================================================
		//--------------------------------
		// 現在のキャッシュを全部削除（使用中以外）
		//--------------------------------
		static public void deleteGroupAll()
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				// Locked groups are kept with their bundles loaded.
				if( m_assetBundleCacheGroupList[i].m_lock == true ){
					continue;
				}
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					// Unload(true) also unloads objects already loaded from the bundle.
					asbCachePool[j].m_assetBundle.Unload( true );
				}
				m_assetBundleCacheGroupList.RemoveAt( i );
				// Stepping back after RemoveAt keeps the index on the element that moved into slot
				// i.
				i--;
			}
			// Cleared even when the current group is locked and kept. m_currentGroupName stays
			// set, so addLoadList recreates a group under that name.
			m_currentAssetBundleCacheGroup	= null;
		}
		

		//--------------------------------
		// 指定したキャッシュを全部削除（使用中以外）
		//--------------------------------
		static public void deleteGroup( string name )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				if( m_assetBundleCacheGroupList[i].m_lock == true ){
					continue;
				}
				if( m_assetBundleCacheGroupList[i].m_name != name ){
					continue;
				}
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					asbCachePool[j].m_assetBundle.Unload( true );
				}
				// Prevents the lookups from searching a group that is no longer listed.
				if( m_currentAssetBundleCacheGroup == m_assetBundleCacheGroupList[i] ){
					m_currentAssetBundleCacheGroup	= null;
				}
				// Names are unique, so at most one group is removed per call.
				m_assetBundleCacheGroupList.RemoveAt( i );
				i--;
			}

		}

	//=================================================================
	//アセットバンドル取得＋アセット取得
	//=================================================================
		//--------------------------------
		// ①AssetBundle取得
		//--------------------------------
		//　Assetbundle直接指定（win32_sampledata/others/enermy.assetbundle）
		static public AssetBundle getAssetBundle( string path )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					// Matches AssetBundle.name, the bundle's own name, not the full path key that
					// the other lookups use.
					if( asbCachePool[j].m_assetBundle.name == path ){
						return asbCachePool[j].m_assetBundle;
					}
				}
			}
			return null;
		}
		
		//--------------------------------
		// ②Asset取得
		//--------------------------------
		//　assetファイル名（Assets/Export/win32_sampledata/others/pc/p000/enermy.prefab）
		static public T getAsset<T>( string path )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			object asset = null;
			// Searches the current group first, then every other group. The first bundle whose
			// LoadAsset returns non-null wins.
			if( m_currentAssetBundleCacheGroup != null ){///現在使われてる側のパック優先
				asbCachePool	= m_currentAssetBundleCacheGroup.m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					asset	= asbCachePool[j].m_assetBundle.LoadAsset( path );
					if( asset != null ){
						return (T)asset;
					}
				}
			}
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				if( m_assetBundleCacheGroupList[i] == m_currentAssetBundleCacheGroup ){
					continue;
				}
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					asset	= asbCachePool[j].m_assetBundle.LoadAsset( path );
					if( asset != null ){
						return (T)asset;
					}
				}
			}
			// Nothing was found, so asset is null; for a reference-type T this returns null.
			return (T)asset;
		}
		
		static public GameObject getGameObject( string path )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			GameObject go = null;
			if( m_currentAssetBundleCacheGroup != null ){///現在使われてる側のパック優先
				asbCachePool	= m_currentAssetBundleCacheGroup.m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					// The typed LoadAsset only returns GameObject assets, so a non-GameObject
					// asset at the same path is skipped.
					go	= asbCachePool[j].m_assetBundle.LoadAsset<GameObject>( path );
					if( go != null ){
						return go;
					}
				}
			}
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				if( m_assetBundleCacheGroupList[i] == m_currentAssetBundleCacheGroup ){
					continue;
				}
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					go	= asbCachePool[j].m_assetBundle.LoadAsset<GameObject>( path );
					if( go != null ){
						return go;
					}
				}
			}
			return null;
		}

		//--------------------------------
		// ②Asset非同期取得
		//--------------------------------
		//　assetファイル名（Assets/Export/win32_sampledata/others/pc/p000/enermy.prefab）
		public static AssetBundleRequest getAssetAsync( string assetbundlePath, string assetPath )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					// Matches the full load-path key with no current-group priority; returns null
					// if that bundle is not cached.
					if( asbCachePool[j].m_name == assetbundlePath ){
						return asbCachePool[j].m_assetBundle.LoadAssetAsync( assetPath );
					}
				}
			}
                return null;
        }
		
	//=================================================================
		//--------------------------------
		// シーン読み込み
		//--------------------------------

		static public bool loadScene( string path )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			// Rebuilds the key addLoadListStreamingAssets stored, so path is the same relative
			// path. It reads the field, which that method has filled by then through the property.
			string pathAB		= m_streamingAssetsPath + path;
			string sceneName	= string.Empty;
			if( m_currentAssetBundleCacheGroup != null ){///現在使われてる側のパック優先
				asbCachePool	= m_currentAssetBundleCacheGroup.m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					if( pathAB == asbCachePool[j].m_name ){
						// Uses the first scene in the bundle: "Assets/Scenes/Town.unity" becomes
						// "Town", which is then loaded on top of the open scenes.
						sceneName		= System.IO.Path.GetFileNameWithoutExtension( asbCachePool[j].m_assetBundle.GetAllScenePaths()[0] );
						SceneManager.LoadScene( sceneName, LoadSceneMode.Additive );
						return true;
					}
				}
			}
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				if( m_assetBundleCacheGroupList[i] == m_currentAssetBundleCacheGroup ){
					continue;
				}
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					if( pathAB == asbCachePool[j].m_name ){
						sceneName		= System.IO.Path.GetFileNameWithoutExtension( asbCachePool[j].m_assetBundle.GetAllScenePaths()[0] );
						SceneManager.LoadScene( sceneName, LoadSceneMode.Additive );
						return true;
					}
				}
			}
			return false;
		}

		//--------------------------------
		// シーン読み込み非同期
		//--------------------------------
		static public AsyncOperation loadSceneAsync( string path )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			// Unlike loadScene, this expects the full stored key with no prefix added, and
			// LoadSceneAsync's default mode replaces the open scenes.
			string pathAB		= path;
			string sceneName	= string.Empty;
			if( m_currentAssetBundleCacheGroup != null ){///現在使われてる側のパック優先
				asbCachePool	= m_currentAssetBundleCacheGroup.m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					if( pathAB == asbCachePool[j].m_name ){
						sceneName		= System.IO.Path.GetFileNameWithoutExtension( asbCachePool[j].m_assetBundle.GetAllScenePaths()[0] );
						return SceneManager.LoadSceneAsync( sceneName );
					}
				}
			}
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				if( m_assetBundleCacheGroupList[i] == m_currentAssetBundleCacheGroup ){
					continue;
				}
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					if( pathAB == asbCachePool[j].m_name ){
						sceneName		= System.IO.Path.GetFileNameWithoutExtension( asbCachePool[j].m_assetBundle.GetAllScenePaths()[0] );
						return SceneManager.LoadSceneAsync( sceneName );
					}
				}
			}
			return null;
		}

		static public string[] getAssetbundleAllAssetName( string assetbundlePath )
		{
			List<StAssetBundleCache>	asbCachePool	= null;
			for( int i=0; i<m_assetBundleCacheGroupList.Count; i++ ){
				asbCachePool	= m_assetBundleCacheGroupList[i].m_assetBundleCacheList;
				for( int j=0; j<asbCachePool.Count; j++ ){
					// Matches the full load-path key; returns null if that bundle is not cached.
					if( asbCachePool[j].m_name == assetbundlePath ){
						return asbCachePool[j].m_assetBundle.GetAllAssetNames();
					}
				}
			}
			return null;

		}
	}
}
