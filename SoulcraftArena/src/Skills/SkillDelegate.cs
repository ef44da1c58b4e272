/*
 * Delegate that takes an ActiveSkill and returns a Boolean.
 */
using System;

namespace SoulcraftArena.Skills
{
    public delegate Boolean SkillDelegate(ActiveSkill skill);
}
