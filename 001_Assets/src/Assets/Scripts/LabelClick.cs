/*
 * Turns clicks on an NGUI label into link requests for XmlDataParse. UrlLabelClick takes the url
 * under the last click position, while UrlLabelParse cuts the first [url=...] value out of the
 * label text, closes any NewFunctionNotice above the sender, and passes the value on.
 */
using UnityEngine;

public class LabelClick : MonoBehaviour
{
    public const string URL_TITLE = "[url=";
    public const string URL_TAIL = "]";

    private void UrlLabelClick()
    {
        UILabel label = GetComponent<UILabel>();
        var url = label.GetUrlAtPosition(UICamera.lastWorldPosition);
        XmlDataParse.mInstance.ParseLinkText(url);
    }

    private void UrlLabelParse(GameObject sender)
    {
        UILabel label = GetComponent<UILabel>();
        string btnStr = label.text;
        int index = btnStr.IndexOf(URL_TITLE);
        if (index >= 0)
        {
            NewFunctionNoticeClose(sender);
            string subStr = btnStr.Substring(index);
            int tailIndex = subStr.IndexOf(URL_TAIL);
            // Example: text "Go [url=shop]here" gives subStr "[url=shop]here", tailIndex 9 and
            // valueStr "shop".
            string valueStr = subStr.Substring(URL_TITLE.Length, tailIndex - URL_TITLE.Length);

            XmlDataParse.mInstance.ParseLinkText(valueStr);
        }
    }

    static void NewFunctionNoticeClose(GameObject sender)
    {
        NewFunctionNotice newFuncNotice = sender.GetComponentInParent<NewFunctionNotice>();
        if (newFuncNotice)
        {
            newFuncNotice.Close();
        }
    }

}
