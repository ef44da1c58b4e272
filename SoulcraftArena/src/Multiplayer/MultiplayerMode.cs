/*
 * Whether the game runs single-player, as a server or as a client.
 */
using System;



namespace SoulcraftArena.Multiplayer
{
    public enum MultiplayerMode
    {
        Single,
        Server,
        Client,
    }
}
