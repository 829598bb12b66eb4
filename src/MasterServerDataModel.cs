/*
 * Data contracts exchanged with the master server: game listings and server lists, results of
 * creating and joining games, heartbeat replies and change log text. The types only carry values
 * and have no behaviour.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// This is all the classes used for the master server
/// </summary>
public class MasterServerDataModel
{
	/// <summary>
	/// Values are bit-style, with None as 0, so an int of 0 means no flags.
	/// </summary>
	public enum PlayerJoinFlags
	{
		None	= 0,
		Admin	= 1,
	}

	/// <summary>
	/// One listed game server: its two GUIDs, creation and last heartbeat times, address and port,
	/// map, mode, tag, password flag, player counts and server version.
	/// </summary>
	public class GameRecord
	{
		public Guid GameId { get; set; }
		public Guid PublicGameId { get; set; }
		public DateTime CreatedOn { get; set; }
		public DateTime LastHeartBeat { get; set; }
		public string Name { get; set; }
		public int MaxPlayers { get; set; }
		public int Port { get; set; }
		public string Map { get; set; }
		public int Mode { get; set; }
		public int Tag { get; set; }
		public bool HasPassword { get; set; }
		public string IpAddress { get; set; }
		public int CurrentPlayers { get; set; }
		public int ServerVersion { get; set; }
	}
	
	public class CreateGameResult
	{
		public GameRecord Game { get; set; }
		public bool Success { get; set; }
		public string Message { get; set; }
	}
	
	public class ChangeLogData
	{
		public string Data;
	}
	
	public class PlayerJoinGameResult
	{
		public Guid PlayerId { get; set; }
		public Guid GameId { get; set; }
		public bool Success { get; set; }
		public bool PlayerInGame { get; set; }
		public string Message { get; set; }
		/// <summary>
		/// Kept as a plain int, so callers compare it against PlayerJoinFlags values themselves.
		/// </summary>
		public int Flags { get; set; }
	}
	
	public class HeartBeatResult
	{
		public bool Success { get; set; }
		public string Message { get; set; }
		/// <summary>
		/// Player GUIDs in KickList and command strings in CommandList travel back with each
		/// heartbeat reply.
		/// </summary>
		public List<Guid> KickList { get; set; }
		public List<string> CommandList { get; set; }
	}

	public class ServerListInfo
	{
		public List<GameRecord> Games;
	}
}
