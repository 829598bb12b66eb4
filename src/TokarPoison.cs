/*
 * A timed poison area. On the server it drives an EffectZone weight and destroys itself over the
 * network after Lifetime seconds. On clients it drives a projector material's "_Strength". Both
 * follow WeightOverLifetime sampled at elapsed time over Lifetime and clamped to 0..1. Every
 * SlowUpdate tick refreshes the value.
 */
using UnityEngine;

public class TokarPoison : SlowUpdater
{
	public AnimationCurve	WeightOverLifetime = new AnimationCurve();
	public float			Lifetime = 30f;

	private EffectZone		_effectZone;
	private float			_timeAlive;
	private Projector		_projector;
	private Material		_materialInstance;

	void Awake()
	{
		_effectZone = GetComponent<EffectZone>();
		if (_effectZone == null)
		{
			// The projector is looked up only when no EffectZone is present.
			_projector = GetComponentInChildren<Projector>();
			if (_projector)
			{
				// The copied material keeps strength changes off the shared asset, and OnDestroy
				// destroys the copy.
				_materialInstance = new Material(_projector.material);
				_projector.material = _materialInstance;
			}
		}
	}

	public override void OnNetInstantiate()
	{
		// Resetting here restarts the curve at zero for each network instantiation.
		_timeAlive = 0;

		if (uLink.Network.isClient)
		{
			_projector.material.SetFloat("_Strength", 1.0f);
		}
		else
		{
			_effectZone.Weight = 1.0f;
			Invoke("DelayDestroy", Lifetime);
		}

		base.OnNetInstantiate();
	}

	void DelayDestroy()
	{
		Singleton<HNetworkManager>.Instance.NetDestroy(networkView);
	}

	public override float SlowUpdate(float tickSize)
	{
		_timeAlive += tickSize;
		// With Lifetime 30, 15 seconds alive samples the curve at 0.5.
		var currentWeight = Mathf.Clamp(WeightOverLifetime.Evaluate(_timeAlive / Lifetime), 0, 1);

		if (uLink.Network.isClient)
		{
			_projector.material.SetFloat("_Strength", currentWeight);
		}
		else
		{
			_effectZone.Weight = currentWeight;
		}

		return 5.0f;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (_materialInstance != null)
		{
			Destroy(_materialInstance);
		}
	}
}
