using System.Collections.Generic;
using UnityEngine;

public static class LocalizationUtilities
{
	private static readonly Dictionary<string, string> _english = new Dictionary<string, string>
	{
		{ "EquipmentHUD/Gun Context Format", "{0}: {1}/{2} ({3} in reserve)" },
		{ "AmmoType/Bullet", "Bullets" },
	};

	/// <summary>
	/// The translation of the key, or the key itself when there is none.
	/// </summary>
	public static string TryTranslation(string key)
	{
		string text;
		return _english.TryGetValue(key, out text) ? text : key;
	}
}

/// <summary>
/// The line of text beside the equipped item on the HUD.
/// </summary>
public class EquipmentContextHUD : MonoBehaviour
{
	public string Text = string.Empty;

	public void SetTextRaw(string text)
	{
		Text = text;
	}
}

public class AlertManager : MonoBehaviour
{
	void Awake()
	{
		gameObject.AddComponent<uLink.NetworkView>();
	}

	/// <summary>
	/// Sends a notification, by its translation key, to one player.
	/// </summary>
	public void GenericTextNotificationServer(string key, uLink.NetworkPlayer player)
	{
		gameObject.uLinkNetworkView().RPC("GenericTextNotification", player, key);
	}
}

namespace UI
{
	public class PromptPanel : MonoBehaviour
	{
		public string Message;

		/// <summary>
		/// Shows an anti-cheat error to the player.
		/// </summary>
		public void EACError(string message)
		{
			Message = message;
		}
	}
}
