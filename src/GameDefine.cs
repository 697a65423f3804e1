/// <summary>
/// Engine constants.
/// </summary>
public static class GameDefine
{
    /// <summary>
    /// Unity's render queue of transparent geometry.
    /// </summary>
    public const int RENDER_3000 = 3000;
}
