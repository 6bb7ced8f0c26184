/*
 * Shows a damage number by reusing a pooled DamageNum or creating one from PREFAB_DAMAGE. The
 * value is capped at two digits, and a critical flag picks the balloon sprite. Nothing is shown
 * for damage of 0 or less, or when no balloon sprites are set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    [SerializeField]
    GameObject PREFAB_DAMAGE = null;
    [SerializeField]
    List<Sprite> SPRITE_DAMAGE_NUM = null;
    [SerializeField]
    List<Sprite> SPRITE_DAMAGE_BALOON = null;
    List<DamageNum> m_list = new List<DamageNum>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //ポップさせる
    public void popDamage(Vector3 pos, int damage, bool critical = false)
    {
        //スプライト用データが入っていない場合は表示させない
        if (SPRITE_DAMAGE_BALOON == null || SPRITE_DAMAGE_BALOON.Count == 0)
        {
            return;
        }

        //ダメージ表示0は出さない
        if (damage <= 0)
        {
            return;
        }
        DamageNum dn = null;

        int dmg = damage;
        //表示は2桁まで
        if (99 < dmg) dmg = 99;
        // Critical hits use balloon index 1, so SPRITE_DAMAGE_BALOON needs two entries for
        // critical pops.
        int id = (critical) ? 1 : 0;

        //プールされているものを探す
        for (int i = 0; i < m_list.Count; ++i)
        {
            // An instance counts as free once its GameObject is inactive.
            if (m_list[i].gameObject.activeSelf == false)
            {
                dn = m_list[i];
                break;
            }
        }
        //見つからなかったら、新規で追加する
        if (dn == null)
        {
            // Parented with worldPositionStays false, so pos below is in this manager's local
            // space.
            var obj = GameObject.Instantiate(PREFAB_DAMAGE);
            obj.transform.SetParent(transform, false);
            dn = obj.GetComponent<DamageNum>();
            m_list.Add(dn);
        }
        // Registered with the task manager on every pop, including reused instances.
        Talvenor.StMonoBehaviourTaskManager.addTaskTail(dn, 3);
        dn.transform.localPosition = pos;
        // The branch tests the raw damage, and the digits come from the capped dmg. So 150 shows 9
        // and 9, 42 shows 4 and 2, and 7 shows only a ones digit. SPRITE_DAMAGE_NUM needs ten
        // entries, 0–9.
        if (damage > 9)
        {
            dn.pop(SPRITE_DAMAGE_BALOON[id], SPRITE_DAMAGE_NUM[dmg / 10], SPRITE_DAMAGE_NUM[dmg % 10]);
        }
        else
        {
            dn.pop(SPRITE_DAMAGE_BALOON[id], null, SPRITE_DAMAGE_NUM[dmg % 10]);
        }
    }
}
