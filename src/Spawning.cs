using UnityEngine;

public class PlayerActivityCell
{
	public int Cell;
}

/// <summary>
/// A square grid of CellsPerRow by CellsPerRow cells of CellSize, from the origin along x and z;
/// cell ids count along x first.
/// </summary>
public class CellManager
{
	public float CellSize = 100;
	public int CellsPerRow = 10;

	public Vector2 GetRandomPointInCell(int cell)
	{
		return new Vector2((cell % CellsPerRow + Random.Range(0f, 1f)) * CellSize, (cell / CellsPerRow + Random.Range(0f, 1f)) * CellSize);
	}
}

public class PlayerActivityGrid : MonoBehaviour
{
	public CellManager CellManager = new CellManager();
}

/// <summary>
/// Gives instances of classes marked with PoolAttribute.
/// </summary>
public class ClassInstancePool : MonoBehaviour
{
	public T GetNewInstance<T>() where T : new()
	{
		return new T();
	}
}

[System.AttributeUsage(System.AttributeTargets.Class)]
public class PoolAttribute : System.Attribute
{
	public readonly int Capacity;
	public readonly bool Preallocate;

	public PoolAttribute(int capacity, bool preallocate)
	{
		Capacity = capacity;
		Preallocate = preallocate;
	}
}

/// <summary>
/// Marks a surface on which things may spawn.
/// </summary>
public class GroundMarker : MonoBehaviour
{
}

public static class LayerMaskManager
{
	public const int TerrainLayer = 8;
	public const int ConstructionsLayer = 9;
	public const int TerrainAndConstructions = 1 << TerrainLayer | 1 << ConstructionsLayer;
}
