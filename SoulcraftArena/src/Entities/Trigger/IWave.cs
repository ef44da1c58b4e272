using System.Collections.Generic;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Level;

namespace SoulcraftArena.Entities.Trigger
{
    /// <summary>
    /// A wave spawns its units once at spawn points and then reports its enemies and whether it is
    /// finished.
    /// </summary>
    public interface IWave : IXmlSavable
    {
        /// <summary>
        /// Lets callers check this before calling Spawn again, so the same wave is not spawned
        /// twice.
        /// </summary>
        bool HasSpawned { get; }

        /// <summary>
        /// Spawn units around a spawnpoint.
        /// </summary>
        void Spawn(SoulcraftLevel level, IList<SpawnPoint> spawnPointList);

        /// <summary>
        /// Return a list of all spawned enemies in the wave.
        /// </summary>
        IList<BaseEnemy> GetEnemies();

        /// <summary>
        /// Returns true when the wave is dead
        /// </summary>
        bool IsFinished();
    }
}
