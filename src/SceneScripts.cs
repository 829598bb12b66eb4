using System.Collections;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	public Camera WorldCamera;
}

/// <summary>
/// A networked behaviour updated now and then rather than every frame: from its network
/// instantiation, SlowUpdate is called again after the seconds it returns, with the seconds passed.
/// </summary>
public abstract class SlowUpdater : MonoBehaviour
{
	public uLink.NetworkView networkView
	{
		get { return gameObject.uLinkNetworkView(); }
	}

	public virtual void OnNetInstantiate()
	{
		StartCoroutine(SlowUpdates());
	}

	public abstract float SlowUpdate(float tickSize);

	/// <summary>
	/// The slow updates end with the object; nothing else is held.
	/// </summary>
	public virtual void OnDestroy()
	{
	}

	private IEnumerator SlowUpdates()
	{
		var tickSize = 0f;
		while (true)
		{
			tickSize = SlowUpdate(tickSize);
			yield return new WaitForSeconds(tickSize);
		}
	}
}

/// <summary>
/// An area whose effect on those inside is scaled by Weight.
/// </summary>
public class EffectZone : MonoBehaviour
{
	public float Weight;
}
