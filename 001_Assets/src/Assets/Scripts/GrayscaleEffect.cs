/*
 * Finds the grayscale shader by name when none is assigned, builds a material from it when the
 * component is enabled, and destroys that material when it is disabled, so each enable-disable
 * cycle owns one material.
 */
using UnityEngine;

/// <summary>
/// 摄像机灰度特效: 死亡时 UIMsgReceive 启用 (REVIVALPANEL_GRAY), 复活时关掉 (REVIVALPANEL_RECOVERY).
/// 启用时用灰度 shader 的材质渲染画面
/// </summary>
public class GrayscaleEffect : MonoBehaviour
{
    public Shader shader;

    private Material mMaterial;

    void OnEnable()
    {
        if (shader == null)
        {
            shader = Shader.Find("Hidden/Grayscale Effect");
        }
        if (mMaterial == null && shader != null)
        {
            mMaterial = new Material(shader);
        }
    }

    void OnDisable()
    {
        if (mMaterial != null)
        {
            DestroyImmediate(mMaterial);
            mMaterial = null;
        }
    }
}
