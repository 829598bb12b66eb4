/*
 * Swings a pickaxe through owner, server and proxy handlers against targets placed around the
 * player. It checks the damage, sounds, animator flags, readiness timers and RPCs that follow.
 * Swing presses Primary for one frame, then runs idle frames, and picks the update path by handler
 * type. Setting the owner's ActualFireRotation changes the aim, so the same player can face a
 * different target on each swing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MeleeTests : SceneTest
{
	/// <summary>
	/// Each hit applies -25 to MineHealth.
	/// </summary>
	private readonly MeleeWeaponItem _pickaxe = new MeleeWeaponItem(101, "Items/Pickaxe", "Pickaxe").SetEntityEffect(EEntityFluidEffectType.MineHealth, -25);

	private void Swing<THandler>(THandler handler, int frames) where THandler : EquippedHandlerBase
	{
		// Any handler that is not an owner is taken as a server, so passing a proxy would fail the
		// cast with an InvalidCastException.
		var owner = handler as EquippedHandlerOwner;
		if (owner != null)
		{
			Scene.UpdateOwner(_pickaxe, null, owner, new InputControls { Primary = true });
			Scene.UpdateOwner(_pickaxe, null, owner, new InputControls(), frames);
		}
		else
		{
			// The cast goes through object because C# allows no direct conversion from a type
			// parameter to a class derived from its constraint.
			Scene.UpdateServer(_pickaxe, (EquippedHandlerServer)(object)handler, new InputControls { Primary = true });
			Scene.UpdateServer(_pickaxe, (EquippedHandlerServer)(object)handler, new InputControls(), frames);
		}
	}

	[Fact]
	public void OwnerSwingsAreGoodOnTheMinableMaterialAndBadElsewhere()
	{
		// The rock sits ahead along +z and the crate off to +x. Only the rock's material and fluid
		// effect suit the pickaxe.
		var rock = Scene.Target("Rock", new Vector3(0, 0, 2), EMaterialType.Stone, EEntityFluidEffectType.MineHealth);
		Scene.Target("Crate", new Vector3(2, 0, 0), EMaterialType.Wood, EEntityFluidEffectType.Health);
		var owner = Scene.Player<EquippedHandlerOwner>("PlayerOwner");
		var statsHit = 0;
		_pickaxe.OnStatsHit.AddListener((stats, handler) => statsHit++);
		// The listener counts OnStatsHit calls, and one good hit on the rock should bring the
		// count to 1.
		_pickaxe.AddSwingDelay(0.2f).Equip(owner);
		var state = _pickaxe.EquippedState(owner);

		Swing(owner, 4);
		// After a good hit the readiness timer reads 0.5. A bad hit later reads 1.2 and a miss
		// reads 0.7, each measured after the frames its own swing runs.
		Assert.Equal(0.5f, state.TimeTillReady, 3);
		Assert.Equal("Melee Impact/Stone Good", owner.GetComponent<AudioSource>().lastOneShot.name);
		Assert.True(owner.GetComponent<Animator>().GetBool("SwingHitGood"));
		Assert.Equal(-25, rock.Fluids[EEntityFluidEffectType.MineHealth]);
		Assert.Equal(1, statsHit);

		Scene.UpdateOwner(_pickaxe, null, owner, new InputControls(), 6);
		// A yaw of 90 degrees turns forward from +z to +x, so the next swing meets the wooden
		// crate.
		owner.GetComponent<NetMovementClientOwner>().ActualFireRotation = Quaternion.Euler(0, 90, 0);
		Swing(owner, 4);
		Assert.Equal(1.2f, state.TimeTillReady, 3);
		Assert.Equal("Melee Impact/Wood Bad", owner.GetComponent<AudioSource>().lastOneShot.name);
		Assert.True(owner.GetComponent<Animator>().GetBool("SwingHitBad"));

		Scene.UpdateOwner(_pickaxe, null, owner, new InputControls(), 12);
		// A yaw of 180 degrees faces -z, where nothing stands.
		owner.GetComponent<NetMovementClientOwner>().ActualFireRotation = Quaternion.Euler(0, 180, 0);
		Swing(owner, 6);
		Assert.Equal(0.7f, state.TimeTillReady, 3);
	}

	[Fact]
	public void StructureAttachmentDecidesTheMaterialBeforeMaterialConfig()
	{
		var wall = Scene.Target("Wall", new Vector3(0, 0, 2), EMaterialType.Wood, EEntityFluidEffectType.Health);
		// The wall's own config says wood, but the attachment's prefab says stone, and the
		// expected sound is stone's.
		wall.gameObject.AddComponent<StructureAttachment>().Prefab = new StructurePrefab { Material = EMaterialType.Stone, MinableEffect = EEntityFluidEffectType.MineHealth };
		var owner = Scene.Player<EquippedHandlerOwner>("PlayerOwner");
		_pickaxe.Equip(owner);

		Swing(owner, 4);

		Assert.Equal("Melee Impact/Stone Good", owner.GetComponent<AudioSource>().lastOneShot.name);
	}

	[Fact]
	public void ServerSendsTheMaterialHitAndPlaysArrowHitOnStatsWithoutHitbox()
	{
		uLink.Network.isServer = true;
		var rock = Scene.Target("Rock", new Vector3(0, 0, 2), EMaterialType.Stone, EEntityFluidEffectType.MineHealth);
		var rockView = rock.gameObject.AddComponent<uLink.NetworkView>();
		rock.gameObject.AddComponent<PlayerAudioManagerServer>();
		var server = Scene.Player<EquippedHandlerServer>("PlayerServer");
		_pickaxe.Equip(server);

		Swing(server, 4);

		var hit = server.networkView.sent.Select(s => s.args[0]).OfType<NetworkEventMaterialHit>().Single();
		Assert.Equal(EMaterialType.Stone, hit.Material);
		Assert.True(hit.IsGood);
		// 1.5 is half a unit in front of the rock's centre at z = 2.
		Assert.Equal(new Vector3(0, 0, 1.5f), hit.Position);
		Assert.Equal(-25, rock.Fluids[EEntityFluidEffectType.MineHealth]);
		// The rock has stats but no HitboxIdentifier, so its own view records the ArrowHit sound
		// group.
		Assert.Equal(ESoundGroupType.ArrowHit, rockView.sent.Single().args[0]);
	}

	[Fact]
	public void AntilagHitboxIsClaimedByTheOwnerAndDamagedOnlyWhenTheServerGrantsIt()
	{
		var target = Scene.Target("Player", new Vector3(0, 0, 2), EMaterialType.Dirt, EEntityFluidEffectType.Health);
		target.gameObject.AddComponent<HitboxIdentifier>().RequiresAntilag = true;
		var owner = Scene.Player<EquippedHandlerOwner>("PlayerOwner");
		_pickaxe.Equip(owner);
		Swing(owner, 4);
		// The owner does not damage the antilag target itself. Instead it claims the hit with an
		// RPC sent to the server player.
		var claim = owner.networkView.sent.Single(s => s.rpcName == "ClaimAntilagHit");
		Assert.Equal(uLink.NetworkPlayer.server, claim.target);

		uLink.Network.isServer = true;
		var server = Scene.Player<EquippedHandlerServer>("PlayerServer");
		_pickaxe.Equip(server);
		// Cleared so that the next check covers only the server's own swing, which must leave the
		// target undamaged.
		target.Fluids.Clear();
		Swing(server, 4);
		Assert.Empty(target.Fluids);

		// Damage lands only once the server handles the owner's claim, using the HitboxIdentifier
		// recorded as the claim's first argument.
		_pickaxe.ClaimAntilagHitServer(server, (HitboxIdentifier)claim.args[0]);
		Assert.Equal(-25, target.Fluids[EEntityFluidEffectType.MineHealth]);
	}

	[Fact]
	public void ProxySwings()
	{
		var proxy = Scene.Player<EquippedHandlerProxy>("PlayerProxy");
		_pickaxe.Equip(proxy);

		_pickaxe.TriggerFireProxy(proxy);

		Assert.True(proxy.GetComponent<Animator>().GetBool("Fire"));
		// A proxy swing sets Fire and a use timer of 0.6.
		Assert.Equal(0.6f, _pickaxe.EquippedState(proxy).TimeTillUse);

		var withoutAnimator = Scene.Player<EquippedHandlerProxy>("PlayerProxy");
		// With CharacterAnimationInputs destroyed, HitMaterial still plays the impact sound.
		Object.Destroy(withoutAnimator.GetComponent<CharacterAnimationInputs>());
		_pickaxe.Equip(withoutAnimator);
		_pickaxe.HitMaterial(withoutAnimator, EMaterialType.Stone, Vector3.zero, Vector3.up, true);
		Assert.Equal("Melee Impact/Stone Good", withoutAnimator.GetComponent<AudioSource>().lastOneShot.name);
	}
}
