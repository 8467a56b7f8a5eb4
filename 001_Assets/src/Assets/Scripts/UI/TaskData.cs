/*
 * A plain class, not a MonoBehaviour, with the same task fields and SetTaskData as Task, so it can
 * be created with new without a GameObject. The description comes before the name in the
 * arguments.
 */
using UnityEngine;

public class TaskData {

    public string mName;

    public string mDesp;

    public int mTaskID;

    public int mState;

    public int mParam_1;
    public int mParam_2;
    public int mParam_3;
    public int mParam_4;

    public void SetTaskData(string desp, string name, int id, int state, int param_1, int param_2, int param_3, int param_4)
    {
        this.mDesp = desp;
        this.mName = name;
        this.mTaskID = id;
        this.mState = state;
        this.mParam_1 = param_1;
        this.mParam_2 = param_2;
        this.mParam_3 = param_3;
        this.mParam_4 = param_4;
    }
}
