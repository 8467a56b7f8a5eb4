/*
 * Checks the guild name and notice typed in a creation form; init must supply the target object
 * first. Sure raises an alert and stops on the first failed check, or sends CompleteCreat with a
 * list of name then notice; Cancel sends CancelCreat.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreatGuild : MonoBehaviour
{
	public UILabel NameInput;
    public UILabel NoteInput;
	
	private GameObject mtarget;
	
	public void init(GameObject target){
		mtarget = target;
	}
	
	private void Sure(){
		PlaySound();
		int NameLenth = CharNum(NameInput.text);
		int NoteLenth = CharNum(NoteInput.text);
		if(NameLenth > 14)
        {
			Global.Alert("公会名限7字以内,请重新输入");
			NameInput.text = "公会名限7个字以内";
			return;
		}
        if (NameInput.text.Contains("_") || NameInput.text.Contains("#") || NameInput.text.Contains("##") || NameInput.text.Contains(":") || NameInput.text.Contains("?"))
        {
            Global.Alert("含有'_、#、##、:、?'等非法字符,无法创建!");
            return;
        }
        if (NoteLenth > 126)
        {
            Global.Alert("公告限63字以内,请重新输入");
            return;
        }
		
		List<string> _cgStr = new List<string>();
        _cgStr.Add(NameInput.text);
        _cgStr.Add(NoteInput.text);
		mtarget.SendMessage("CompleteCreat",_cgStr);
	}
	
	private void Cancel(){
		PlaySound();
		mtarget.SendMessage("CancelCreat");
	}
	
	private void PlaySound(){
		Global.OpenCloseSound();
	}
	
	/// <summary>
	/// Counts display width: characters below code 128 count 1 and all others count 2, e.g. "ab公会"
	/// gives 1+1+2+2 = 6, so the limits of 14 and 126 allow 7 and 63 wide characters.
	/// </summary>
	public int CharNum(string CString)
    {
        int count = 0;
        for (int i = 0; i < CString.Length; i++)
        {
            if (System.Convert.ToInt32(System.Convert.ToChar(CString.Substring(i, 1))) < System.Convert.ToInt32(System.Convert.ToChar(128)))
            {
                count++;
            }
            else
            {
                count = count + 2;
            }
        }
        return count;
    }

	
}
