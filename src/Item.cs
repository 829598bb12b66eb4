using System.Collections.Generic;

public interface IItem
{
}

public enum EItemCode
{
	Bullet = 1,
}

public enum EToolTipPanel
{
	Damage,
	Shotpower,
	Ammunition,
}

public enum EItemStateType
{
}

/// <summary>
/// An item definition: what it is called and how its tooltip is built. Per-stack data lives in
/// ItemInstance.
/// </summary>
public class Item : IItem
{
	public readonly int ItemId;
	public readonly string NameKey;

	protected readonly List<EToolTipPanel> _tooltipPanels = new List<EToolTipPanel>();
	protected string _descriptionTag;

	public Item(int itemId, string nameKey, string iconName)
	{
		ItemId = itemId;
		NameKey = nameKey;
	}

	public void AddTooltipPanel(EToolTipPanel panel)
	{
		_tooltipPanels.Add(panel);
	}

	public void SetDescriptionTag(string tag)
	{
		_descriptionTag = tag;
	}

	public virtual string GetClassTag()
	{
		return "Tooltips/Item";
	}

	public override string ToString()
	{
		return NameKey;
	}
}

/// <summary>
/// A stack of an item; AuxData is the item's own byte, such as the rounds in a gun's clip.
/// </summary>
public class ItemInstance
{
	public Item Item;
	public int StackSize;
	public byte AuxData;

	public ItemInstance(Item item, int stackSize)
	{
		Item = item;
		StackSize = stackSize;
	}
}

public struct InputControls
{
	public bool Primary;
	public bool PrimaryTrigger;
	public bool Reload;
}
