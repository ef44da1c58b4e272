namespace Delta.Utilities.Datatypes.Graphics
{
    /// <summary>
    /// Declaration order fixes each mode's integer value, starting at Opaque = 0.
    /// </summary>
    public enum BlendMode
    {
        // Blending Functions (www.nehe.gamedev.net/tutorials/blending/)
        Opaque,
        AlphaTest,
        Translucency,
        Additive,
        Subtractive,
        LightEffect /* Define Target Color, One Minus Target Color */
    }
}
