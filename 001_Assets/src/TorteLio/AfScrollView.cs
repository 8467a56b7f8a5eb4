/*
 * Drags a panel sideways with the pointer. Press anchors a plane through the touch point, and Drag
 * raycasts each touch onto that plane, keeping only the local x movement. MoveAbsolute turns that
 * movement into a local offset for MoveRelative, which shifts the transform and offsets the
 * panel's clip offset by the opposite amount. Start must run first, because it caches the
 * transform and the panel.
 */
using UnityEngine;

public class AfScrollView : MonoBehaviour
{
	protected Vector3 mLastPos;
  	protected Plane mPlane;

	protected Transform mTrans;
 	protected UIPanel mPanel;
	
    /** 
     * Use this for initialization 
     */
	void Start ()
	{
		mLastPos = UICamera.lastWorldPosition;
		
		mTrans = transform;
		mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);
		mPanel = GetComponent<UIPanel>();
	}

    public void UpdateOffset(int xoffset)
    {
        transform.localPosition = new Vector3(transform.localPosition.x + xoffset,
                                              transform.localPosition.y, 0);
    }

	public void Press(bool press)
    {
		if (press)
        {
            mLastPos = UICamera.lastWorldPosition;
			var temp = mTrans.rotation * Vector3.back;
            mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);
        }
        else
        {}
    }
   
    public void Drag ()
    {
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
        float dist = 0f;

        if (mPlane.Raycast(ray, out dist))
        {
            Vector3 currentPos = ray.GetPoint(dist);
            Vector3 offset = currentPos - mLastPos;
            mLastPos = currentPos;

            if (offset.x != 0f || offset.y != 0f || offset.z != 0f)
            {
                // Only the local x part of the movement is kept: y and z are set to zero in local
                // space, then the result is converted back to world space.
                offset = mTrans.InverseTransformDirection(offset);
                offset.y = 0;
                offset.z = 0;
                offset = mTrans.TransformDirection(offset);
            }
            MoveAbsolute(offset);
        }
    }
   
    public void MoveAbsolute (Vector3 absolute)
    {
        Vector3 a = mTrans.InverseTransformPoint(absolute);
        // Subtracting the mapped origin removes the position part, so the vector is converted as a
        // direction.
        Vector3 b = mTrans.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }


   
    public virtual void MoveRelative (Vector3 relative)
    {
        mTrans.localPosition += relative;

        Vector2 co = mPanel.clipOffset;
        // The clip offset moves opposite to the transform; for example, a move of +10 on x lowers
        // the clip offset x by 10.
        co.x -= relative.x;
        co.y -= relative.y;
        mPanel.clipOffset = co;
    }
}
