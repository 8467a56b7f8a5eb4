/*
 * Loops a four-frame flag sprite on an NPC, naming frames by a prefix plus 0 to 3. npcFlagAccept
 * or npcFlagComlete picks the prefix and shows the object. Disabling the object clears the prefix,
 * which idles Update until one of those methods is called again.
 */
using UnityEngine;

public class npcflag : MonoBehaviour
{

    public tk2dSprite flag;
    float time;
    public float frameTime;
    int frameLimit;
    string name;
    int cur = 0;
	// Use this for initialization
	void Start ()
    {
        flag = gameObject.GetComponent<tk2dSprite>();
        time = 0f;
        frameLimit = 3;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        time += Time.deltaTime / Time.timeScale;
        if (time < frameTime)
        {
            return;
        }
        // Subtracting frameTime keeps the leftover time, so frame pacing doesn't drift.
        time -= frameTime;
        cur++;
        if (cur > frameLimit)
        {
            cur = 0;
        }
        flag.SetSprite(name + cur);
	}
    public void npcFlagAccept()
    {
        name = "npctaskaccept";
        cur = 0;
        flag.SetSprite(name + cur);
        gameObject.SetActive(true);
    }
    public void npcFlagComlete()
    {
        name = "npctaskcomplete";
        cur = 0;
        flag.SetSprite(name + cur);
        gameObject.SetActive(true);
    }
    void  OnDisable()
    {
        name = string.Empty;

    }
}
