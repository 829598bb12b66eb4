/*
 * Starts the Easy Anti-Cheat client runtime and routes its callbacks into the game. Load progress
 * feeds the game manager's loading progress, and load completion stores and logs Result and
 * ResultMessage. An Action state change disconnects, shows a violation prompt and clears the
 * loading text. Reconnection events log lost or timed-out connections. StartInit must run before
 * any callback, the runtime is released on application quit, and Authenticate passes a user token
 * to the runtime.
 */
using System;
using UnityEngine;
using EasyAntiCheat.Client;
using System.Text;

public class EACClientManager : Singleton<EACClientManager> 
{
	/// <summary>
	/// Nullable, so null means the load has not completed yet.
	/// </summary>
	public LoadResult? Result;
    public string ResultMessage;

    public void StartInit()
	{
		Runtime.Initialize(OnLoadCompleted, OnLoadProgress, OnStateChanged);
    }

	void OnApplicationQuit()
	{
		Runtime.Release();
	}

	void OnLoadProgress(System.Object sender, LoadProgressEventArgs eventArgs)
	{
		Singleton<GameManager>.Instance.LoadingProgress = eventArgs.Progress;
	}

	void OnLoadCompleted(System.Object sender, LoadCompletedEventArgs eventArgs)
	{
		Result = eventArgs.Status;
        ResultMessage = eventArgs.Message;

		switch (eventArgs.Status)
		{
			case LoadResult.Success:
				print(string.Format("OnLoadCompleted() :: {0}", eventArgs.Message));
				break;
			default:
				print(string.Format("OnLoadCompleted() :: ERROR: {0}", eventArgs.Message));
				break;
		}
	}

	void OnStateChanged(System.Object sender, StateChangedEventArgs eventArgs)
	{
		print(string.Format("OnStateChanged() :: {0}%", eventArgs.Message));
		
		switch (eventArgs.Type)
		{
			case StateChangeType.Action:
				Singleton<GameManager>.Instance.Disconnect();
				Singleton<UI.PromptPanel>.Instance.EACError(string.Format("Game Client Violation: {0}", eventArgs.Message));
				Singleton<GameManager>.Instance.LoadingText = string.Empty;
				break;
				
			case StateChangeType.ServerReconnection:
				// Only Lost and TimedOut statuses are logged here; every other status is ignored.
				switch(Runtime.Connection.Status)
				{
					case ConnectionStatus.Lost:
					case ConnectionStatus.TimedOut:
						Debug.LogFormat("EAC Client-Server Network Error: {0}", Runtime.Connection.StatusMessage);
						break;
				}
				break;
				
			default:
				Debug.LogFormat("Unhandled game callback :: {0} {1}", eventArgs.Type, eventArgs.Message);
				break;
		}
	}

	public void Authenticate(byte[] usertoken)
	{
		Runtime.UserToken = usertoken;
	}

	byte[] GenerateUserToken()
	{
		// The token is the ASCII bytes of a new GUID's hyphenated string, 36 bytes.
		return Encoding.ASCII.GetBytes(Guid.NewGuid().ToString());
	}
}
