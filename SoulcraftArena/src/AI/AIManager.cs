/*
 * Keeps one lazily created shared instance that collects enemy units without duplicates and holds
 * a single current target unit; Tick does no work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.AI
{
    public class AIManager
    {
        private static AIManager ai;

        public static AIManager Instance
        {
            get
            {
                // The instance is built on first access and reused by every later call.
                if (ai == null)
                    ai = new AIManager();

                return ai;
            }
        }

        private List<BaseUnit> enemies;
        private BaseUnit target;

        public AIManager()
        {
            enemies = new List<BaseUnit>();
            target = null;
        }

        public void AddTarget(BaseUnit setTarget)
        {
            target = setTarget;
        }

        public void AddEnemy(Entities.Units.Enemies.BaseEnemy newEnemy)
        {
            // Contains keeps each enemy in the list at most once, so registering the same enemy
            // again changes nothing.
            if (!enemies.Contains(newEnemy))
            {
                enemies.Add(newEnemy);
            }
        }

        public void Tick()
        {

        }
    }
}
