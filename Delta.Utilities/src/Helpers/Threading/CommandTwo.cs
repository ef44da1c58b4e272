namespace Delta.Utilities.Helpers.Threading
{
    /// <summary>Command with two parameters.</summary>
    /// <typeparam name="T">The command type.</typeparam>
    /// <typeparam name="K">The command parameter type for param 1.</typeparam>
    /// <typeparam name="S">The command parameter type for param 2.</typeparam>
    public class CommandTwo<T, K, S> : CommandOne<T, K>
    {
        /// <summary>
        /// Second parameter; Type and Param1 come from the base classes.
        /// </summary>
        public S Param2{ get; set; }

        /// <summary>
        /// Type and the first parameter go up the chain, so all three values are set.
        /// </summary>
        public CommandTwo (T type, K param1, S param2)
            : base( type, param1)
        { 
            Param2 = param2;
        }
    }
}
