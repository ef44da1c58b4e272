namespace Delta.Utilities.Helpers.Threading
{
    /// <summary>Command.</summary>
    public class Command<T>
    {
        /// <summary>Gets or sets the command type.</summary>
        public T Type { get; set; }

        /// <summary>Initializes a new instance of the Delta.Utilities.Helpers.Threading.Command class.</summary>
        public Command(T type)
        {
            // Type identifies the command; subclasses add parameters on top of it.
            Type = type;
        }
    }
}
