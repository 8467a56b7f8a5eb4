/*
 * Applies mLayer and mRenderQueue to the attached Renderer on Start when mInitData is set. It
 * applies them again once whenever mUpdate becomes true, clearing the flag.
 */
using UnityEngine;

public class SortingLayerController : MonoBehaviour {

    public bool mUpdate;
    public string mLayer = "default";
    public int mRenderQueue = 3000;
    public bool mInitData = true;

    void Start()
    {
        if (this.mInitData)
        {
            this.Init();
        }
    }

    void Update()
    {
        if (this.mUpdate)
        {
            this.mUpdate = false;
            Init();
        }
    }

    private void Init()
    {
        base.GetComponent<Renderer>().sortingLayerName = this.mLayer;
        // Renderer.material gives this renderer its own material instance, so the queue change
        // doesn't touch other users of the shared material.
        base.GetComponent<Renderer>().material.renderQueue = this.mRenderQueue;
    }

    public void SetRenderQueue(int renderQueue)
    {
        base.GetComponent<Renderer>().material.renderQueue = renderQueue;
    }

    public void SetRenderLayer(string layer)
    {
        base.GetComponent<Renderer>().sortingLayerName = layer;
    }
}
