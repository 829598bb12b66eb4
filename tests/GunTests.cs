/*
 * Drives a gun item through its server, owner and proxy handlers and checks the clip count,
 * reserve ammo, recorded RPCs and hit effects that follow. Server builds a server-side player with
 * a given clip and reserve. Each test then feeds InputControls frame by frame through
 * Scene.UpdateServer or Scene.UpdateOwner and reads what each NetworkView recorded in its sent
 * list. The clip is kept in an ItemInstance's AuxData, and the HUD text shows a capacity of 5.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GunTests : SceneTest
{
	/// <summary>
	/// Each hit applies -40 to the target's Health fluid, so two hits read -80.
	/// </summary>
	private readonly GunItem _gun = new GunItem(100, "Items/Rifle", "Rifle").SetEntityEffect(EEntityFluidEffectType.Health, -40);

	private EquippedHandlerServer Server(byte clip, int reserve)
	{
		// Set here because SceneTest's constructor clears both role flags before every test.
		uLink.Network.isServer = true;
		Scene.Network(Scene.BulletPrefab());
		var server = Scene.Player<EquippedHandlerServer>("PlayerServer");
		server.GetComponent<Inventory>().Items.Add(Scene.Ammo(reserve));
		// AuxData holds the rounds in the clip, and the item is assigned before Equip is called.
		server.EquippedItem = new ItemInstance(_gun, 1) { AuxData = clip };
		_gun.Equip(server);
		return server;
	}

	private static int Sent<T>(uLink.NetworkView view)
	{
		// Counts recorded RPCs whose first argument is a T. Every recorded RPC must carry at least
		// one argument, because args[0] is indexed without a check.
		return view.sent.Count(s => s.args[0] is T);
	}

	[Fact]
	public void ServerPreloadsFiresOnTheRisingEdgeAndDestroysTheQueueOnUnEquip()
	{
		var server = Server(5, 0);
		var target = Scene.Box("Target", new Vector3(0, 0, 10), Vector3.one * 2).AddComponent<EntityStats>();
		var pull = new InputControls { PrimaryTrigger = true };

		// Six frames with the trigger held fire nothing yet: the clip stays at 5 while four
		// preload events go out.
		Scene.UpdateServer(_gun, server, pull, 6);
		Assert.Equal(5, server.EquippedItem.AuxData);
		Assert.Equal(4, Sent<NetworkEventPreloadProjectile>(server.networkView));

		Scene.UpdateServer(_gun, server, pull, 6);
		Scene.UpdateServer(_gun, server, new InputControls());
		// The trigger is held, released and pulled again. Across the whole sequence the test
		// expects only two shots, taking the clip from 5 to 3 and health from 0 to -80 at -40 a
		// hit.
		Scene.UpdateServer(_gun, server, pull);
		Scene.UpdateServer(_gun, server, new InputControls(), 5);
		Assert.Equal(3, server.EquippedItem.AuxData);
		Assert.Equal(2, Sent<NetworkEventTriggerFire>(server.networkView));
		Assert.Equal(-80, target.Fluids[EEntityFluidEffectType.Health]);

		// The preload events are read before UnEquip. Six went out in all, and afterwards only two
		// of their view IDs still resolve through NetworkView.Find, which scans the scene.
		var preloads = server.networkView.sent.Select(s => s.args[0]).OfType<NetworkEventPreloadProjectile>().ToList();
		_gun.UnEquip(server);
		Assert.Equal(6, preloads.Count);
		Assert.Equal(2, preloads.Count(p => uLink.NetworkView.Find(p.NetworkViewId) != null));
	}

	[Fact]
	public void ReloadTakesOnlyTheMissingRoundsFromStorage()
	{
		var server = Server(3, 10);

		Scene.UpdateServer(_gun, server, new InputControls(), 8);
		// With 3 of 5 rounds loaded, a reload needs 2, which leaves 10 - 2 = 8 in storage. AuxSync
		// carries the new count of 5.
		Scene.UpdateServer(_gun, server, new InputControls { Reload = true });
		Scene.UpdateServer(_gun, server, new InputControls(), 30);

		Assert.Equal(5, server.EquippedItem.AuxData);
		Assert.Equal(8, server.GetStorage().CountItem((int)EItemCode.Bullet));
		Assert.Equal(1, Sent<NetworkEventTriggerReload>(server.networkView));
		Assert.Contains(server.networkView.sent, s => s.rpcName == "AuxSync" && (byte)s.args[0] == 5);
	}

	[Fact]
	public void OutOfAmmoAlertGoesOnceUntilReloadRearmsIt()
	{
		var server = Server(0, 0);

		// With clip and reserve both empty, forty idle frames raise one alert, and it is sent to
		// the player's owner.
		Scene.UpdateServer(_gun, server, new InputControls(), 40);
		var alerts = Singleton<AlertManager>.Instance.GetComponent<uLink.NetworkView>().sent;
		Assert.Single(alerts);
		Assert.Equal("Alerts/Out of Ammo", alerts[0].args[0]);
		Assert.Equal(server.networkView.owner, alerts[0].target);

		// The reload attempt rearms the alert, so it goes out a second time.
		Scene.UpdateServer(_gun, server, new InputControls { Reload = true }, 10);
		Assert.Equal(2, alerts.Count);
	}

	[Fact]
	public void OwnerFiresPreloadedProjectilesAndShowsTheClip()
	{
		var preloader = Server(5, 0);
		// Idle server frames build up preloaded projectiles. HandPreloads passes them to the owner
		// once the role has been switched to client.
		Scene.UpdateServer(_gun, preloader, new InputControls(), 4);
		uLink.Network.isServer = false;
		uLink.Network.isClient = true;
		var owner = Scene.Player<EquippedHandlerOwner>("PlayerOwner");
		owner.GetComponent<Inventory>().Items.Add(Scene.Ammo(3));
		// The owner's clip is this separate instance, which UpdateOwner reads and spends.
		var clip = new ItemInstance(_gun, 1) { AuxData = 1 };
		_gun.Equip(owner);
		Scene.HandPreloads(_gun, preloader, owner);

		Scene.UpdateOwner(_gun, clip, owner, new InputControls(), 8);
		Assert.Equal("Bullets: 1/5 (3 in reserve)", Singleton<EquipmentContextHUD>.Instance.Text);
		Scene.UpdateOwner(_gun, clip, owner, new InputControls { PrimaryTrigger = true });

		var animator = owner.GetComponent<Animator>();
		Assert.Equal(0, clip.AuxData);
		Assert.Equal(3, _gun.EquippedState(owner).PreloadedProjectile.Count);
		Assert.True(animator.GetBool("Fire"));
		Assert.True(animator.GetBool("SingleLoad"));
		Assert.Equal(1, owner.GetComponent<CharacterAnimationInputs>().MuzzleFlashes);
		Assert.Equal("Group/Gunshot", owner.GetComponent<AudioSource>().lastOneShot.name);
		Assert.Equal("Bullets: 0/5 (3 in reserve)", Singleton<EquipmentContextHUD>.Instance.Text);

		clip.AuxData = 2;
		// After 32 idle frames, three frames with the trigger held spend only one round, from 2 to
		// 1.
		Scene.UpdateOwner(_gun, clip, owner, new InputControls(), 32);
		Scene.UpdateOwner(_gun, clip, owner, new InputControls { PrimaryTrigger = true }, 3);
		Assert.Equal(1, clip.AuxData);
		_gun.DestroyProjectileBufferWithTimeout(owner);
		Assert.Empty(_gun.EquippedState(owner).PreloadedProjectile);
	}

	[Fact]
	public void ProxyPlaysTheEffectsAndTheAmmoTypeIsTheBullet()
	{
		var proxy = Scene.Player<EquippedHandlerProxy>("PlayerProxy");
		_gun.Equip(proxy);

		_gun.TriggerFireProxy(proxy);
		_gun.TriggerReloadProxy(proxy);

		Assert.True(proxy.GetComponent<Animator>().GetBool("Fire"));
		Assert.True(proxy.GetComponent<Animator>().GetBool("SingleLoad"));
		Assert.Equal(1, proxy.GetComponent<CharacterAnimationInputs>().MuzzleFlashes);
		Assert.Equal((int)EItemCode.Bullet, ((Item)_gun.GetAmmoType()).ItemId);
	}
}
