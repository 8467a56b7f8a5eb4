/*
 * Wires up the attack-mode panel that LeftTopController.ShowModePanel instantiates. Init is called
 * there after instantiation and points all six mode buttons at the top-left panel so their
 * messages go there.
 */
using UnityEngine;

public class LeftTopOther : MonoBehaviour {

    public LeftTopSendMsg AllButton;
    public LeftTopSendMsg CampButton;
    public LeftTopSendMsg Evilutton;
    public LeftTopSendMsg Guildutton;
    public LeftTopSendMsg PeaceButton;
    public LeftTopSendMsg TeamButton;
    public GameObject leftTop_Panel;
   
   
    public void Init()
    {
        AllButton.Target = leftTop_Panel;
        CampButton.Target = leftTop_Panel;
        Evilutton.Target = leftTop_Panel;
        Guildutton.Target = leftTop_Panel;
        PeaceButton.Target = leftTop_Panel;
        TeamButton.Target = leftTop_Panel;
    }

    private void ClickSound()
    {
        Global.OpenCloseSound();
    }
 }
