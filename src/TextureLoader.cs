using UnityEngine;

/// <summary>
/// Puts a Resources texture on a UITexture, with the shader its type needs.
/// </summary>
public static class TextureLoader
{
    public static void Load(UITexture tex, string path, SharderType shaderType = SharderType.InvaildType, Texture alphaTex = null, bool isPixelPerfect = true)
    {
        tex.mainTexture = Resources.Load(path, typeof(Texture2D)) as Texture;
        if (shaderType == SharderType.TransparentColored)
        {
            tex.shader = Shader.Find("Unlit/Transparent Colored");
        }
        else if (shaderType == SharderType.EtcAlpha1)
        {
            // ETC1 has no alpha channel, so the alpha comes from a second texture.
            tex.shader = Shader.Find("Unlit/Transparent Colored ETC1");
            tex.alphaTexture = alphaTex;
        }
        if (isPixelPerfect)
        {
            tex.MakePixelPerfect();
        }
    }
}
