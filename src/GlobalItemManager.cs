using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item definitions of the game, by item id.
/// </summary>
public class GlobalItemManager : MonoBehaviour
{
	private readonly Dictionary<int, IItem> _items = new Dictionary<int, IItem>();

	void Awake()
	{
		_items[(int)EItemCode.Bullet] = new Item((int)EItemCode.Bullet, "Items/Bullet", "Bullet");
	}

	public IItem GetItem(int id)
	{
		IItem item;
		_items.TryGetValue(id, out item);
		return item;
	}
}
