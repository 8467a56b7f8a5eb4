/*
 * Applies one setting to every SortingLayerController in AllParticle. When SetLayer is true, each
 * gets the layer "Layer 1" and an update flag, and RenderQ is ignored. Otherwise each receives the
 * RenderQ value.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleRenderQ : MonoBehaviour
{
    public List<SortingLayerController> AllParticle = new List<SortingLayerController>();

    public void SetRenderQ(int RenderQ, bool SetLayer = false)
    {
        for (int i = AllParticle.Count - 1; i >= 0; i--)
        {
            if (SetLayer)
            {
                AllParticle[i].mLayer = "Layer 1";
                AllParticle[i].mUpdate = true;
            }
            else
            {
                AllParticle[i].SetRenderQueue(RenderQ);
            }
        }
    }
}
