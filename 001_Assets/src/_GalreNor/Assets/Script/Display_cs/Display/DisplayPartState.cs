/*
 * Component holding a player display object, an effect array and a matrix; DestroyTheEnd nulls the
 * player and effects references.
 */
using UnityEngine;

public class DisplayPartState : MonoBehaviour {
    public DisplayPartState(DisplayObjectPlayer avatar)
    {
        mPlayer = avatar;
    }

    public void DestroyTheEnd()
    {
        mPlayer = null;
        mEffects = null;
    }

    public void Render(Texture2D dest, int sx, int sy)
    {
    }

    public object[] mEffects;
    public DisplayObjectPlayer mPlayer;
    public Matrix4x4 mMat = new Matrix4x4();
}
