namespace SoulcraftArena
{
    using Delta.Platforms.MonoDroid;

    /// <summary> The launcher for the GameApp. </summary>
    public class AndroidLauncher : MonoDroidMainStarter
    {
        /// <summary> Launches the application via the Main method. </summary>
        public override void StartMainMethod()
        {
            // The game's main routine is started with an empty argument list.
            Program.Main(new string[0]);
        }
    }
}
