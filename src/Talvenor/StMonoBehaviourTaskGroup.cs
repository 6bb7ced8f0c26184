using UnityEngine;



namespace Talvenor
{
	/// <summary>
	/// タスクグループ
	/// </summary>
	public class StMonoBehaviourTaskGroup
	{
		/// <summary>
		/// グループ名
		/// </summary>
		public string m_name = string.Empty;

		/// <summary>
		/// グループのID
		/// </summary>
		public int m_id;

		/// <summary>
		/// オーダースキップビット、ビットが立っているオーダーは実行を行わない
		/// </summary>
		public int m_skipUpdateBit;

		/// <summary>
		/// オーダー表現されたタスクのポインタ（先頭）
		/// </summary>
		public StMonoBehaviourTask[] m_orderS;

		/// <summary>
		/// オーダー表現されたタスクのポインタ（末尾）
		/// </summary>
		public StMonoBehaviourTask[] m_orderE;
	}
}
