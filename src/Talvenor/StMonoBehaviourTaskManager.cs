/*
 * Runs a frame-driven task system: a static list of groups holds, for each order index, a doubly
 * linked list of tasks tracked by head (m_orderS) and tail (m_orderE) arrays. Callers create a
 * group with addGroup, select it with setGroup, then register tasks with addTaskTail or
 * addTaskHead, which run the one-time init hooks before linking. Each Update walks every group and
 * every order not masked by m_skipUpdateBit, calling execUpdate on tasks whose GameObject is
 * active and unlinking tasks flagged by kill. removeTask unlinks a task directly, without calling
 * exit.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Talvenor
{
	public class StMonoBehaviourTaskManager : MonoBehaviour
	{
		/// <summary>
		/// 更新を止めるオーダーのビット（ポーズ中は全オーダー）
		/// </summary>
		public enum SKIP_UPDATE
		{
			/// <summary>
			/// Sets bits 0 through 5, so a group with up to six orders has every order skipped when
			/// this value is passed to setSkipUpdate.
			/// </summary>
			PAUSE = 0x3F,
		}

		/// <summary>
		/// グループのID連番用、数字が被ったら終了です^^
		/// </summary>
		private static int m_groupID = 0;

		/// <summary>
		/// 現在選択中のグループのポインタ保持
		/// </summary>
		private static StMonoBehaviourTaskGroup m_currentGroup = null;

		/// <summary>
		/// Groups are updated in the order they were added; the list is static, so it is shared by
		/// every manager instance.
		/// </summary>
		private static List<StMonoBehaviourTaskGroup> m_groupList = new List<StMonoBehaviourTaskGroup>();

		void Start()
		{
		}

		/// <summary>
		/// These are fields reused by each Update call rather than locals, so their values between
		/// frames carry no meaning.
		/// </summary>
		int gCount = 0;//グループ数
		int oCount = 0;//オーダー数
		StMonoBehaviourTaskGroup tGroup = null;
		StMonoBehaviourTask task = null;
		StMonoBehaviourTask killTask = null;

		/// <summary>
		/// 全たすくのUpdateを動かす
		/// </summary>
		void Update()
		{
			//初期化
			gCount = 0;
			oCount = 0;
			tGroup = null;
			task = null;
			killTask = null;

			//グループの数だけ、タスクのアップデート
			gCount = m_groupList.Count;
			for (int i = 0; i < gCount; i++)
			{
				//グループ参照
				tGroup = m_groupList[i];
				
				//オーダーの数だけタスクのアップデート
				oCount = 0;
				if (tGroup.m_orderS != null)
				{
					oCount = tGroup.m_orderS.Length;
				}
				// Bit j of m_skipUpdateBit masks order j; for example, a mask of 5 (binary 101)
				// skips orders 0 and 2 and runs order 1.
				for (int j = 0; j < oCount; j++)
				{
					//のぞかれているオーダー表現はスキップ
					if ((tGroup.m_skipUpdateBit & (1 << j)) != 0)
					{
						continue;
					}

					//アップデート実行予定ポインタコピー
					task = tGroup.m_orderS[j];

					//タスクが無くなるまで（リスト後端）
					while (task != null)
					{
						//殺すコマンドが有効です
						if (task.m_taskKill)
						{
							//始末部屋
							killTask = task;

							//タスクリスト未接続（両隣が無い）タスクの場合
							if ((task.m_taskPreb == null) && (task.m_taskNext == null))
							{
								//オーダーリストから抹殺
								tGroup.m_orderS[j] = null;
								tGroup.m_orderE[j] = null;
							}
							else
							{
								//前側がある
								if (task.m_taskPreb != null)
								{
									//二人を引き合わせる
									task.m_taskPreb.m_taskNext = task.m_taskNext;
								}
								else
								{
									//先頭ポインタを次に回す
									tGroup.m_orderS[j] = task.m_taskNext;
								}

								//後側がある
								if (task.m_taskNext != null)
								{
									//二人を引き合わせる
									task.m_taskNext.m_taskPreb = task.m_taskPreb;
								}
								else
								{
									//後端ポインタを前に回す
									tGroup.m_orderE[j] = task.m_taskPreb;
								}
							}

							//更新リスト荒らす前に巡回して置かないと踏み倒しが発生する
							task = task.m_taskNext;

							//対象タスクの情報も相応にする
							killTask.m_taskPreb = null;
							// The links are cleared and m_registFlag is lowered so that
							// addTaskTail or addTaskHead can relink the same task later.
							killTask.m_taskNext = null;
							killTask.m_registFlag = false;// 登録/未登録のフラグを戻す
							//タスクの終了処理
							killTask.exit();

							//完全殺すタイプの場合
							if (killTask.m_taskKillDestroy)
							{
								// Destroy takes effect later in the frame; the task is already
								// unlinked, so it is not visited again.
								Object.Destroy(killTask.gameObject);
							}
							else
							{
								//ゲームオブジェクトを非アクティブに
								killTask.gameObject.SetActive(false);
								// The kill flag is cleared here because the deactivated object may
								// be registered again, and a set flag would get it removed on the
								// next pass.
								killTask.m_taskKill = false;
							}
						}
						//他殺以外
						else
						{
							//タスク自身がアクティブであることを確認した場合、以下のアップデートを動かす
							if (task.gameObject.activeInHierarchy)
							{
								//状態アップデートが動きます
								task.execUpdate();
							}

							//ポインタを次へ送る
							task = task.m_taskNext;
						}
					}
				}
			}
		}

		/// <summary>
		/// タスクグループに割り振るID
		/// </summary>
		/// <returns>The new group I.</returns>
		public static int getNewGroupID()
		{
			// IDs start at 1 and grow by one per call; removeGroup never returns an ID for reuse.
			m_groupID++;
			return m_groupID;
		}

		/// <summary>
		/// グループを名前名指しで得る
		/// </summary>
		/// <returns>The group.</returns>
		/// <param name="name">Name.</param>
		public static StMonoBehaviourTaskGroup getGroup(string name)
		{
			// This is a linear search that returns the first group whose name matches, or null
			// when none does.
			int gCont = m_groupList.Count;
			for (int i = 0; i < gCont; i++)
			{
				if (m_groupList[i].m_name == name)
				{
					return m_groupList[i];
				}
			}
			return null;//ヌルポ危険

		}

		/// <summary>
		/// グループをタスクマネージャーのリストに押し込む
		/// </summary>
		/// <returns>The group.</returns>
		/// <param name="name">グループにつける名前.</param>
		/// <param name="orderMax">オーダー数はここで固定</param>
		public static StMonoBehaviourTaskGroup addGroup(string name, int orderMax)
		{
			//同じ名前が存在したら、追加はしない
			StMonoBehaviourTaskGroup group = getGroup(name);
			// When the name already exists, the existing group is returned and the orderMax
			// argument is ignored.
			if (group != null)
			{
				return group;
			}

			group = new StMonoBehaviourTaskGroup();
			group.m_id = getNewGroupID();
			group.m_name = name;
			// The head and tail arrays are fixed at orderMax entries, so order indices passed to
			// the add methods must be below orderMax.
			group.m_orderS = new StMonoBehaviourTask[orderMax];
			group.m_orderE = new StMonoBehaviourTask[orderMax];
			m_groupList.Add(group);

			return group;
		}

		/// <summary>
		/// グループをタスクマネージャーのリストから外す
		/// </summary>
		/// <param name="name">グループ名</param>
		public static void removeGroup(string name)
		{
			int gCont = m_groupList.Count;
			for (int i = 0; i < gCont; i++)
			{
				if (m_groupList[i].m_name == name)
				{
					// Only the first group with a matching name is removed; its tasks keep their
					// links and IDs, which later makes removeTask take its group-is-null path.
					m_groupList.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// グループを操作対象として指定する
		/// </summary>
		/// <param name="name">グループ名</param>
		public static void setGroup(string name)
		{
			// Sets the current group to null when the name is not found; the add methods read
			// m_currentGroup, so setGroup must succeed first.
			m_currentGroup = getGroup(name);
		}

		/// <summary>
		/// Appends the task to the end of its order list in the current group, so it runs after the
		/// tasks already in that order.
		/// </summary>
		public static void addTaskTail(StMonoBehaviourTask task, int order)
		{
			//登録済みなら登録作業はしない（GCの拘束対策）
			if (task.m_registFlag)
			{
				return;
			}
			task.m_registFlag = true;
			//キリングフラグを立てるとタスクマネージャに削除される
			task.m_taskKill = false;

			//タスクの情報を登録
			task.m_taskGoupID = m_currentGroup.m_id;
			task.m_taskID = order;
			//初期化処理はここでおわらせる
			task.oneAwake();
			task.oneStart();

			//選択中のタスクオーダーの末尾の情報が無いならば、優先度ベースの先端指定の情報を代入してがんばる
			if (m_currentGroup.m_orderE[order] == null)
			{
				m_currentGroup.m_orderS[order] = task;
				m_currentGroup.m_orderE[order] = task;
			}
			else
			{
				task.m_taskPreb = m_currentGroup.m_orderE[order];
				m_currentGroup.m_orderE[order].m_taskNext = task;
				m_currentGroup.m_orderE[order] = task;
			}
		}
		/// <summary>
		/// Prepends the task to the front of its order list; unlike addTaskTail, it leaves
		/// m_taskKill unchanged.
		/// </summary>
		public static void addTaskHead(StMonoBehaviourTask task, int order)
		{
			//登録済みなら登録作業はしない（GCの拘束対策）
			if(task.m_registFlag)
			{
				return;
			}
			task.m_registFlag = true;

			//タスクの情報を登録
			task.m_taskGoupID = m_currentGroup.m_id;
			task.m_taskID = order;
			//初期化処理はここでおわらせる
			task.oneAwake();
			task.oneStart();

			//選択中のタスクオーダーの先端の情報が無いならば、優先度ベースの先端指定の情報を代入してがんばる
			if (m_currentGroup.m_orderS[order] == null)
			{
				m_currentGroup.m_orderS[order] = task;
				m_currentGroup.m_orderE[order] = task;
			}
			else
			{
				task.m_taskNext = m_currentGroup.m_orderS[order];
				m_currentGroup.m_orderS[order].m_taskPreb = task;
				m_currentGroup.m_orderS[order] = task;
			}
		}

		/// <summary>
		/// 登録済みタスクを削除
		/// </summary>
		/// <param name="task">削除対象のタスク</param>
		public static void removeTask(StMonoBehaviourTask task)
		{
			//未登録なら削除作業はしない（Updateで始末済みなど）
			if (!task.m_registFlag)
			{
				return;
			}

			//タスクグループ検索
			int gCont = m_groupList.Count;
			// The group is found by the ID stamped on the task at registration time.
			StMonoBehaviourTaskGroup group = null;
			for (int i = 0; i < gCont; i++)
			{
				if (m_groupList[i].m_id == task.m_taskGoupID)
				{
					group = m_groupList[i];
					break;
				}
			}

			//Preb側のポインタ書き換え
			if (task.m_taskPreb != null)
			{
				task.m_taskPreb.m_taskNext = task.m_taskNext;
			}
			else if (group != null)//グループ削除済みならオーダーリストは無い
			{
				// When the task has no predecessor, it is the head, so the head moves to its
				// successor.
				group.m_orderS[task.m_taskID] = task.m_taskNext;
			}

			//Next側のポインタの書き換え
			if (task.m_taskNext != null)
			{
				task.m_taskNext.m_taskPreb = task.m_taskPreb;
			}
			else if (group != null)
			{
				group.m_orderE[task.m_taskID] = task.m_taskPreb;
			}

			// Only the links and the flag are reset; exit is not called and the GameObject is left
			// as it is.
			task.m_taskPreb = null;
			task.m_taskNext = null;

			task.m_registFlag = false;//登録フラグを下げる
		}


		/// <summary>
		/// Replaces the group's whole mask rather than OR-ing bits into it; passing 0 resumes every
		/// order.
		/// </summary>
		public static void setSkipUpdate(string gName, int orderBit)
		{
			StMonoBehaviourTaskGroup gPnt = getGroup(gName);
			gPnt.m_skipUpdateBit = orderBit;
		}
	}
}
