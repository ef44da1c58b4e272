namespace Delta.Utilities.Helpers.Threading
{
    /// <summary>Command with one parameter.</summary>
    /// <typeparam name="T">The command type.</typeparam>
    /// <typeparam name="K">The command parameter type for param 1.</typeparam>
    public class CommandOne<T, K> : Command<T>
    {
        /// <summary>
        /// First parameter, carried alongside the command type.
        /// </summary>
        public K Param1{ get; set; }

        public CommandOne(T type, K param1)
            : base(type)
        { 
            Param1 = param1;
        }
    }
}
