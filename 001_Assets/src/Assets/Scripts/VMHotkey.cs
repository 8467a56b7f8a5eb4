using UnityEngine;

/// <summary>
/// 快捷键面板 (UIMsgReceive.mHotKey): OpenHotkey 开关快捷键按钮; 打开对话提示 (GuildTips) 时关掉, 关闭提示后恢复
/// </summary>
public class VMHotkey : MonoBehaviour
{
    public GameObject mKeyPanel;    //快捷键按钮

    private bool mOpenHotkey = true;

    public bool OpenHotkey
    {
        get { return mOpenHotkey; }
        set
        {
            mOpenHotkey = value;
            if (mKeyPanel != null)
            {
                mKeyPanel.SetActive(value);
            }
        }
    }
}
