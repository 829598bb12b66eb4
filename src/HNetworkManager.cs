using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Network-instantiates the prefabs that the scene assigns, by name, and destroys them again.
/// </summary>
public class HNetworkManager : MonoBehaviour
{
	public List<GameObject> Prefabs = new List<GameObject>();

	private int _lastViewId;

	public GameObject NetInstantiate(string prefabName, Vector3 position, Quaternion rotation, float time)
	{
		return NetInstantiate(uLink.NetworkPlayer.server, prefabName, position, rotation, time);
	}

	/// <summary>
	/// Clones the prefab at the given pose with a NetworkView of a new id for the owner, then lets
	/// its SlowUpdaters know.
	/// </summary>
	public GameObject NetInstantiate(uLink.NetworkPlayer owner, string prefabName, Vector3 position, Quaternion rotation, float time)
	{
		var prefab = Prefabs.Find(p => p.name == prefabName);
		var instance = Instantiate(prefab);
		instance.transform.position = position;
		instance.transform.rotation = rotation;
		var view = instance.AddComponent<uLink.NetworkView>();
		view.viewID = new uLink.NetworkViewID(++_lastViewId);
		view.owner = owner;
		foreach (var updater in instance.GetComponents<SlowUpdater>())
		{
			updater.OnNetInstantiate();
		}
		return instance;
	}

	public void NetDestroy(uLink.NetworkView view)
	{
		Destroy(view.gameObject);
	}
}
