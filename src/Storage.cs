using System;
using System.Collections.Generic;
using UnityEngine;

public interface IStorable
{
	int CountItem(int itemId);
	bool HasItem(int itemId, int count);
	ItemInstance FindItem(int itemId, int count);
	void SuspendSync();
	void ResumeSync();
}

/// <summary>
/// The item stacks a player carries. A change is sent to the owner through uLink at once, or at
/// ResumeSync while sync is suspended.
/// </summary>
public class Inventory : MonoBehaviour, IStorable
{
	public List<ItemInstance> Items = new List<ItemInstance>();

	private bool _syncSuspended;

	public int CountItem(int itemId)
	{
		var count = 0;
		foreach (var stack in Items)
		{
			if (stack.Item.ItemId == itemId)
			{
				count += stack.StackSize;
			}
		}
		return count;
	}

	public bool HasItem(int itemId, int count)
	{
		return CountItem(itemId) >= count;
	}

	/// <summary>
	/// Takes up to count of the item out of its stacks; returns what was taken as one instance, or
	/// null when there was none.
	/// </summary>
	public ItemInstance FindItem(int itemId, int count)
	{
		ItemInstance taken = null;
		for (var index = 0; index < Items.Count && (taken == null || taken.StackSize < count); index++)
		{
			var stack = Items[index];
			if (stack.Item.ItemId != itemId)
			{
				continue;
			}
			taken = taken ?? new ItemInstance(stack.Item, 0);
			var amount = Math.Min(count - taken.StackSize, stack.StackSize);
			taken.StackSize += amount;
			stack.StackSize -= amount;
			if (stack.StackSize == 0)
			{
				Items.RemoveAt(index--);
			}
		}
		if (taken != null && !_syncSuspended)
		{
			Sync();
		}
		return taken;
	}

	public void SuspendSync()
	{
		_syncSuspended = true;
	}

	public void ResumeSync()
	{
		_syncSuspended = false;
		Sync();
	}

	private void Sync()
	{
		var view = gameObject.uLinkNetworkView();
		view.RPC("SyncStorage", view.owner, (object)Items.ToArray());
	}
}
