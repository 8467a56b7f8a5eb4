// Stand-in for NGUI's UISlider, lets the project's code run here: a progress bar the player drags.
public class UISlider : UIProgressBar
{
	// the NGUI 2 name of value
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
