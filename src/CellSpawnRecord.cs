/*
 * Spawn bookkeeping for one cell: spawned objects, fatigue, last update time and spawn cap; the
 * constructor always creates the Objects list.
 */
using UnityEngine;
using System.Collections.Generic;

[Pool(1000, false)]
public class CellSpawnRecord
{
	public int Cell;
	public List<GameObject> Objects;
	public float CellFatigue;
	public float LastUpdateTime;
	public int MaxSpawns;

	public CellSpawnRecord()
	{
		Objects = new List<GameObject>();
	}
}
