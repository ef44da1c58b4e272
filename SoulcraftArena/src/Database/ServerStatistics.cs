/*
 * Holds lobby and game server counts and writes them to, or reads them from, a binary stream led
 * by a version number.
 */
using System;
using System.IO;

namespace SoulcraftArena.Database
{
  public class ServerStatistics
  {
    public const int Version = 2;
    
    public int TotalPlayerCount;
    
    public int PlayersInGame;
    
    public int PlayersInGame2vs2;
    
    public int PlayersInGame3vs3;
    
    public int PlayersInGame4vs4;
    
    public int PlayersInGame5vs5;
    
    public int TotalGameServers;
    
    public int GameServers2vs2;
    
    public int GameServers3vs3;
    
    public int GameServers4vs4;
    
    public int GameServers5vs5;
    
    public int PlayersInLobby
    {
      // Example: 120 players in total with 80 in games gives 40 in the lobby.
      get { return TotalPlayerCount - PlayersInGame; }
    }
    
    public ServerStatistics()
    {
    }
    
    public void WriteToStream(BinaryWriter writer)
    {
      //! change Version for changes!
      writer.Write(Version);
      // The five counts written first are the only ones a version 1 stream holds; the 3vs3, 4vs4
      // and 5vs5 counts follow, so readers of either version find the common fields at the same
      // positions.
      writer.Write(TotalPlayerCount);
      writer.Write(PlayersInGame);
      writer.Write(PlayersInGame2vs2);
      writer.Write(TotalGameServers);
      writer.Write(GameServers2vs2);
      writer.Write(PlayersInGame3vs3);
      writer.Write(PlayersInGame4vs4);
      writer.Write(PlayersInGame5vs5);
      writer.Write(GameServers3vs3);
      writer.Write(GameServers4vs4);
      writer.Write(GameServers5vs5);
    }
    
    public void ReadFromStream(BinaryReader reader)
    {
      int version = reader.ReadInt32();
      TotalPlayerCount = reader.ReadInt32();
      PlayersInGame = reader.ReadInt32();
      PlayersInGame2vs2 = reader.ReadInt32();
      TotalGameServers = reader.ReadInt32();
      GameServers2vs2 = reader.ReadInt32();

      // load new information
      if (version > 1)
      {
        // For a version 1 stream these six fields are not read and keep their current values, zero
        // on a new instance.
        PlayersInGame3vs3 = reader.ReadInt32();
        PlayersInGame4vs4 = reader.ReadInt32();
        PlayersInGame5vs5 = reader.ReadInt32();
        GameServers3vs3 = reader.ReadInt32();
        GameServers4vs4 = reader.ReadInt32();
        GameServers5vs5 = reader.ReadInt32();
      }
      
    }
  }
}
