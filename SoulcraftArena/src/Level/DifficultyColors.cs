using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Level
{
    /// <summary>
    /// Hält alle Farben die den Schwierigeitsgrad darstellen.
    /// </summary>
    internal struct DifficultyColors
    {
        /// <summary>
        /// Einfach ist weiß gewählt worden.
        /// </summary>
        public static readonly Color Easy = new Color(1, 1, 1, 1);

        /// <summary>
        /// Mittel ist grün gewählt worden.
        /// </summary>
        public static readonly Color Medium = new Color(0.105f, 0.902f, 0.000f, 1.0f);

        /// <summary>
        /// Schwer ist gelb gewählt worden.
        /// </summary>
        public static readonly Color Hard = new Color(1, 0.925f, 0.098f, 1);

        /// <summary>
        /// Sehr Schwer ist orange gewählt worden.
        /// </summary>
        public static readonly Color VeryHard = new Color(1, 0.494f, 0.000f, 1.0f);

        /// <summary>
        /// Unmöglich ist rot gewählt worden.
        /// </summary>
        public static readonly Color Insane = new Color(0.99f, 0.25f, 0.133f, 1);


        /// <summary>
        /// Gibt die Farbe auf Grund eines Schwierigkeitsgrades zurück.
        /// </summary>
        /// <param name="difficulty">Der Schwierigkeitsgrad.</param>
        /// <returns>Die Farbe des Schwierigkeitsgrades.</returns>
        public static Color GetColorByDifficulty(DifficultyType difficulty)
        {
            // Tutorial shares the Easy colour, and any value not listed here also falls back to
            // Easy, so a new difficulty shows white until it gets its own case.
            switch (difficulty)
            {
                case DifficultyType.Tutorial:
                case DifficultyType.Easy:
                    return Easy;
                case DifficultyType.Medium:
                    return Medium;
                case DifficultyType.Hard:
                    return Hard;
                case DifficultyType.VeryHard:
                    return VeryHard;
                case DifficultyType.Insane:
                    return Insane;
                default:
                    return Easy;
            }
        }
    }
}
