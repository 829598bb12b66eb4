using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty scene, with no network role set.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Clear();
		uLink.Network.isServer = false;
		uLink.Network.isClient = false;
	}

	protected static void Frames(int count, float deltaTime = 0.1f)
	{
		for (var i = 0; i < count; i++)
		{
			Host.RunFrame(deltaTime);
		}
	}
}
