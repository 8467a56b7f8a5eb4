/*
 * Shows a texture on this object's renderer with the configured shader. It reuses the renderer's
 * current material when one exists and creates a new material otherwise.
 */
using UnityEngine;

public class MmsMap : MonoBehaviour {

    public Shader shader;

    public void SetTexture(Texture texture)
    {
        if (GetComponent<Renderer>().material != null)
        {
            GetComponent<Renderer>().material.shader = shader;
            GetComponent<Renderer>().material.mainTexture = texture;
        }
        else
        {
            Material m = new Material(shader);
            m.mainTexture = texture;
            GetComponent<Renderer>().material = m;
        }
    }
}
