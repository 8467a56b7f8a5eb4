/*
 * Plays a four-frame sprite loop every 0.08 s of unscaled time for five rounds, then hides the
 * sprite for 3 s and starts again from frame 1.
 */
using UnityEngine;

public class ActivityMovies : MonoBehaviour
{
    private bool isMovies;
    public UISprite sp;
    private float moviesTime;
    private float stopTime;
    private int ringCount;

    private int count = 1;
    // Use this for initialization
    void Start()
    {
        isMovies = true;
        // The integer Range excludes 5, so the first round starts on a random frame from 1 to 4
        // and is shorter than later rounds.
        count = UnityEngine.Random.Range(1, 5);
    }

    void FixedUpdate()
    {
        if (isMovies)
        {
            moviesTime += 1.0f / Time.timeScale*Time.deltaTime;
            if (moviesTime > 0.08f)    //0.08
            {
                moviesTime = 0;
                sp.spriteName = "attack-12_" + count.ToString();
                count++;
                // Frame 4 has just been shown, so one round is complete; the fifth round hides the
                // sprite and switches to the pause timer.
                if (count >= 5)
                {
                    ringCount++;
                    if (ringCount == 5)
                    {
                        isMovies = false;
                        sp.enabled = false;
                    }
                    else
                    {
                        count = 1;
                    }

                }
            }
        }
        else
        {
            stopTime += 1.0f / Time.timeScale*Time.deltaTime;
            if (stopTime >= 3f)
            {
                ringCount = 0;
                stopTime = 0f;
                isMovies = true;
                count = 1;
                sp.enabled = true;
            }
        }
    }

}
