/*
 * Drives the letter scene through a frame-by-frame phase machine: phase 0 repeatedly runs
 * phaseStart, which either jumps straight to phase 10 or first queues asset bundles, waits for
 * them and instantiates the scene prefab. Phase 10 fades the scene in, and phase 11 waits for B to
 * return to RoomScene.
 */
using UnityEngine;
using Talvenor;

//レター
public class LetterSceneManager : MonoBehaviour {
	public static LetterSceneManager m_instance = null;
	[SerializeField] private bool LOAD_ASSET_BUNDLE;

	protected int m_phase;
	protected int m_phaseStart;

	void Start () {
		m_instance = this;
		CommonSystem.guidance(120);
	}

	void Update () {
		switch (m_phase) {
		case 0: phaseStart(); break;
		case 10:
			StPadController.setActiveStickSync(true);
			CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);
			CommonSystem.showNowLoading(false);
			m_phase++;
			break;
		case 11:
			if (StPadController.getTrigger(StPadController.KEY.B)) {
				CommonSystem.changeScene("RoomScene", true);
				// Advancing past 11 stops the B check from firing the scene change again on later
				// frames.
				m_phase++;
				StSoundManager.playSe(2);
			}
			break;
		}
	}

	void OnDestroy () {
		m_instance = null;
		// Releases the bundles queued under the LetterScene group in loadAssetBundles.
		StAssetBundleManager.deleteGroup("LetterScene");
	}

	public void phaseStart () {
		if (!LOAD_ASSET_BUNDLE) {
			switch (m_phaseStart) {
			case 0:
				m_phase = 10;
				break;
			}
			return;
		}
		switch (m_phaseStart) {
		case 0:
			loadAssetBundles();
			m_phaseStart++;
			break;
		case 1:
			if (StAssetBundleManager.checkFinishLoad()) {
				m_phaseStart++;
			}
			break;
		case 2:
			createObjects();
			m_phaseStart++;
			break;
		case 3:
			m_phase = 10;
			break;
		}
	}
	
	public void loadAssetBundles () {
		StAssetBundleManager.setCurrentGroup("LetterScene", false);
		string path = StAssetBundleManager.AssetsBundlePath;
		string loadPath = string.Empty;
		//ローカライズ用アセット
		if (StLanguage.getGameLanguage() == StLanguage.LANGUAGE.JAPANESE) {
			loadPath = @"lettersceneresources/letter_localize.jp";
			StAssetBundleManager.addLoadList(path + loadPath);
		} else {
			loadPath = @"lettersceneresources/letter_localize.en";
			StAssetBundleManager.addLoadList(path + loadPath);
		}
		//ui
		loadPath = @"lettersceneresources/letterui";
		StAssetBundleManager.addLoadList(path + loadPath);
		//オブジェクト
		loadPath = @"lettersceneresources/letterobjects";
		StAssetBundleManager.addLoadList(path + loadPath);
	}
	
	public void createObjects () {
		GameObject asset = null;
		GameObject obj = null;
		string loadPath = string.Empty;
		//背景
		loadPath = @"Assets/GameResource/LetterSceneResources/LetterAll.prefab";
		// The prefab is looked up by its project asset path inside the loaded bundles, so
		// createObjects must run only after checkFinishLoad reports true.
		asset = StAssetBundleManager.getAsset<GameObject>(loadPath);
		obj   = Instantiate(asset);
	}
}
