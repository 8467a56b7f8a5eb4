/*
 * Fills the spirit panel's fixed labels once, in Start, with Chinese text: the six attribute
 * names, the owned-amount caption, the help title and its numbered help body, the level and point
 * captions of the description panel, and the buy panel's not-enough message. Every label field
 * must be assigned in the Inspector, because each one is written without a null check.
 */
using UnityEngine;

public class SpiritTextShow : MonoBehaviour
{
     public UILabel spiritATNLabel;
	 public UILabel spiritINTLabel;
	 public UILabel spiritTITLabel;
	 public UILabel spiritDEFLabel;
	 public UILabel spiritRESLabel;
	 public UILabel spiritLIFELabel;

	 public UILabel curHasLabel;
	 public UILabel spiritHelpTitle;
	 public UILabel spiritHelpContent;

	 public UILabel descPanelCurLevel;
	 public UILabel descPanelNextLevel;
	 public UILabel descPanelLevel1;
	 public UILabel descPanelLevel2;
	 public UILabel descPanelDian1;
	 public UILabel descPanelDian2;
	 
	 public UILabel buyPanelNotEnough;
	 
	
	void Start () {
		InitializeCharacter();
	}
	
  private void InitializeCharacter(){
		
		//属性
	    spiritATNLabel.text = "物攻";
		spiritINTLabel.text = "魔攻";
		spiritTITLabel.text = "道攻";			
		spiritDEFLabel.text = "物防";
		spiritRESLabel.text = "魔防";
		spiritLIFELabel.text = "生命";
		curHasLabel.text    = "当前拥有";
		
		//帮助
		spiritHelpTitle.text   = "元神境界帮助说明";
		// The \n sequences break the NGUI label into lines, and the indented last line continues
		// rule 5.
		spiritHelpContent.text = "1.选中元神属性球,点击提升可提升属性.\n2.境界等级越高获得的属性加成越高!\n3.元神境界等级为境界中最低的一项.\n4.元神境界等级决定你所能穿戴的元神装备.\n5.最大可拥有神识值存量为100000000点，\n   超过上限值的神识点无法被获得.";

		descPanelCurLevel.text = "当前等级:";
		descPanelNextLevel.text = "下一等级:";
		descPanelLevel1.text    = "级";
		descPanelLevel2.text    = "级";
		descPanelDian1.text     = "点";
        descPanelDian2.text     = "点";
		buyPanelNotEnough.text  = "您的神识点或金币不足";
		
   }
   
   
	

}
