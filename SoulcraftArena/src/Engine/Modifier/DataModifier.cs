namespace SoulcraftArena.Engine.Modifier
{
    /// <summary>
    /// Generic interface to modify data.
    /// </summary>
    public interface DataModifier<T>
    {
        T Modify(T data);
    }
}
