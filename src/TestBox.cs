/*
 * Registers itself as a tail task, slides right one unit per second, and calls kill(false) when B
 * is pressed.
 */
using UnityEngine;
using Talvenor;

public class TestBox : StMonoBehaviourTask {
	void Start () {
        StMonoBehaviourTaskManager.addTaskTail(this, 0);
	}
	
    public override void execUpdate() {
        transform.localPosition += new Vector3(1, 0, 0) * StTime.DELTA_TIME;

        if (Input.GetKeyDown(KeyCode.B)) {
            kill(false);
        }
    }
}
