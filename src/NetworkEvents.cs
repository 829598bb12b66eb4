/*
 * Data-only payloads sent as an RPC's first argument, which readers cast back by type.
 */
using UnityEngine;

public class NetworkEventPreloadProjectile
{
	public uLink.NetworkViewID NetworkViewId;
}

public class NetworkEventTriggerFire
{
}

public class NetworkEventTriggerReload
{
}

public class NetworkEventMaterialHit
{
	public EMaterialType Material;
	public Vector3 Position;
	public Vector3 Normal;
	public bool IsGood;
}
