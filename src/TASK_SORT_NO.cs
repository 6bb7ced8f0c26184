// タスクの実行順
public enum TASK_SORT_NO
{
	// inferred: order 0, that of a plain task (TestBox); bullets run at 1, spirits 2, numbers 3
	TASK_EXEC = 0,
}
