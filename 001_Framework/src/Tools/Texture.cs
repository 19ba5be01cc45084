/*
 * Makes a CPU-readable copy of a texture by blitting it into a temporary render texture and
 * reading the pixels back into a new Texture2D. The previously active render texture is restored
 * and the temporary one released before the copy is returned. The new texture is not kept here, so
 * the caller has to hold on to it.
 */
using UnityEngine;

namespace Framework.Tools
{
    public static class Texture
    {
        public static Texture2D DuplicateAsWritabelReadable(Texture2D source)
        {
            // Linear read/write means no sRGB conversion is applied to the render texture.
            RenderTexture renderTexture = RenderTexture.GetTemporary(source.width, source.height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
            Graphics.Blit(source, renderTexture);
            
            RenderTexture prevRenderTexture = RenderTexture.active;
            // ReadPixels reads from the active render texture, so the temporary one has to be made
            // active first.
            RenderTexture.active = renderTexture;
            

            Texture2D writableTexture = new Texture2D(source.width, source.height);
            writableTexture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            // Apply uploads the read pixels to the GPU so the copy can also be rendered.
            writableTexture.Apply();
        
            RenderTexture.active = prevRenderTexture;
            RenderTexture.ReleaseTemporary(renderTexture);

            return writableTexture;
        }
    }
}
