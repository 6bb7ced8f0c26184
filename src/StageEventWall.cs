/*
 * Places an event boundary. setup moves this object to the given world center and puts the left
 * and right children at local x offsets l and r. The four-argument overload also sets the top
 * child at local height t.
 */
using UnityEngine;

//---------------------------------------------------------
//イベント進入壁
//---------------------------------------------------------
public class StageEventWall : MonoBehaviour 
{
	//***********************************************
	// フィールド
	//***********************************************

	[SerializeField]
	private Transform m_left;
	[SerializeField]
	private Transform m_right;
	[SerializeField]
	private Transform m_top;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// セットアップ
	//----------------------------------------
	public void setup(Vector3 center, float l, float r)
	{
		transform.position = center;
		// The offsets are local, so they follow this object's rotation and scale. For example,
		// with no rotation and a scale of 1, a center x of 10 and l of -5 put the left child at
		// world x 5.
		m_left.localPosition = new Vector3(l,0,0);
		m_right.localPosition = new Vector3(r,0,0);
	}

	//----------------------------------------
	// セットアップ
	//----------------------------------------
	public void setup(Vector3 center, float l, float r, float t)
	{
		// The three-argument setup leaves the top child where it was.
		transform.position = center;
		m_left.localPosition = new Vector3(l,0,0);
		m_right.localPosition = new Vector3(r,0,0);
		m_top.localPosition = new Vector3(0,t,0);
	}
}
