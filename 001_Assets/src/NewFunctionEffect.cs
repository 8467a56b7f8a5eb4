/*
 * Each frame moves the panel's alpha toward 1 or 0, depending on PanelStat, by FadeSpeed per real
 * second; with FadeSpeed 2, a full fade takes half a second.
 */
using UnityEngine;

// 新功能开启特效面板: In 时淡入, Out 时淡出 (ShortcutBarController 切换状态)
public class NewFunctionEffect : MonoBehaviour
{
	public enum NewFunctionEffectEnum
	{
		In,
		Out,
	}

	public NewFunctionEffectEnum PanelStat = NewFunctionEffectEnum.In;
	public AudioClip NewFunctionAudio;		//新功能开启的音效
	public UIPanel MyPanel;
	public float FadeSpeed = 2f;			//每秒透明度变化

	void Update()
	{
		float step = FadeSpeed * Time.deltaTime / Time.timeScale;
		if(PanelStat == NewFunctionEffectEnum.In)
		{
			if(MyPanel.alpha < 1f) MyPanel.alpha = Mathf.Min(1f, MyPanel.alpha + step);
		}
		else
		{
			if(MyPanel.alpha > 0f) MyPanel.alpha = Mathf.Max(0f, MyPanel.alpha - step);
		}
	}
}
