/*
 * Moves the objects that ActionScene built into prefabs registered under bundle paths, and writes
 * an empty file for each bundle those paths name. pack runs after ActionScene has filled
 * m_manager, m_saizo, m_canvas, m_talkWindow, m_placement and m_stageData. It also needs the scene
 * objects it looks up by name. It writes the files through file(), then registers each object
 * through asset(), whose bundle key matches a file written earlier.
 */
using System.IO;
using UnityEngine;
using Talvenor;

// ActionScene on GameSceneManager's asset-bundle route (LOAD_ASSET_BUNDLE): the scene holds only
// GameSceneManager, the task manager, the attack params and StAssetBundleManager; the objects
// ActionScene.build makes come as the prefabs and the StageData that loadAssetBundles and
// createObjects load from the stage's bundle files (empty files; the host registers what each holds).
public static class ActionBundles
{
    public static bool LOAD_ASSET_BUNDLE = false;

    private const string ASSETS = "Assets/GameResource/ActionSceneResources/";

    public static void pack()
    {
        GameSceneManager manager = ActionScene.m_manager;
        Loader.set(manager, "LOAD_ASSET_BUNDLE", true);
        // Clears four manager references by field name.
        foreach (string field in new[] { "CAMERA_SHAKE", "m_setterDev", "m_playerDev", "m_lockOnDev" }) Loader.set(manager, field, null);
        Loader.set(new GameObject("StAssetBundleManager").AddComponent<StAssetBundleManager>(), "DONT_DESTROY_FLAG", true);

        int area = GameSceneManager.AREA_ID, stage = GameSceneManager.STAGE_ID;
        // For area 3, stage 4 and DIFFICULT 1, this gives "stage_model/stage03_04_model" and
        // "stage_placement/stage03_04_placement_01".
        string model = string.Format("stage_model/stage{0:00}_{1:00}_model", area, stage);
        string placement = string.Format("stage_placement/stage{0:00}_{1:00}_placement_{2:00}", area, stage, GameSceneManager.DIFFICULT);
        foreach (string bundle in new[] { "commonresources/sound", "commonresources/common", "effectresources/effectset_01", "effectresources/effectset_02", "effectresources/effectset_03", "character/charactercommon", "character/bs", "character/action" })
        {
            file(bundle);
        }
        // Writes chara_01 through chara_20.
        for (int i = 1; i < 21; ++i) file("character/actiontexture/chara_" + i.ToString("00"));
        foreach (string bundle in new[] { "action_localize.jp", "action_localize.en", "actioncommon", "actionui", "actionobjects", "stageinfo", "stage_model/stagemodelcommon", model, placement })
        {
            file("actionsceneresources/" + bundle);
        }

        foreach (string name in new[] { "DamageManager", "SpiritManager", "GameCommonEffectManager", "EnemyManager", "ActionMainCamera" })
        {
            asset("actioncommon", name + ".prefab", GameObject.Find(name));
        }
        // If the scene has no CombiSummonEffectManager, a new one is made here, so the prefab is
        // registered either way.
        asset("actioncommon", "CombiSummonEffectManager.prefab", GameObject.Find("CombiSummonEffectManager") ?? new GameObject("CombiSummonEffectManager", typeof(CombiSummonEffectManager)));
        asset("actioncommon", "ActionLight.prefab", new GameObject("ActionLight"));

        // Saizo and LockOn share one parent, so they are registered as a single prefab.
        GameObject player = new GameObject("PlayerSet");
        ActionScene.m_saizo.transform.SetParent(player.transform, false);
        GameObject.Find("LockOn").transform.SetParent(player.transform, false);
        asset("actionobjects", "PlayerSet.prefab", player);

        GameObject ui = new GameObject("ActionSceneUICamera", typeof(Camera));
        ActionScene.m_canvas.transform.SetParent(ui.transform, false);
        ActionScene.m_talkWindow.transform.SetParent(Loader.child(ui, "GameSceneUICanvas2", typeof(RectTransform)).transform, false);
        asset("actionui", "ActionSceneUICamera.prefab", ui);

        // Asset paths capitalise the name ("Stage03_04"); bundle names are lower case.
        string stageName = string.Format("Stage{0:00}_{1:00}", area, stage);
        // Stage data is a plain asset, not a GameObject, so it is registered directly instead of
        // being reparented by asset().
        Engine.RegisterAsset(StAssetBundleManager.AssetsBundlePath + "actionsceneresources/stageinfo", ASSETS + "MapData/StageParam/" + stageName + ".asset", ActionScene.m_stageData);
        asset(model, "MapData/StageModel/" + stageName + "_model/" + stageName + ".prefab", GameObject.Find("StageModel"));
        asset(placement, string.Format("MapData/StagePlacement/{0}_Placement_{1:00}.prefab", stageName, GameSceneManager.DIFFICULT), ActionScene.m_placement);
    }

    // an empty bundle file (the stand-in loads a bundle when its file exists)
    private static void file(string bundle)
    {
        string path = StAssetBundleManager.AssetsBundlePath + bundle;
        // Creates nested folders such as character/actiontexture before writing; nothing happens
        // if they already exist.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, new byte[0]);
    }

    // the object, taken out of the scene, as a prefab an actionsceneresources bundle holds
    private static void asset(string bundle, string path, GameObject obj)
    {
        // Each object gets its own new "Prefabs" parent.
        obj.transform.SetParent(Engine.NewPrefab("Prefabs").transform, false);
        // The key adds "actionsceneresources/", so a bundle such as "actioncommon" becomes the
        // same path that file("actionsceneresources/actioncommon") wrote.
        Engine.RegisterAsset(StAssetBundleManager.AssetsBundlePath + "actionsceneresources/" + bundle, ASSETS + path, obj);
    }
}
