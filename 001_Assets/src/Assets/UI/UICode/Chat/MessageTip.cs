// 屏幕上飘的一条提示 (系统消息, 获得, 失去)
public class MessageTip
{
    public enum MessageType
    {
        System,
        Get,
        Lose,
    }

    public MessageType mType;
    /// <summary>
    /// Starts empty rather than null, so readers need no null check.
    /// </summary>
    public string mMessage = string.Empty;
}
