/*
 * Holds a delayed shortcut-bar check, dialog data loading and a locked enqueue of incoming
 * messages.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class UIMsgReceive : MonoBehaviour {

	//关闭顶部菜单
	IEnumerator CloseShortcutBar()
	{
		yield return new WaitForSeconds(5f);		
		// Checked after the delay, so a bar changed meanwhile is left alone.
		if (ShortcutBarController.PanelStatus==1)
		{
			ShortcutBar(1);
		}
	}

    private void SetDialogData()
    {
        _dialogController.StartInsertData(_xmlDataParse.mDialogHtml);
    }


    #region game to ui
    private void gameToui(System.Object obj) { 
    
    }
    #endregion 

    #region inter to ui
    public void interToui(object obj) {
        // Locking queue serializes concurrent enqueue calls.
        lock (queue) { 
            queue.Enqueue(obj);
        }
    }
    #endregion 
}
