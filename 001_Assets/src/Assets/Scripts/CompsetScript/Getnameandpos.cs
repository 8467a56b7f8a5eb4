/*
 * Plain data holder for a name, a state text and an x/y position.
 */
using UnityEngine;

public class Getnameandpos {
    public string name= "";
    public string state = "";
    public float xpos;
    public float ypos;
}
