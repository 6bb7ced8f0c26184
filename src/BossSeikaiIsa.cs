/*
 * Drives this object's Animator by hand. updateAnim advances it by a given time, setAnim restarts
 * a named state, and setForceStateNormalizedTime replays the last state name at a given normalized
 * time. Every call does nothing while the GameObject is inactive, and comeBack reactivates it.
 */
using UnityEngine;

public class BossSeikaiIsa : MonoBehaviour
{
	//アニメ
	Animator m_animator;
	/// <summary>
	/// Last state passed to setAnim; setForceStateNormalizedTime replays this name.
	/// </summary>
	string m_stateName = "idle_01";

	//描画
	SpriteRenderer m_renderer;

	void Start ()
	{
		m_animator = GetComponent <Animator> ();
		m_renderer = GetComponent <SpriteRenderer> ();
		m_renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
	}

	void Update ()
	{

	}
	public void updateAnim(float time)
	{
		if (!gameObject.activeSelf) {
			return;
		}
		m_animator.Update (time);
	}

	public void setAnim(string name)
	{
		if (!gameObject.activeSelf) {
			return;
		}
		m_stateName = name;
		m_animator.Play (m_stateName, 0, 0.0f);
	}

	public void setForceStateNormalizedTime(float t)
	{
		if (!gameObject.activeSelf) {
			return;
		}
		m_animator.Play (m_stateName, 0, t);
	}

	public void linkAnim(string name)
	{
		if (!gameObject.activeSelf) {
			return;
		}

		AnimatorStateInfo state = m_animator.GetCurrentAnimatorStateInfo (0);
		setAnim (name);
	}

	public void comeBack()
	{
		gameObject.SetActive (true);
	}
}
