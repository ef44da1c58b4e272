/*
 * Two texture filter modes, Nearest as 0 and Linear as 1.
 */
namespace Delta.Utilities.Datatypes.Graphics
{
    // http://stackoverflow.com/questions/2798886/differenece-between-gl-nearest-and-gl-linear
    public enum TextureFilterMode
    {
        Nearest,
        Linear
    }
}
