// Stand-in for NGUI's UIDrawCall, lets the project's code run here: only its clipping modes.
public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}
