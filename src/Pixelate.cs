/*
 * Passes every rendered camera image through effectMaterial, in edit mode as well as play mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class Pixelate : MonoBehaviour
{    
    public Material effectMaterial;

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, effectMaterial);    
    }
}
