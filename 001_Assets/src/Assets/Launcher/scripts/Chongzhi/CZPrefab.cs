/*
 * Recharge option button: chongzhi hides the panel, shows the loading object, asks the Recieve
 * component on "AF_Recieve" to charge Money * DuiHuanLv, then plays the click sound. m_Recieve is
 * set only in Start.
 */
using UnityEngine;

public class CZPrefab : MonoBehaviour
{
	public UILabel yuanbao;
	public UILabel rmb;
	public int Money;
	public int DuiHuanLv;		
	public UIMsgReceive _UIMsgReceive;

	private Recieve m_Recieve;
	private string m_areaid = string.Empty;
	private string m_areaName = string.Empty;
	private string m_roleId = string.Empty;

	private void Start()
	{
		m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
	}

	private void chongzhi() //充值
	{
		_UIMsgReceive.PanelOut(true);
		_UIMsgReceive.JiaZai.SetActive(true);
		m_Recieve.ChargeCoin(Money * DuiHuanLv,0);
		PlaySound();
	}
	
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
