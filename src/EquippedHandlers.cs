using UnityEngine;

/// <summary>
/// The part of a player that holds the equipped item, on one of its three sides.
/// </summary>
public abstract class EquippedHandlerBase : MonoBehaviour
{
	public Transform CamPivot;

	public uLink.NetworkView networkView
	{
		get { return gameObject.uLinkNetworkView(); }
	}

	/// <summary>
	/// Sends an equip event to the other peers through uLink.
	/// </summary>
	public void AddEquipNetworkEvent(object networkEvent, bool reliable)
	{
		if (reliable)
		{
			networkView.RPC("EquipNetworkEvent", uLink.RPCMode.Others, networkEvent);
		}
		else
		{
			networkView.UnreliableRPC("EquipNetworkEvent", uLink.RPCMode.Others, networkEvent);
		}
	}
}

public class EquippedHandlerOwner : EquippedHandlerBase
{
}

public class EquippedHandlerProxy : EquippedHandlerBase
{
}

public class EquippedHandlerServer : EquippedHandlerBase
{
	/// <summary>
	/// The item instance in the hand, set by the equip system.
	/// </summary>
	public ItemInstance EquippedItem;

	public IStorable GetStorage()
	{
		return this.GetComponentByInterface<IStorable>();
	}

	/// <summary>
	/// Sends the equipped item's AuxData to its owner.
	/// </summary>
	public void AuxSync()
	{
		networkView.RPC("AuxSync", networkView.owner, EquippedItem.AuxData);
	}
}
