/*
 * Keeps a list of effects, starts each one as it is added, forwards tick updates to all of them,
 * and tears them all down before emptying the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayEffectManager
{
	private List<DisplayEffect> mEffects = new List<DisplayEffect>();

	void Start ()
	{
		
	}

    public void DestroyTheEnd()
    {
        foreach (DisplayEffect em in mEffects)
        {
            em.DestroyTheEnd();
        }

        mEffects.Clear();
    }

	public void TheNewUpdate(int tick)
	{
        // An effect must not add to or remove from this list during the loop, or the foreach
        // throws.
        foreach (DisplayEffect em in mEffects)
        {
            em.TheNewUpdate(tick);
        }
	}

	public void AddEffect(DisplayEffect Eff)
	{
		mEffects.Add(Eff);
		// Each effect is started as soon as it is added; there is no separate start pass.
		Eff.start();
	}
}
