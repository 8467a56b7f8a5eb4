/*
 * Shows a before-and-after comparison of the main character's stats. SetParam reads the old values
 * from the '_'-separated OldCharPoint string held by UIMsgReceive and compares each one with the
 * character's current value. It shows a gain row only where the value went up. If combat power
 * also rose, ShowPowerAnim is scheduled to play a power animation panel. On_Destroy closes the
 * panel, clears OldCharPoint and tells the XML parser to resume its task fetching.
 */
using System;
using UnityEngine;
using InterMsg;

public class AddPoint:MonoBehaviour
{
	/// <summary>
	/// SetJiPos moves this next to the new level label, so its x follows that label's width.
	/// </summary>
	public Transform AfterJi;
	public UILabel ATKTitle;
	public UILabel BeforeLevel;
	public UILabel AfterLevel;
	public UILabel BeforeHP;
	public UILabel AfterHP;
	public UILabel AddHP;
	public UILabel BeforeMP;
	public UILabel AfterMP;
	public UILabel AddMP;
	public UILabel BeforeATK;
	public UILabel AfterATK;
	public UILabel AddATK;
	public UILabel BeforePDF;
	public UILabel AfterPDF;
	public UILabel AddPDF;
	public UILabel BeforeMDF;
	public UILabel AfterMDF;
	public UILabel AddMDF;
	/// <summary>
	/// Combat power taken from the seventh field of OldCharPoint. It is kept as a field because
	/// ShowPowerAnim runs later through Invoke and uses it as the start value.
	/// </summary>
	private int beforezdl;
	private UIMsgReceive _UIMsgReceive;
	/// <summary>
	/// The most recently spawned power animation; spawning a newer one flags this one for removal
	/// through mRemove.
	/// </summary>
	private PowerAnimation PowerAnimationObj;
	void Start(){
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	/// <summary>
	/// Fetches UIMsgReceive itself as well as in Start, since this can be called before Start has
	/// run. OldCharPoint must hold at least seven '_'-separated fields in this order: level, HP,
	/// MP, attack, physical defence, magic defence, combat power.
	/// </summary>
	public void SetParam(){
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        if (string.IsNullOrEmpty(_UIMsgReceive.OldCharPoint))
        {
            // With nothing to compare, the panel closes at once.
            On_Destroy();
            Debug.Log("!!!!OldCharPoint");
            return;
        }
        else
        {
            // Halts the character's movement and auto-travel while the panel is shown.
            DisplayMap.mTarget.StopMove();
            DisplayMap.mIsCrossAuto = false;
            DisplayMap.mStartFindTarget = false;
            int AttackParam = 0;
            // The attack stat depends on the job: 100, 101 and 102 each use a different max attack
            // value and title. Any other job leaves AttackParam at 0 and the title unchanged.
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case 100:
                    AttackParam = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxDC;
                    ATKTitle.text = "物攻";
                    break;
                case 101:
                    AttackParam = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxMC;
                    ATKTitle.text = "魔攻";
                    break;
                case 102:
                    AttackParam = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxSC;
                    ATKTitle.text = "道攻";
                    break;
            }
            string[] strs = _UIMsgReceive.OldCharPoint.Split('_');
            //等级
            BeforeLevel.text = strs[0];
            AfterLevel.text = ((InterGhost)Global.mInterClient.mMainCharacter).mLevel.ToString();
            // Positions the level suffix a tenth of a second later, after the new level text has
            // been assigned.
            Invoke("SetJiPos", 0.1f);
            //生命
            BeforeHP.text = strs[1];
            AfterHP.text = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxHp.ToString();
            // Every stat below follows the same pattern: show the old and new values, and show the
            // gain row only when the new value is higher. Example: an old HP of "120" with a max
            // HP of 150 gives a gain of 30. If the field fails to parse, TryParse leaves 0 and the
            // whole current value is shown as the gain.
            int beforehp = 0;
            int.TryParse(strs[1], out beforehp);
            if (((InterGhost)Global.mInterClient.mMainCharacter).mMaxHp > beforehp)
            {
                AddHP.transform.parent.gameObject.SetActive(true);
                AddHP.text = (((InterGhost)Global.mInterClient.mMainCharacter).mMaxHp - beforehp).ToString();
            }
            else
            {
                AddHP.transform.parent.gameObject.SetActive(false);
            }
            //魔法
            BeforeMP.text = strs[2];
            AfterMP.text = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxMp.ToString();
            int beforemp = 0;
            int.TryParse(strs[2], out beforemp);
            if (((InterGhost)Global.mInterClient.mMainCharacter).mMaxMp > beforemp)
            {
                AddMP.transform.parent.gameObject.SetActive(true);
                AddMP.text = (((InterGhost)Global.mInterClient.mMainCharacter).mMaxMp - beforemp).ToString();
            }
            else
            {
                AddMP.transform.parent.gameObject.SetActive(false);
            }
            //攻击
            BeforeATK.text = strs[3];
            AfterATK.text = AttackParam.ToString();
            int beforeatk = 0;
            int.TryParse(strs[3], out beforeatk);
            if (AttackParam > beforeatk)
            {
                AddATK.transform.parent.gameObject.SetActive(true);
                AddATK.text = (AttackParam - beforeatk).ToString();
            }
            else
            {
                AddATK.transform.parent.gameObject.SetActive(false);
            }
            //物理防御
            BeforePDF.text = strs[4];
            AfterPDF.text = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxAC.ToString();
            int beforepdf = 0;
            int.TryParse(strs[4], out beforepdf);
            if (((InterGhost)Global.mInterClient.mMainCharacter).mMaxAC > beforepdf)
            {
                AddPDF.transform.parent.gameObject.SetActive(true);
                AddPDF.text = (((InterGhost)Global.mInterClient.mMainCharacter).mMaxAC - beforepdf).ToString();
            }
            else
            {
                AddPDF.transform.parent.gameObject.SetActive(false);
            }
            //魔法防御
            BeforeMDF.text = strs[5];
            AfterMDF.text = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxMAC.ToString();
            int beforemdf = 0;
            int.TryParse(strs[5], out beforemdf);
            if (((InterGhost)Global.mInterClient.mMainCharacter).mMaxMAC > beforemdf)
            {
                AddMDF.transform.parent.gameObject.SetActive(true);
                AddMDF.text = (((InterGhost)Global.mInterClient.mMainCharacter).mMaxMAC - beforemdf).ToString();
            }
            else
            {
                AddMDF.transform.parent.gameObject.SetActive(false);
            }

            int.TryParse(strs[6], out beforezdl);
            int zdl = ((InterGhost)Global.mInterClient.mMainCharacter).mAllce;
            if (zdl > beforezdl)
            {
                // Waits three seconds before the power animation; there is no animation when power
                // fell or stayed the same.
                Invoke("ShowPowerAnim", 3f);
            }
        }
	}

    /// <summary>
    /// Builds the animation panel under this object at y -160 with depth 12, counting from the
    /// stored old power to the current power.
    /// </summary>
    void ShowPowerAnim()
    {
        if (PowerAnimationObj != null)
        {
            PowerAnimationObj.mRemove = true;
        }
        GameObject obj = GameObject.Instantiate(Resources.Load("PowerAnimation/PowerAnimationPanel", typeof(GameObject))) as GameObject;
        obj.transform.parent = this.transform;
        obj.transform.localPosition = new Vector3(0, -160, 0);
        obj.transform.localScale = Vector3.one;
        PowerAnimationObj = obj.GetComponent<PowerAnimation>();
        obj.GetComponent<UIPanel>().depth = 12;
        PowerAnimationObj.Init(beforezdl, ((InterGhost)Global.mInterClient.mMainCharacter).mAllce);
    }

    /// <summary>
    /// Clearing OldCharPoint first means a later SetParam sees an empty string and closes at once
    /// instead of replaying old values. This needs _UIMsgReceive to be set already.
    /// </summary>
    public void On_Destroy()
    {
		_UIMsgReceive.OldCharPoint = string.Empty;
        PowerAnimationObj = null;
        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
		_UIMsgReceive._xmlDataParse.StartToGetTask();
    }
    void SetJiPos()
    {
        // x equals the label's width, which puts the suffix right after the level text; y stays at
        // -4.
        AfterJi.localPosition = new Vector3(AfterLevel.width, -4, 0);
    }
}
