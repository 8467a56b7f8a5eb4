// 对话框里的控件 (DialogLabel, NewDialogButton, DialogCheckBox) 被点时交给它处理链接
public interface DialogEventHandler
{
	// event_link 控件的链接 ("event:..."), sender 被点的控件
	void handle(string event_link, object sender);
}
