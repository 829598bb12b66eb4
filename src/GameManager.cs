using UnityEngine;

/// <summary>
/// Loading screen state and the connection of this game process.
/// </summary>
public class GameManager : MonoBehaviour
{
	public float LoadingProgress;
	public string LoadingText;

	public void Disconnect()
	{
		uLink.Network.Disconnect();
	}

	public static float GetSceneTime()
	{
		return Time.time;
	}
}
