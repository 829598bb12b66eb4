using UnityEngine;

/// <summary>
/// What a scene would hold for the example's blocks, and the calls that the equip system makes each
/// frame. The tests build their scenes with it too.
/// </summary>
public static class Scene
{
	public const float Delta = 0.1f;

	/// <summary>
	/// A player of one side holding a weapon: network view, motor, animator, audio, aim, inventory
	/// and the handler, whose CamPivot is the player itself.
	/// </summary>
	public static T Player<T>(string name) where T : EquippedHandlerBase
	{
		var player = new GameObject(name);
		player.AddComponent<uLink.NetworkView>().owner = new uLink.NetworkPlayer(1);
		player.AddComponent<CharacterMotorSimple>();
		player.AddComponent<CharacterAnimationInputs>();
		player.AddComponent<Animator>();
		player.AddComponent<PlayerAudioManager>().ImpactSource = player.AddComponent<AudioSource>();
		player.AddComponent<NetMovementClientOwner>();
		player.AddComponent<Inventory>();
		var handler = player.AddComponent<T>();
		handler.CamPivot = player.transform;
		return handler;
	}

	/// <summary>
	/// The network manager with the prefabs that the scene assigns to it.
	/// </summary>
	public static HNetworkManager Network(params GameObject[] prefabs)
	{
		var manager = new GameObject("Network").AddComponent<HNetworkManager>();
		manager.Prefabs.AddRange(prefabs);
		return manager;
	}

	public static GameObject BulletPrefab()
	{
		var prefab = new GameObject("BulletProjectile");
		prefab.AddComponent<Projectile>();
		return prefab;
	}

	/// <summary>
	/// A box collider of the given size at the position, on the layer.
	/// </summary>
	public static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0)
	{
		var box = new GameObject(name) { layer = layer };
		box.transform.position = position;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	/// <summary>
	/// A one-metre box with EntityStats, made of the material and mined by the effect.
	/// </summary>
	public static EntityStats Target(string name, Vector3 position, EMaterialType material, EEntityFluidEffectType minableEffect)
	{
		var target = Box(name, position, Vector3.one);
		var config = target.AddComponent<MaterialConfig>();
		config.Material = material;
		config.MinableEffect = minableEffect;
		return target.AddComponent<EntityStats>();
	}

	/// <summary>
	/// A flock of one flyer at the origin, circling 100 m out about 20 m up at 600 m/s, and a world
	/// camera beside it.
	/// </summary>
	public static SimpleDeterministicRafaga Flyer(float lodRange)
	{
		new GameObject("Cameras").AddComponent<CameraManager>().WorldCamera = new GameObject("Camera").AddComponent<Camera>();
		var flyer = new GameObject("Flyer");
		flyer.AddComponent<Animator>();
		var flock = new GameObject("Rafaga").AddComponent<SimpleDeterministicRafaga>();
		flyer.transform.parent = flock.transform;
		flock.Rafaga = flyer.transform;
		flock.ScaleLimits = new Vector2(1, 2);
		flock.HeightVariance = 0.2f;
		flock.Speed = 600;
		flock.LodRange = lodRange;
		return flock;
	}

	/// <summary>
	/// The poison prefab: the server's has an EffectZone, the client's a projector with its own
	/// material. Its weight falls from 1 to 0 over its 20 s lifetime.
	/// </summary>
	public static GameObject PoisonPrefab(bool server)
	{
		var prefab = new GameObject("TokarPoison");
		if (server)
		{
			prefab.AddComponent<EffectZone>();
		}
		else
		{
			var projector = new GameObject("Projector").AddComponent<Projector>();
			projector.material = new Material(Shader.Find("Projector/Poison"));
			projector.transform.parent = prefab.transform;
		}
		var poison = prefab.AddComponent<TokarPoison>();
		poison.WeightOverLifetime = AnimationCurve.Linear(0, 1, 1, 0);
		poison.Lifetime = 20;
		return prefab;
	}

	public static ItemInstance Ammo(int count)
	{
		return new ItemInstance((Item)Singleton<GlobalItemManager>.Instance.GetItem((int)EItemCode.Bullet), count);
	}

	/// <summary>
	/// The network layer's part on the owner: each projectile that the server preloaded goes to the
	/// owner's gun.
	/// </summary>
	public static void HandPreloads(GunItem gun, EquippedHandlerServer server, EquippedHandlerOwner owner)
	{
		foreach (var sent in server.networkView.sent)
		{
			var preload = (NetworkEventPreloadProjectile)sent.args[0];
			gun.SetPreloadedProjectileOwner(owner, uLink.NetworkView.Find(preload.NetworkViewId).GetComponent<Projectile>());
		}
	}

	/// <summary>
	/// A grid of 10 m cells, two a row, with marked ground under cell 0, and a network manager whose
	/// prefab, returned, is a boar.
	/// </summary>
	public static GameObject SpawnGround()
	{
		var grid = new GameObject("Grid").AddComponent<PlayerActivityGrid>();
		grid.CellManager.CellSize = 10;
		grid.CellManager.CellsPerRow = 2;
		Box("Meadow", new Vector3(5, 0, 5), new Vector3(10, 1, 10), LayerMaskManager.TerrainLayer).AddComponent<GroundMarker>();
		var boar = new GameObject("Boar");
		Network(boar);
		return boar;
	}

	public static void UpdateServer<TItem, TState>(WeaponBaseItem<TItem, TState> item, EquippedHandlerServer handler, InputControls input, int frames = 1)
		where TItem : WeaponBaseItem<TItem, TState> where TState : ItemBaseEquippedState, new()
	{
		for (var i = 0; i < frames; i++)
		{
			Host.RunFrame(Delta);
			item.UpdateEquippedServer(Delta, handler.EquippedItem, handler, ref input, 0);
		}
	}

	public static void UpdateOwner<TItem, TState>(WeaponBaseItem<TItem, TState> item, ItemInstance itemInstance, EquippedHandlerOwner handler, InputControls input, int frames = 1)
		where TItem : WeaponBaseItem<TItem, TState> where TState : ItemBaseEquippedState, new()
	{
		for (var i = 0; i < frames; i++)
		{
			Host.RunFrame(Delta);
			item.UpdateEqippedOwner(Delta, itemInstance, handler, ref input, 0);
		}
	}
}
