/*
 * Passes the camera's finished frame through material before it reaches the destination texture.
 */
using UnityEngine;

public class DrunkImageRender : MonoBehaviour
{
    public Material material;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
