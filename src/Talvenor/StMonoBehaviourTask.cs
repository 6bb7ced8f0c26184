using UnityEngine;


namespace Talvenor
{
	/// <summary>
	/// タスクシステムを実行するMonoBehaviour
	/// </summary>
	/// <remarks>
	/// 更新は、Orderで
	/// オーダーを送ることで実行します
	/// </remarks>
	public class StMonoBehaviourTask : MonoBehaviour
	{
		/// <summary>
		/// 所属グループ
		/// </summary>
		[System.NonSerialized]
		public int m_taskGoupID;

		/// <summary>
		/// タスクの順位
		/// </summary>
		[System.NonSerialized]
		public int m_taskID;

		/// <summary>
		/// 殺すか?のフラグ
		/// </summary>
		[System.NonSerialized]
		public bool m_taskKill;

		/// <summary>
		/// 削除するか?のフラグ
		/// </summary>
		[System.NonSerialized]
		public bool m_taskKillDestroy;

		/// <summary>
		/// タスクリスト前の参照ポインタ
		/// </summary>
		[System.NonSerialized]
		public StMonoBehaviourTask m_taskPreb;

		/// <summary>
		/// タスクリスト後の参照ポインタ
		/// </summary>
		[System.NonSerialized]
		public StMonoBehaviourTask m_taskNext;


		/// <summary>
		/// 初期化済みか?のフラグ
		/// </summary>
		[System.NonSerialized]
		public bool m_alreadyAwake;

		[System.NonSerialized]
		public bool m_alreadyStart;

		/// <summary>
		/// タスクリストに登録しているか?のフラグ
		/// </summary>
		[System.NonSerialized]
		public bool m_registFlag;

		/// <summary>
		/// タスク初アップデート前に一度だけ実行される処理
		/// </summary>
		public virtual void initAwake()
		{
		}

		/// <summary>
		/// タスク初アップデート前に一度だけ実行される処理
		/// </summary>
		public virtual void initStart()
		{
		}

		/// <summary>
		/// タスク更新時に呼び出される処理
		/// </summary>
		public virtual void execUpdate()
		{
		}

		public virtual void execFixedUpdate()
		{
		}

		public virtual void execLateUpdate()
		{
		}

		/// <summary>
		/// タスクが削除された時に呼び出される処理
		/// </summary>
		public virtual void exit()
		{
		}

		/// <summary>
		/// 起動時に一度だけ呼ばれる
		/// </summary>
		public void oneAwake()
		{
			if (m_alreadyAwake) return;
			m_alreadyAwake = true;
			initAwake();
		}

		/// <summary>
		/// 起動時に一度だけ呼ばれる（初回の実行時）
		/// </summary>
		public void oneStart()
		{
			if (m_alreadyStart) return;
			m_alreadyStart = true;
			initStart();
		}

		/// <summary>
		/// 自殺コマンド
		/// </summary>
		/// <param name="destroyFlag">インスタンスを削除する場合は、true(default)</param>
		public void kill(bool destroyFlag = true) {
			m_taskKill = true;
			m_taskKillDestroy = destroyFlag;
		}
	}
}
