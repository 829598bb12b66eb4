// The start. It plays the engine's part with the stand-in (it builds what a scene would hold, sets the
// inspector fields and runs frames) and makes the calls that the rest of the game would make, one block
// a job, printing what came back.
using System;
using System.Linq;
using EasyAntiCheat.Client;
using UnityEngine;

// Three frames of the default 0.1 s each run with nothing in the scene before the quit, and
// Time.time shows how far the host clock got.
Console.WriteLine("== Empty scene");
Frames(3);
Host.Quit();
Console.WriteLine("ran 3 frames to t = {0:F1} s and quit", Time.time);

// The same key goes to the user-id lookup and to the format check, whose bool prints as passed or
// refused.
Console.WriteLine("== Licence");
const string madeUpKey = "QWERT-YUIOP-ASDFG-HJKLZ";
Console.WriteLine("user id: {0}", LicenceChalengeCalculator.GetUserIdFromLicenceKey(madeUpKey));
Console.WriteLine("format check of {0}: {1}", madeUpKey, LicenceChalengeCalculator.LicenceAppearsValid(madeUpKey) ? "passed" : "refused");

Console.WriteLine("== Gun, server");
Host.Clear();
Peer(true);
Scene.Network(Scene.BulletPrefab());
// The bullet prefab is registered so HNetworkManager can clone it by its name; the rifle's effect
// lowers Health by 40, and the 2 m target at z = 10 starts at 100.
var gun = new GunItem(100, "Items/Rifle", "Rifle").SetEntityEffect(EEntityFluidEffectType.Health, -40);
var server = Scene.Player<EquippedHandlerServer>("PlayerServer");
// Scene.Ammo takes the Bullet definition that GlobalItemManager registers in Awake; the reserve is
// later counted through GetStorage, an IStorable lookup on the player.
server.GetComponent<Inventory>().Items.Add(Scene.Ammo(7));
server.EquippedItem = new ItemInstance(gun, 1) { AuxData = 5 };
var target = Scene.Box("Target", new Vector3(0, 0, 10), Vector3.one * 2).AddComponent<EntityStats>();
target.Fluids[EEntityFluidEffectType.Health] = 100;
gun.Equip(server);
// Each frame runs Host.RunFrame with Scene.Delta (0.1 s), then the gun's server update on the
// handler's EquippedItem, whose clip (AuxData) holds 5.
Scene.UpdateServer(gun, server, new InputControls(), 8);
// Each shot is one frame with PrimaryTrigger set and one with it clear, so the trigger is released
// between the five presses.
for (var shot = 0; shot < 5; shot++)
{
	Scene.UpdateServer(gun, server, new InputControls { PrimaryTrigger = true });
	Scene.UpdateServer(gun, server, new InputControls());
}
Console.WriteLine("after 5 shots: clip {0}, reserve {1}", server.EquippedItem.AuxData, server.GetStorage().CountItem((int)EItemCode.Bullet));
// Another 30 idle frames, 3 s at 0.1 s, pass before the clip, the reserve and the target's health
// are read again.
Scene.UpdateServer(gun, server, new InputControls(), 30);
Console.WriteLine("after the reload: clip {0}, reserve {1}, target health {2}", server.EquippedItem.AuxData, server.GetStorage().CountItem((int)EItemCode.Bullet), target.Fluids[EEntityFluidEffectType.Health]);
Console.WriteLine("sent: {0}", Sent(server.networkView));

Console.WriteLine("== Gun, owner");
Host.Clear();
Peer(true);
Scene.Network(Scene.BulletPrefab());
// Its sends are later handed to the owner, so its 4 frames run under Peer(true), before the switch
// to the client side.
var preloader = Scene.Player<EquippedHandlerServer>("PlayerServer");
gun.Equip(preloader);
Scene.UpdateServer(gun, preloader, new InputControls(), 4);
Peer(false);
var owner = Scene.Player<EquippedHandlerOwner>("PlayerOwner");
owner.GetComponent<Inventory>().Items.Add(Scene.Ammo(3));
// The owner handler has no EquippedItem, so this instance, 2 rounds in AuxData, is the clip passed
// to every UpdateOwner call.
var ownerClip = new ItemInstance(gun, 1) { AuxData = 2 };
gun.Equip(owner);
// Each recorded send is cast to NetworkEventPreloadProjectile, and the Projectile found by its
// view id goes to the owner's gun; a send of any other type makes the cast throw.
Scene.HandPreloads(gun, preloader, owner);
Scene.UpdateOwner(gun, ownerClip, owner, new InputControls(), 8);
Console.WriteLine("HUD: {0}", Singleton<EquipmentContextHUD>.Instance.Text);
Scene.UpdateOwner(gun, ownerClip, owner, new InputControls { PrimaryTrigger = true });
// Scene.Player adds one AudioSource, used both as ImpactSource and by PlayGroupRandom, so
// lastOneShot is whichever clip played last.
Console.WriteLine("fired: clip {0}, Fire {1}, muzzle flashes {2}, sound {3}", ownerClip.AuxData, owner.GetComponentInChildren<Animator>().GetBool("Fire"), owner.GetComponent<CharacterAnimationInputs>().MuzzleFlashes, owner.GetComponent<AudioSource>().lastOneShot);
Console.WriteLine("HUD: {0}", Singleton<EquipmentContextHUD>.Instance.Text);
Console.WriteLine("ammo type: {0}", gun.GetAmmoType());

Console.WriteLine("== Melee");
Host.Clear();
Peer(false);
var pickaxe = new MeleeWeaponItem(101, "Items/Pickaxe", "Pickaxe").SetEntityEffect(EEntityFluidEffectType.MineHealth, -25);
// The rock at (0, 0, 2) is stone mined by MineHealth, and the crate at (2, 0, 0) is wood mined by
// Health; the miner stands at the origin.
var rock = Scene.Target("Rock", new Vector3(0, 0, 2), EMaterialType.Stone, EEntityFluidEffectType.MineHealth);
var crate = Scene.Target("Crate", new Vector3(2, 0, 0), EMaterialType.Wood, EEntityFluidEffectType.Health);
var miner = Scene.Player<EquippedHandlerOwner>("PlayerOwner");
pickaxe.OnStatsHit.AddListener((stats, handler) => Console.WriteLine("OnStatsHit: {0} by {1}", stats.name, handler.name));
pickaxe.Equip(miner);
foreach (var aim in new[] { 0f, 90f })
{
	// A yaw of 0 faces +z, toward the rock 2 m away; a yaw of 90 faces +x, toward the crate.
	miner.GetComponent<NetMovementClientOwner>().ActualFireRotation = Quaternion.Euler(0, aim, 0);
	// One frame with Primary held, then 12 idle frames (1.2 s), before the sound and Fire flag are
	// read; no item instance is passed.
	Scene.UpdateOwner(pickaxe, null, miner, new InputControls { Primary = true });
	Scene.UpdateOwner(pickaxe, null, miner, new InputControls(), 12);
	Console.WriteLine("swing at {0}: sound {1}, Fire {2}", aim, miner.GetComponent<AudioSource>().lastOneShot, miner.GetComponent<Animator>().GetBool("Fire"));
}
Console.WriteLine("SwingHitGood {0}, SwingHitBad {1}", miner.GetComponent<Animator>().GetBool("SwingHitGood"), miner.GetComponent<Animator>().GetBool("SwingHitBad"));
Console.WriteLine("rock MineHealth {0}, crate MineHealth {1}", rock.Fluids[EEntityFluidEffectType.MineHealth], crate.Fluids[EEntityFluidEffectType.MineHealth]);
// Without Host.Clear, the rock, crate and miner stay in the scene, and the swinger's last recorded
// send is read back as a NetworkEventMaterialHit.
Peer(true);
var swinger = Scene.Player<EquippedHandlerServer>("PlayerServer");
pickaxe.Equip(swinger);
Scene.UpdateServer(pickaxe, swinger, new InputControls { Primary = true });
Scene.UpdateServer(pickaxe, swinger, new InputControls(), 6);
var hit = (NetworkEventMaterialHit)swinger.networkView.sent.Last().args[0];
Console.WriteLine("sent: {0}; material hit {1} at {2}, good {3}", Sent(swinger.networkView), hit.Material, hit.Position, hit.IsGood);

Console.WriteLine("== Spawning");
Host.Clear();
Peer(true);
var boars = new SpawnConfiguration { Object = Scene.SpawnGround() };
// The rooftop is as large as the meadow but 10 m further along x, a cell width, and sits on the
// constructions layer instead of the terrain layer.
Scene.Box("Rooftop", new Vector3(15, 0, 5), new Vector3(10, 1, 10), LayerMaskManager.ConstructionsLayer);
var cells = new[] { new PlayerActivityCell { Cell = 0 }, new PlayerActivityCell { Cell = 1 } };
foreach (var cell in cells)
{
	boars.CellSpawnRates[cell.Cell] = 3;
	boars.ActivateCell(cell);
}
// No frames run here; UpdateCell gets the time directly as 0, 60, 120 and 180 s.
for (var minute = 0; minute < 4; minute++)
{
	foreach (var cell in cells)
	{
		boars.UpdateCell(cell, minute * 60);
		var record = boars.CellData[cell.Cell];
		Console.WriteLine("t = {0} s, cell {1}: {2} spawned, fatigue {3}; {4}", minute * 60, cell.Cell, record.Objects.Count, record.CellFatigue, string.Join(" ", record.Objects.Select(o => o.transform.position)));
	}
}
boars.DeActivateCell(cells[0]);
// The NetworkView search matches any object in the scene, including any made for cell 1, which
// stays active.
Console.WriteLine("after DeActivateCell: {0} in cell 0, fatigue {1}, any boar left in the scene: {2}", boars.CellData[0].Objects.Count, boars.CellData[0].CellFatigue, GameObject.FindObjectOfType<uLink.NetworkView>() != null);

Console.WriteLine("== AI relationships");
Host.Clear();
var builder = new GenericRelationshipBuilder();
// Each AddComponent runs TrackedObject.Awake, which takes the next uid from the EntityTracker; the
// first object sits 5 m out at (3, 0, 4).
var tracked = new[] { "PlayerServer(Clone)", "Crate", "Stone" }.Select(name => new GameObject(name).AddComponent<TrackedObject>()).ToArray();
tracked[0].transform.position = new Vector3(3, 0, 4);
tracked[1].gameObject.AddComponent<PerceivableObject>();
// One frame lets each TrackedObject.Update cache its position; before that, GetCachedPosition
// returns zero.
Frames(1);
foreach (var trackedObject in tracked)
{
	var relationship = builder.GenerateRelationship(trackedObject);
	if (relationship == null)
	{
		Console.WriteLine("{0}: no relationship", trackedObject.name);
		continue;
	}
	// Four ticks of 0.1 s: perceived with +30, unperceived with 0, perceived with +150, then
	// perceived with 0; the relationship's ToString prints after each.
	foreach (var (perceived, delta) in new[] { (true, 30f), (false, 0f), (true, 150f), (true, 0f) })
	{
		relationship.Tick(0.1f, perceived, delta);
		Console.WriteLine("{0}, {1}: {2}", perceived ? "perceived" : "unperceived", delta, relationship);
	}
}

Console.WriteLine("== Flyer");
Host.Clear();
Peer(false);
var flyer = Scene.Flyer(700);
flyer.Debug = true;
for (var second = 0; second <= 15; second += 5)
{
	Console.WriteLine("t = {0:F0} s: flyer at {1}, facing {2}, Flap {3}", Time.time, flyer.Rafaga.position, flyer.Rafaga.forward, flyer.Rafaga.GetComponent<Animator>().GetBool("Flap"));
	// Each step is 20 frames of 0.25 s, so the readings are 5 s apart.
	Frames(20, 0.25f);
}
Host.DrawGizmos();
Console.WriteLine("gizmos: {0} shapes, first {1}", Gizmos.drawn.Count, Gizmos.drawn[0]);

Console.WriteLine("== Poison");
// The server prefab carries an EffectZone whose Weight prints; the client's prefab carries a
// projector whose _Strength prints.
foreach (var onServer in new[] { true, false })
{
	Host.Clear();
	Peer(onServer);
	var poison = Scene.Network(Scene.PoisonPrefab(onServer)).NetInstantiate("TokarPoison", Vector3.zero, Quaternion.identity, 0);
	var projector = poison.GetComponentInChildren<Projector>();
	for (var second = 0; second <= 20; second += 5)
	{
		// Unity's bool test of a destroyed object is false, so !poison catches the destruction
		// before any component is read; the last reading falls at the 20 s Lifetime.
		Console.WriteLine("{0}, t = {1:F0} s: {2}", onServer ? "server" : "client", Time.time, !poison ? "destroyed" : onServer ? "weight " + poison.GetComponent<EffectZone>().Weight : "strength " + projector.material.GetFloat("_Strength"));
		Frames(20, 0.25f);
	}
}

Console.WriteLine("== Terrain swap");
Host.Clear();
var terrain = new GameObject("Terrain").AddComponent<Terrain>();
var splat = terrain.gameObject.AddComponent<ChangeTerrainSplat>();
splat.terrainData = new TerrainData { name = "Winter splat" };
Console.WriteLine("before: {0}", terrain.terrainData == null ? "no terrain data" : terrain.terrainData.name);
// Assign is set after the data, and one frame runs before the terrain data and the flag are read
// again.
splat.Assign = true;
Frames(1);
Console.WriteLine("after: {0}, Assign {1}", terrain.terrainData.name, splat.Assign);

Console.WriteLine("== Anti-cheat");
Host.Clear();
Peer(false);
Singleton<GameManager>.Instance.LoadingText = "Loading";
var antiCheat = Singleton<EACClientManager>.Instance;
antiCheat.StartInit();
antiCheat.Authenticate(new byte[] { 1, 2, 3 });
// UserToken is read for its length, so it must be non-null here.
Console.WriteLine("result {0} ({1}), loading progress {2}, token {3} bytes", antiCheat.Result, antiCheat.ResultMessage, Singleton<GameManager>.Instance.LoadingProgress, Runtime.UserToken.Length);
Runtime.Connection.Status = ConnectionStatus.Lost;
Runtime.Connection.StatusMessage = "no reply";
Runtime.ChangeState(StateChangeType.ServerReconnection, "Reconnecting");
Runtime.ChangeState(StateChangeType.Action, "Untrusted module");
// Message is what PromptPanel.EACError last set.
Console.WriteLine("prompt \"{0}\", loading text \"{1}\", still connected {2}", Singleton<UI.PromptPanel>.Instance.Message, Singleton<GameManager>.Instance.LoadingText, uLink.Network.isClient);
Host.Quit();
Console.WriteLine("after quit, token released: {0}", Runtime.UserToken == null);

// Groups sends by RPC name and first-argument type, in order of first appearance; three
// EquipNetworkEvent sends of NetworkEventTriggerFire give "EquipNetworkEvent
// NetworkEventTriggerFire x3". Every send needs a non-null first argument.
static string Sent(uLink.NetworkView view)
{
	return string.Join(", ", view.sent.GroupBy(s => s.rpcName + " " + s.args[0].GetType().Name).Select(g => g.Key + " x" + g.Count()));
}

// Exactly one of isServer and isClient is true after each call.
static void Peer(bool onServer)
{
	uLink.Network.isServer = onServer;
	uLink.Network.isClient = !onServer;
}

// The default 0.1 s equals Scene.Delta, so these frames step time like UpdateServer and
// UpdateOwner.
static void Frames(int count, float deltaTime = 0.1f)
{
	for (var i = 0; i < count; i++)
	{
		Host.RunFrame(deltaTime);
	}
}
