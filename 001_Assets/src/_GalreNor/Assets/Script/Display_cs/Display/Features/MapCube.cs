/*
 * SetTexture builds a fresh material from shader with the given texture and assigns it to this
 * renderer on every call.
 */
using UnityEngine;

public class MapCube : MonoBehaviour {

    public Shader shader;

    public void SetTexture(Texture2D texture)
    {
        Material m = new Material(shader);
        m.mainTexture = texture;
        GetComponent<Renderer>().material = m;
    }
}
