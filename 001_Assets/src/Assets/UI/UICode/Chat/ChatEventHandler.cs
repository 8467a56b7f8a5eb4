// 放聊天记录 (ChatText) 的面板: 处理记录里点到的链接, 提供表情图集
public interface ChatEventHandler
{
	void HadleLink(string link, ChatText sender);

	UIAtlas GetFaceAtlas();
}
