// Replacement for the uLink networking library: which peer this process is, the network clock and
// network views. There is no peer to send to: a view keeps each RPC it sends, so a run can read it.
using System.Collections.Generic;
using UnityEngine;

namespace uLink
{
	public static class Network
	{
		public static bool isServer;
		public static bool isClient;

		public static void Disconnect()
		{
			isServer = false;
			isClient = false;
		}
	}

	public static class NetworkTime
	{
		/// <summary>This machine's clock: the engine's time.</summary>
		public static double serverTime { get { return Time.time; } }
	}

	public struct NetworkViewID
	{
		public int id;

		public NetworkViewID(int id)
		{
			this.id = id;
		}
	}

	public struct NetworkPlayer
	{
		public static readonly NetworkPlayer server = new NetworkPlayer(0);

		public int id;

		public NetworkPlayer(int id)
		{
			this.id = id;
		}
	}

	public enum RPCMode
	{
		Others,
	}

	public class NetworkView : Component
	{
		public NetworkViewID viewID;
		public NetworkPlayer owner;

		/// <summary>The replacement's record of what this view sent: RPC name, target (RPCMode or NetworkPlayer) and arguments.</summary>
		public readonly List<(string rpcName, object target, object[] args)> sent = new List<(string, object, object[])>();

		public void RPC(string rpcName, RPCMode mode, params object[] args) { sent.Add((rpcName, mode, args)); }
		public void RPC(string rpcName, NetworkPlayer target, params object[] args) { sent.Add((rpcName, target, args)); }
		public void UnreliableRPC(string rpcName, RPCMode mode, params object[] args) { sent.Add((rpcName, mode, args)); }

		public static NetworkView Find(NetworkViewID viewID)
		{
			foreach (var gameObject in GameObject._scene)
			{
				var view = gameObject.GetComponent<NetworkView>();
				if (view && view.viewID.id == viewID.id)
				{
					return view;
				}
			}
			return null;
		}
	}
}

public static class NetworkViewExtensions
{
	public static uLink.NetworkView uLinkNetworkView(this GameObject gameObject)
	{
		return gameObject.GetComponent<uLink.NetworkView>();
	}
}
