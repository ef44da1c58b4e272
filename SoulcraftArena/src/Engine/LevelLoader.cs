/*
 * Caches levels by name: the first CreateLevel call for a name constructs and stores a Level, and
 * later calls return that same instance.
 */
using System.Collections.Generic;
using Delta.Rendering.Models;

namespace SoulcraftArena.Engine
{
    using Level = Delta.Rendering.Models.Level;
    public class LevelLoader
    {
        #region Fields

        /// <summary>
        /// Keys are compared exactly, so names differing only in letter case get separate levels.
        /// </summary>
        static Dictionary<string, Level> levelMap = new Dictionary<string, Level>();

        #endregion

        #region Methods

        public static Level CreateLevel(string levelName)
        {
            Level level;
            if (levelMap.TryGetValue(levelName, out level))
                return level;

            level = new Level(levelName);
            levelMap.Add(levelName, level);
            
            return level;
        }
        #endregion
    }
}
