/*
 * Runs scene scripts frame by frame: a flyer following its path, the poison zone's curve on server
 * and client, a one-shot terrain splat assignment, and the anti-cheat client manager's load,
 * action and reconnection handling. Frames advances the scene by a chosen time step, so each
 * duration is a frame count times that step.
 */
using System;
using System.IO;
using EasyAntiCheat.Client;
using UnityEngine;
using Xunit;

public class SceneScriptTests : SceneTest
{
	[Fact]
	public void FlyerInRangeFollowsItsPathFacingAlongItAndDrawsItWithDebug()
	{
		uLink.Network.isClient = true;
		var flock = Scene.Flyer(700);
		// Six seconds pass (24 × 0.25). One short 0.01 s frame then gives a small step whose
		// direction should match the flyer's forward within 0.05.
		Frames(24, 0.25f);
		var flyer = flock.Rafaga;
		var before = flyer.position;

		Frames(1, 0.01f);
		Assert.NotEqual(Vector3.zero, before);
		Assert.True(Vector3.Distance((flyer.position - before).normalized, flyer.forward) < 0.05f);
		Assert.False(flyer.GetComponent<Animator>().GetBool("Flap"));
		// Flap is false at that point and true five seconds later.
		Frames(20, 0.25f);
		Assert.True(flyer.GetComponent<Animator>().GetBool("Flap"));

		// Nothing is drawn until flock.Debug is set, and then the same call draws 103 gizmos.
		Host.DrawGizmos();
		Assert.Empty(Gizmos.drawn);
		flock.Debug = true;
		Host.DrawGizmos();
		Assert.Equal(103, Gizmos.drawn.Count);
	}

	[Fact]
	public void FlyerOutOfRangeStaysPut()
	{
		uLink.Network.isClient = true;
		var flock = Scene.Flyer(1);

		// Seven and a half seconds pass, yet the flyer's local position stays at zero.
		Frames(30, 0.25f);

		Assert.Equal(Vector3.zero, flock.Rafaga.localPosition);
	}

	[Fact]
	public void ServerDestroysTheFlyer()
	{
		uLink.Network.isServer = true;
		var flock = Scene.Flyer(700);

		// On the server, a single frame is enough to destroy the flyer.
		Frames(1);

		Assert.True(flock == null);
	}

	[Fact]
	public void PoisonWeightFollowsTheCurveOnTheServerUntilItIsNetDestroyed()
	{
		uLink.Network.isServer = true;
		var poison = Scene.Network(Scene.PoisonPrefab(true)).NetInstantiate("TokarPoison", Vector3.zero, Quaternion.identity, 0);
		var zone = poison.GetComponent<EffectZone>();
		Assert.Equal(1, zone.Weight);

		// After 5 s (20 × 0.25) the weight is 0.75. The object still exists at 19.75 s (79 frames)
		// and is gone at 20 s.
		Frames(20, 0.25f);
		Assert.Equal(0.75f, zone.Weight);
		Frames(59, 0.25f);
		Assert.True(poison);
		Frames(1, 0.25f);
		Assert.False(poison);
	}

	[Fact]
	public void PoisonStrengthFollowsTheCurveOnAClientInItsOwnMaterial()
	{
		uLink.Network.isClient = true;
		var prefab = Scene.PoisonPrefab(false);
		var poison = Scene.Network(prefab).NetInstantiate("TokarPoison", Vector3.zero, Quaternion.identity, 0);
		var material = poison.GetComponentInChildren<Projector>().material;
		Assert.Equal(1, material.GetFloat("_Strength"));

		Frames(40, 0.25f);
		// At 10 s the strength is 0.5 on the instance's material while the prefab's material stays
		// at 0, so each instance uses its own material.
		Assert.Equal(0.5f, material.GetFloat("_Strength"));
		Assert.Equal(0, prefab.GetComponentInChildren<Projector>().material.GetFloat("_Strength"));

		// Qualified because both System and UnityEngine are imported, which makes a bare Object
		// ambiguous. Destroying the instance also destroys its material.
		UnityEngine.Object.Destroy(poison);
		Assert.True(material == null);
	}

	[Fact]
	public void TerrainSplatIsAssignedOnce()
	{
		var terrain = new GameObject("Terrain").AddComponent<Terrain>();
		var splat = terrain.gameObject.AddComponent<ChangeTerrainSplat>();
		splat.terrainData = new TerrainData();
		Frames(1);
		// Nothing is assigned until Assign is set. One frame later the data is assigned and the
		// flag is cleared.
		Assert.Null(terrain.terrainData);

		splat.Assign = true;
		Frames(1);

		Assert.Same(splat.terrainData, terrain.terrainData);
		Assert.False(splat.Assign);
	}

	[Fact]
	public void AntiCheatLoadsAuthenticatesAndIsReleasedOnQuit()
	{
		var antiCheat = Singleton<EACClientManager>.Instance;
		antiCheat.StartInit();
		antiCheat.Authenticate(new byte[] { 7 });

		Assert.Equal(LoadResult.Success, antiCheat.Result);
		Assert.Equal(1f, Singleton<GameManager>.Instance.LoadingProgress);
		// The runtime holds the token given to Authenticate until Host.Quit releases it.
		Assert.Equal(new byte[] { 7 }, Runtime.UserToken);
		Host.Quit();
		Assert.Null(Runtime.UserToken);
	}

	[Fact]
	public void AntiCheatActionDisconnectsAndShowsTheViolation()
	{
		uLink.Network.isClient = true;
		Singleton<GameManager>.Instance.LoadingText = "Loading";
		Singleton<EACClientManager>.Instance.StartInit();

		// An Action state change disconnects the client, shows the reason in the prompt panel and
		// clears the loading text.
		Runtime.ChangeState(StateChangeType.Action, "Untrusted module");

		Assert.False(uLink.Network.isClient);
		Assert.Equal("Game Client Violation: Untrusted module", Singleton<UI.PromptPanel>.Instance.Message);
		Assert.Equal(string.Empty, Singleton<GameManager>.Instance.LoadingText);
	}

	[Fact]
	public void AntiCheatLogsOnlyALostOrTimedOutReconnection()
	{
		Singleton<EACClientManager>.Instance.StartInit();
		var log = new StringWriter();
		var console = Console.Out;
		// Console output is captured here and restored in finally, so a failing assert does not
		// leave later tests writing into the StringWriter.
		Console.SetOut(log);
		try
		{
			Runtime.Connection.StatusMessage = "no reply";
			Runtime.Connection.Status = ConnectionStatus.Connected;
			Runtime.ChangeState(StateChangeType.ServerReconnection, "Reconnecting");
			Assert.DoesNotContain("no reply", log.ToString());
			// With status Connected the reconnection message is not logged; with TimedOut the
			// status message is logged.
			Runtime.Connection.Status = ConnectionStatus.TimedOut;
			Runtime.ChangeState(StateChangeType.ServerReconnection, "Reconnecting");
			Assert.Contains("EAC Client-Server Network Error: no reply", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
		}
	}
}
