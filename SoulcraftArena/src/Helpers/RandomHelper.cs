/*
 * Picks a random position in the XY plane around a start point, at a random distance between two
 * radii; the single-radius overload uses a minimum of zero.
 */
using System;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Helpers
{
    public static class RandomHelper
    {
        public static Vector GetRandomPosition2D(Vector startPosition, float radiusOffset)
        {
            return GetRandomPosition2D(startPosition, 0, radiusOffset);
        }
        public static Vector GetRandomPosition2D(Vector startPosition, float minRadiusOffset, float maxRadiusOffset)
        {
            var spawnDirection = new Vector(
                Delta.Utilities.Helpers.RandomHelper.RandomFloat(-1f, 1f),
                Delta.Utilities.Helpers.RandomHelper.RandomFloat(-1f, 1f), 0f);
            // Normalizing makes the direction unit length, so the offset length equals
            // spawnRadius; Z stays zero, so the start Z is kept.
            spawnDirection.Normalize();
            var spawnRadius = Delta.Utilities.Helpers.RandomHelper.RandomFloat(minRadiusOffset, maxRadiusOffset);
            return startPosition + spawnDirection * spawnRadius;
        }
    }
}
