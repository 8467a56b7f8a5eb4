/*
 * Holds a network client and a main display object handed to its constructor. DestroyTheEnd drops
 * both references, after which the component keeps neither of them.
 */
using GarteRel;
using UnityEngine;

public class DisplaySender : MonoBehaviour{
    public DisplaySender(InterMsg.InterClient ic, DisplayGameObjectMain avatar)
    {
        mInterClient = ic;
        mPlayer = avatar;
    }

    public void DestroyTheEnd()
    {
        mPlayer = null;
        mInterClient = null;
    }

    private void processPlayerWalk()
    {
    }
    private void processPlayerSlowWalk()
    {

    }

    private void processPlayerRun()
    {
    }

    private void processPlayerTurn()
    {

    }

    private DisplayGameObjectMain mPlayer;

    private InterMsg.InterClient mInterClient;

    private int checktimes = 0;

    private int checkx = 0;

    private int checky = 0;
}
