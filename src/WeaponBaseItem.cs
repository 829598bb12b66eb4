using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of equippable weapons. The item is shared by every holder; each handler gets its own
/// TState, and the public Equip and UnEquip reach the owner, proxy or server variant by handler.
/// </summary>
public abstract class WeaponBaseItem<TItem, TState> : Item
	where TItem : WeaponBaseItem<TItem, TState>
	where TState : ItemBaseEquippedState, new()
{
	/// <summary>
	/// Change applied to each fluid of an EntityStats that the weapon hits.
	/// </summary>
	protected Dictionary<EEntityFluidEffectType, float> _entityEffects = new Dictionary<EEntityFluidEffectType, float>();

	private readonly Dictionary<EquippedHandlerBase, TState> _states = new Dictionary<EquippedHandlerBase, TState>();

	protected WeaponBaseItem(int itemId, string nameKey, string iconName) : base(itemId, nameKey, iconName)
	{
	}

	public TItem SetEntityEffect(EEntityFluidEffectType type, float amount)
	{
		_entityEffects[type] = amount;
		return (TItem)this;
	}

	public TState EquippedState(EquippedHandlerBase handler)
	{
		TState state;
		if (!_states.TryGetValue(handler, out state))
		{
			state = new TState
			{
				Character = handler.GetComponent<CharacterMotorSimple>(),
				Animator = handler.GetComponent<CharacterAnimationInputs>(),
				AudioManager = handler.GetComponent<PlayerAudioManager>(),
				OwnerMovement = handler.GetComponent<NetMovementClientOwner>(),
				CamPivot = handler.CamPivot,
				IsOwner = handler is EquippedHandlerOwner,
			};
			_states[handler] = state;
		}
		return state;
	}

	public void Equip(EquippedHandlerBase handler, bool gearSlot = false)
	{
		var state = EquippedState(handler);
		if (handler is EquippedHandlerOwner)
		{
			EquipOwner((EquippedHandlerOwner)handler, state, gearSlot);
		}
		else if (handler is EquippedHandlerProxy)
		{
			EquipProxy((EquippedHandlerProxy)handler, state, gearSlot);
		}
		else
		{
			EquipServer((EquippedHandlerServer)handler, state, gearSlot);
		}
	}

	/// <summary>
	/// Ends the handler's use of the item; its state is dropped, so the next Equip starts afresh.
	/// </summary>
	public void UnEquip(EquippedHandlerBase handler, bool gearSlot = false)
	{
		var state = EquippedState(handler);
		if (handler is EquippedHandlerOwner)
		{
			UnEquipOwner((EquippedHandlerOwner)handler, state, gearSlot);
		}
		else if (handler is EquippedHandlerProxy)
		{
			UnEquipProxy((EquippedHandlerProxy)handler, state, gearSlot);
		}
		else
		{
			UnEquipServer((EquippedHandlerServer)handler, state, gearSlot);
		}
		_states.Remove(handler);
	}

	/// <summary>
	/// Counts TimeTillReady down and says whether the item is ready. A negative time is ready
	/// already; OnReady is called on the update that the countdown reaches zero.
	/// </summary>
	protected bool UpdateCommon(TState state, float delta)
	{
		if (state.TimeTillReady <= 0f)
		{
			return true;
		}
		state.TimeTillReady -= delta;
		if (state.TimeTillReady > 0f)
		{
			return false;
		}
		OnReady(state, delta);
		return true;
	}

	protected abstract void OnReady(TState state, float delta);
	protected abstract void EquipOwner(EquippedHandlerOwner player, TState state, bool gearSlot = false);
	protected abstract void EquipProxy(EquippedHandlerProxy player, TState state, bool gearSlot = false);
	protected abstract void EquipServer(EquippedHandlerServer player, TState state, bool gearSlot = false);
	protected abstract void UnEquipOwner(EquippedHandlerOwner player, TState state, bool gearSlot = false);
	protected abstract void UnEquipProxy(EquippedHandlerProxy player, TState state, bool gearSlot = false);
	protected abstract void UnEquipServer(EquippedHandlerServer player, TState state, bool gearSlot = false);
	public abstract void UpdateEqippedOwner(float delta, ItemInstance itemInstance, EquippedHandlerOwner handler, ref InputControls input, int slotNumber, bool gearSlot = false);
	public abstract void UpdateEqippedProxy(float delta, ItemInstance itemInstance, EquippedHandlerProxy handler, int slotNumber, bool gearSlot = false);
	public abstract void UpdateEquippedServer(float delta, ItemInstance itemInstance, EquippedHandlerServer handler, ref InputControls input, int slotNumber, bool gearSlot = false);

	protected void ApplyEffects(EquippedHandlerBase handler, EntityStats stats, Vector3 point, Vector3 normal, Vector3 dir, EHitboxItem hitbox)
	{
		stats.ApplyEffects(_entityEffects);
	}

	/// <summary>
	/// Casts against every layer; a collider that holds the position, such as the holder's own, is
	/// not hit.
	/// </summary>
	protected RaycastHit? RaycastScene(TState state, Vector3 position, Vector3 dir, float length)
	{
		RaycastHit hit;
		if (Physics.Raycast(position, dir, out hit, length, ~0))
		{
			return hit;
		}
		return null;
	}

	/// <summary>
	/// The owner claims a hit on a hitbox that needs antilag; the server rules on it in
	/// ClaimAntilagHitServer.
	/// </summary>
	protected void ClaimAntilagHit(EquippedHandlerBase handler, TState state, HitboxIdentifier hitbox)
	{
		handler.networkView.RPC("ClaimAntilagHit", uLink.NetworkPlayer.server, hitbox);
	}

	/// <summary>
	/// Grants a claim when a cast from the holder's CamPivot along the weapon's antilag direction,
	/// as far as its antilag origin, meets the claimed hitbox first and it has EntityStats.
	/// </summary>
	public void ClaimAntilagHitServer(EquippedHandlerBase handler, HitboxIdentifier hitbox)
	{
		var state = EquippedState(handler);
		Vector3 bulletDir;
		Vector3 origin;
		GetAntilagCastDir(handler, out bulletDir, out origin);
		var raycastHit = RaycastScene(state, state.CamPivot.position, bulletDir, Vector3.Distance(state.CamPivot.position, origin));
		if (raycastHit != null && raycastHit.Value.transform.GetComponent<HitboxIdentifier>() == hitbox)
		{
			var hitStats = raycastHit.Value.transform.GetComponentInAncestors<EntityStats>();
			if (hitStats != null)
			{
				AntilagHitGrantedServer(handler, new HitInfo(raycastHit.Value), Vector3.zero, hitStats, EHitboxItem.None, bulletDir);
			}
		}
	}

	protected virtual void AntilagHitGrantedServer(EquippedHandlerBase handler, HitInfo raycastHit, Vector3 nowOffset, EntityStats hitStats, EHitboxItem hitbox, Vector3 bulletDir)
	{
	}

	protected virtual void GetAntilagCastDir(EquippedHandlerBase handler, out Vector3 bulletDir, out Vector3 origin)
	{
		bulletDir = Vector3.zero;
		origin = Vector3.zero;
	}
}
