/*
 * Checks SpawnConfiguration's per-cell spawning on the server: activation records, spawn placement
 * and ownership, fatigue and the object limit, surfaces that do not count, and debug copies. Each
 * test starts with cell 0 active and a spawn rate of 2, on the ground that Scene.SpawnGround
 * builds.
 */
using UnityEngine;
using Xunit;

public class SpawnTests : SceneTest
{
	private readonly SpawnConfiguration _boars = new SpawnConfiguration();
	private readonly PlayerActivityCell _meadow = new PlayerActivityCell { Cell = 0 };

	public SpawnTests()
	{
		uLink.Network.isServer = true;
		_boars.Object = Scene.SpawnGround();
		_boars.CellSpawnRates[0] = 2;
		_boars.ActivateCell(_meadow);
	}

	[Fact]
	public void SpawnsOnMarkedGroundInTheCellAndDespawnsOnDeActivate()
	{
		var record = _boars.CellData[0];
		// Activating a cell that is already active keeps its record, and a cell with no spawn rate
		// gets no record.
		_boars.ActivateCell(_meadow);
		_boars.ActivateCell(new PlayerActivityCell { Cell = 3 });
		Assert.Same(record, _boars.CellData[0]);
		Assert.False(_boars.CellData.ContainsKey(3));

		// The spawn lands inside the cell, between 0 and 10 on x and z, at height 0.5, and is
		// owned by the server player.
		Assert.True(_boars.UpdateCell(_meadow, 0));
		var spawned = record.Objects[0];
		Assert.InRange(spawned.transform.position.x, 0, 10);
		Assert.InRange(spawned.transform.position.z, 0, 10);
		Assert.Equal(0.5f, spawned.transform.position.y);
		Assert.Equal(uLink.NetworkPlayer.server, spawned.uLinkNetworkView().owner);

		// Deactivation destroys the spawned objects, sets fatigue to 20 and keeps the record.
		_boars.DeActivateCell(_meadow);
		Assert.True(spawned == null);
		Assert.Empty(record.Objects);
		Assert.Equal(20, record.CellFatigue);
		Assert.Same(record, _boars.CellData[0]);
	}

	[Fact]
	public void FatigueAndCapLimitSpawnsAndADestroyedObjectFreesItsPlace()
	{
		var record = _boars.CellData[0];
		_boars.UpdateCell(_meadow, 0);
		_boars.UpdateCell(_meadow, 1);
		// After two spawns a third update fails, and fatigue reads 60.
		Assert.False(_boars.UpdateCell(_meadow, 1000));
		Assert.Equal(2, record.Objects.Count);
		Assert.Equal(60, record.CellFatigue);

		// Destroying one object frees its place in Objects. At time 1001 fatigue is still 59 and
		// the update fails, but by 1020 it succeeds.
		Object.Destroy(record.Objects[0]);
		Assert.False(_boars.UpdateCell(_meadow, 1001));
		Assert.Single(record.Objects);
		Assert.Equal(59, record.CellFatigue);
		Assert.True(_boars.UpdateCell(_meadow, 1020));
		Assert.Equal(2, record.Objects.Count);
	}

	[Fact]
	public void NothingSpawnsOnAnUnmarkedSurface()
	{
		// A surface on the constructions layer is not spawn ground, so the update reports true but
		// spawns nothing.
		Scene.Box("Rooftop", new Vector3(15, 0, 5), new Vector3(10, 1, 10), LayerMaskManager.ConstructionsLayer);
		var rooftop = new PlayerActivityCell { Cell = 1 };
		_boars.CellSpawnRates[1] = 2;
		_boars.ActivateCell(rooftop);

		Assert.True(_boars.UpdateCell(rooftop, 0));
		Assert.Empty(_boars.CellData[1].Objects);
	}

	[Fact]
	public void DebugSpawnsAPlainCopyAtHeightFive()
	{
		_boars.IsDebug = true;

		// In debug mode the copy stands at height 5 with no network view, and deactivation still
		// destroys it.
		_boars.UpdateCell(_meadow, 0);
		var spawned = _boars.CellData[0].Objects[0];
		Assert.Equal(5f, spawned.transform.position.y);
		Assert.Null(spawned.uLinkNetworkView());

		_boars.DeActivateCell(_meadow);
		Assert.True(spawned == null);
	}
}
