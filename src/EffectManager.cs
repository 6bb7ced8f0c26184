/*
 * Copies the serialized effect prefabs into a static list in Awake, so the static play methods can
 * spawn an effect by index under this object's transform. OnDestroy clears the static state.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public const int REFLECTION     = 18;
    public const int BARRIAR_BREAK  = 19;
    public const int ITEM_GET       = 20;
    public const int SMOKE = 24;
    public const int MIGAWARI_01 = 25;
    // indices into m_list; the numbers are those of the names (inferred)
    public enum EFFECT { EFFECT_10 = 10, EFFECT_16 = 16 }
    [SerializeField]
    List<GameObject> m_effectList = null;
    static List<GameObject> m_list;
    static Transform    m_transform = null;

    void Awake()
    {
        m_list = new List<GameObject>();
        for (int i = 0; i < m_effectList.Count; ++i)
        {
            m_list.Add(m_effectList[i]);
        }
        m_transform = transform;
    }
    void OnDestroy()
    {
        m_list = null;
        m_transform = null;
    }
    public static void playOneShot(int id, Vector3 pos)
    {
        // A negative id or a null slot plays nothing, but an id at or past the list's count
        // throws.
        if(id < 0){
            return;
        }
        if(m_list[id] == null){
            return;
        }
        GameObject obj = GameObject.Instantiate(m_list[id]);
        // Set before parenting with worldPositionStays false, so pos ends up as the local position
        // under m_transform, as in playOneShotAngle.
        obj.transform.localPosition = pos;
        obj.transform.SetParent(m_transform, false);
    }
    public static void playOneShotAngle(int id, Vector3 pos, float angle)
    {
        // No negative-id check here, so a negative id throws rather than returning.
        if (m_list[id] == null)
        {
            return;
        }
        GameObject obj = GameObject.Instantiate(m_list[id]);
        obj.transform.SetParent(m_transform, false);
        obj.transform.localPosition = pos;
        // Rotation is only about the z axis, in degrees.
        obj.transform.localEulerAngles = new Vector3(0, 0, angle);
    }
}
