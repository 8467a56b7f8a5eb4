/*
 * Keeps at most one arrow from the arrows list active: ShowArrow(index) enables that arrow and
 * disables the rest, toggling only those whose state differs, and an out-of-range index hides them
 * all; HideAll disables every arrow.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowControl : MonoBehaviour 
{
    public List<GameObject> arrows;

    private void ShowArrow(int index)
    {
        for (int i = 0; i < arrows.Count; ++i)
        {
			if(i == index)
			{
	            if (!arrows [i].activeSelf)
	            {
	                arrows [i].SetActive (true);
	            }
			}
			else
			{
				if (arrows [i].activeSelf)
				{
					arrows [i].SetActive (false);
				}
			}
        }
    }

    private void HideAll() 
	{
		foreach(var iter in arrows)
		{
            iter.SetActive (false);
        }
    }
}
