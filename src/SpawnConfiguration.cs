/*
 * Spawns one prefab into grid cells. ActivateCell creates a pooled record for a cell listed in
 * CellSpawnRates. UpdateCell drops dead objects, decays fatigue over elapsed time and spawns one
 * object when count and fatigue allow. DeActivateCell destroys the cell's objects on the server
 * and empties its list. Each spawn adds FastestSpawnRateSeconds of fatigue, and debug mode
 * instantiates locally instead of over the network.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnConfiguration
{
	public GameObject					Object;
	public Dictionary<int, CellSpawnRecord>	CellData;
	public Dictionary<int, int>			CellSpawnRates;
	public bool							IsDebug;
	public bool							AlignToSurface = true;
	public float						FastestSpawnRateSeconds = 20;

	public SpawnConfiguration()
	{
		CellSpawnRates = new Dictionary<int, int>();
		CellData = new Dictionary<int, CellSpawnRecord>();
	}

	/// <summary>
	/// Returns true only when a spawn was attempted; SpawnInCell may still find no spot. Cells
	/// without a record return false, and any exception is logged and returns false.
	/// </summary>
	public bool UpdateCell(PlayerActivityCell cellActivity, float time)
	{
		try
		{
			CellSpawnRecord cellInfo;
			if (CellData.TryGetValue(cellActivity.Cell, out cellInfo))
			{
				PurgeCell(cellInfo);

				var timeSinceLastUpdate = time - cellInfo.LastUpdateTime;
				cellInfo.LastUpdateTime = time;
				// Fatigue decays by elapsed time but never below (live objects + 1) ×
				// FastestSpawnRateSeconds, e.g. 2 live objects at 20 seconds give a floor of 60.
				cellInfo.CellFatigue = Mathf.Max(((cellInfo.Objects.Count + 1) * FastestSpawnRateSeconds), cellInfo.CellFatigue - timeSinceLastUpdate);

				// With MaxSpawns 3 at 20 seconds and two live objects, 59.9 < 60 lets a third
				// spawn, leaving fatigue at 80. If all three then vanish, the floor drops to 20.
				// Spawning resumes once fatigue falls below 60.1, about 20 seconds later.
				if ((cellInfo.CellFatigue - 0.1f) < (cellInfo.MaxSpawns * FastestSpawnRateSeconds) && cellInfo.Objects.Count < cellInfo.MaxSpawns)
				{
					if (IsDebug)
					{
						DebugSpawn(cellInfo);
					}
					else
					{
						SpawnInCell(cellInfo);
					}

					return true;
				}
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError("Exception in spawn manager: " + e.Message + " " + e.StackTrace);
		}
		return false;
	}

	void PurgeCell(CellSpawnRecord cell)
	{
		// Stepping the index back after RemoveAt re-checks the element that shifted into the
		// removed slot.
		for (var index = 0; index < cell.Objects.Count; index++)
		{
			var obj = cell.Objects[index];
			// Unity's null override catches destroyed objects, and inactive objects are treated as
			// gone too.
			if (obj == null || !obj.activeSelf)
			{
				cell.Objects.RemoveAt(index);
				index--;
			}
		}
	}

	public void SpawnInCell(CellSpawnRecord cell)
	{
		if (!Object)
		{
			return;
		}
		// try a few times to get a spot that isn't on a building
		for (int attempt = 0; attempt < 10; attempt++)
		{
			var randomPoint = Singleton<PlayerActivityGrid>.Instance.CellManager.GetRandomPointInCell(cell.Cell);
			RaycastHit hitInfo;
			if (Physics.Raycast(randomPoint.x0z(1000), Vector3.down, out hitInfo, 2000f, LayerMaskManager.TerrainAndConstructions))
			{
				var groundMarker = hitInfo.collider.gameObject.GetComponent<GroundMarker>();
				if (groundMarker != null)
				{
					var rot = Quaternion.Euler(0, Random.Range(0, 360), 0);
					if (AlignToSurface)
					{
						// The random yaw is tilted onto the hit surface's normal.
						rot = Quaternion.FromToRotation(Vector3.up, hitInfo.normal) * rot;
					}

					var netObj = Singleton<HNetworkManager>.Instance.NetInstantiate(uLink.NetworkPlayer.server, Object.name, hitInfo.point, rot, GameManager.GetSceneTime());
					cell.Objects.Add(netObj);

					cell.CellFatigue += FastestSpawnRateSeconds;
					break;
				}
			}
		}
	}

	public void DeActivateCell(PlayerActivityCell cell)
	{
		CellSpawnRecord cellInfo;
		if (CellData.TryGetValue(cell.Cell, out cellInfo))
		{
			for (var index = 0; index < cellInfo.Objects.Count; index++)
			{
				// On clients nothing is destroyed and fatigue is untouched, but the list is still
				// cleared below.
				if (!uLink.Network.isServer || cellInfo.Objects[index] == null)
				{
					continue;
				}

				if (IsDebug)
				{
					UnityEngine.Object.Destroy(cellInfo.Objects[index]);
				}
				else
				{
					Singleton<HNetworkManager>.Instance.NetDestroy(cellInfo.Objects[index].uLinkNetworkView());
				}
				// Each destroyed object takes FastestSpawnRateSeconds off fatigue, floored at 0.
				cellInfo.CellFatigue = Mathf.Max(0, cellInfo.CellFatigue - FastestSpawnRateSeconds);
			}
			cellInfo.Objects.Clear();
		}
	}

	public void ActivateCell(PlayerActivityCell cell)
	{
		// An existing record is kept as is, with its fatigue; cells without a spawn rate get no
		// record, so UpdateCell ignores them.
		if (CellData.ContainsKey(cell.Cell))
		{
			return;
		}

		int spawnRate;
		if (CellSpawnRates.TryGetValue(cell.Cell, out spawnRate))
		{
			var newCellInfo = Singleton<ClassInstancePool>.Instance.GetNewInstance<CellSpawnRecord>();
			newCellInfo.Cell = cell.Cell;
			newCellInfo.MaxSpawns = spawnRate;
			newCellInfo.CellFatigue = 0;
			CellData[cell.Cell] = newCellInfo;
		}
	}

	void DebugSpawn(CellSpawnRecord cell)
	{
		Vector2 pos = Singleton<PlayerActivityGrid>.Instance.CellManager.GetRandomPointInCell(cell.Cell);
		var go = GameObject.Instantiate(Object);
		go.transform.position = pos.x0z(5f);
		cell.Objects.Add(go);

		cell.CellFatigue += FastestSpawnRateSeconds;
	}
}
