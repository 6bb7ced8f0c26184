/*
 * Copies the serialized prefab list and this object's transform into static fields in Start, so
 * the static effect method can spawn any prefab by index under this object; OnDestroy clears both
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombiSummonEffectManager : MonoBehaviour
{
    [SerializeField]
    List<GameObject> PREFAB_BASE = null;
    public static List<GameObject> PREFAB_LIST = null;
    public static Transform MASTER_TRANSFORM = null;

    // Use this for initialization
    void Start()
    {
        PREFAB_LIST = PREFAB_BASE;
        MASTER_TRANSFORM = transform;
    }
    private void OnDestroy()
    {
        PREFAB_LIST = null;
        MASTER_TRANSFORM = null;
    }

    public static void effect(int id, Vector3 pos)
    {
        GameObject obj = GameObject.Instantiate(PREFAB_LIST[id]);
        // Parenting with worldPositionStays false before setting position means pos is applied as
        // a world position afterwards.
        obj.transform.SetParent(MASTER_TRANSFORM, false);
        obj.transform.position = pos;
    }
}
