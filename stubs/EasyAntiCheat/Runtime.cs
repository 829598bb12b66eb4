// Stand-in for the Easy Anti-Cheat client runtime, which can't be had here. It loads nothing: Initialize
// reports its progress and a successful load, and ChangeState (the stand-in's own call) raises a state
// change as the service would.
using System;

namespace EasyAntiCheat.Client
{
	public enum LoadResult
	{
		Success,
		Failure,
	}

	public enum StateChangeType
	{
		Action,
		ServerReconnection,
	}

	public enum ConnectionStatus
	{
		Connected,
		Lost,
		TimedOut,
	}

	public class LoadProgressEventArgs : EventArgs
	{
		public float Progress;
	}

	public class LoadCompletedEventArgs : EventArgs
	{
		public LoadResult Status;
		public string Message;
	}

	public class StateChangedEventArgs : EventArgs
	{
		public StateChangeType Type;
		public string Message;
	}

	public class RuntimeConnection
	{
		public ConnectionStatus Status;
		public string StatusMessage;
	}

	public static class Runtime
	{
		private static EventHandler<StateChangedEventArgs> _stateChanged;

		public static byte[] UserToken;
		public static readonly RuntimeConnection Connection = new RuntimeConnection();

		public static void Initialize(EventHandler<LoadCompletedEventArgs> completed, EventHandler<LoadProgressEventArgs> progress, EventHandler<StateChangedEventArgs> stateChanged)
		{
			_stateChanged = stateChanged;
			for (var step = 1; step <= 4; step++)
			{
				progress(null, new LoadProgressEventArgs { Progress = step / 4f });
			}
			completed(null, new LoadCompletedEventArgs { Status = LoadResult.Success, Message = "Runtime stand-in loaded" });
		}

		public static void Release()
		{
			_stateChanged = null;
			UserToken = null;
		}

		/// <summary>The stand-in's call: raises a state change to the handler given to Initialize.</summary>
		public static void ChangeState(StateChangeType type, string message)
		{
			if (_stateChanged != null)
			{
				_stateChanged(null, new StateChangedEventArgs { Type = type, Message = message });
			}
		}
	}
}
