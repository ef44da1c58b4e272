/*
 * Holds a user id, name and hero id with a UTC creation time; TimeCreated can also be reassigned
 * within the same assembly.
 */
using System;
using Delta.Engine;
using Delta.Engine.Events;
using Delta.Multimedia;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using SoulcraftArena.Authentication;
using Button = Delta.UserInterface.Controls.Button;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Social
{
    public class Inconnu
    {
        public long UserId { get; private set; }
        public string UserName { get; private set; }
        public int HeroId { get; private set; }
        public DateTime TimeCreated { get; internal set; }

        public Inconnu(long userId, string userName, int heroId)
        {
            UserId = userId;
            UserName = userName;
            HeroId = heroId;
            // Stored in UTC, so comparing it with other DateTime.UtcNow values does not depend on
            // the local time zone.
            TimeCreated = DateTime.UtcNow;
        }
    }
}
