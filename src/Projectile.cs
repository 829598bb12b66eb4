using System.Collections.Generic;
using UnityEngine;

public interface IProjectile
{
	void SetData(bool clientOnly, GameObject shooter);
	GameObject GetGameObject();
	void Launch(Vector3 position, Quaternion rotation, Vector3 velocity, GameObject shooter, bool isOwner);
	Projectile GetImpactBehavior();
}

/// <summary>
/// The component of the "BulletProjectile" prefab. Once launched it flies along its velocity until
/// the first collider in its path stops it; unless it is client-only, its EntityEffects are then
/// applied to the EntityStats there.
/// </summary>
public class Projectile : MonoBehaviour, IProjectile
{
	public Dictionary<EEntityFluidEffectType, float> EntityEffects;

	private bool _clientOnly;
	private bool _flying;
	private Vector3 _velocity;

	public void SetData(bool clientOnly, GameObject shooter)
	{
		_clientOnly = clientOnly;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public Projectile GetImpactBehavior()
	{
		return this;
	}

	public void Launch(Vector3 position, Quaternion rotation, Vector3 velocity, GameObject shooter, bool isOwner)
	{
		transform.position = position;
		transform.rotation = rotation;
		_velocity = velocity;
		_flying = true;
	}

	void Update()
	{
		if (!_flying)
		{
			return;
		}
		RaycastHit hit;
		if (Physics.Raycast(transform.position, _velocity, out hit, _velocity.magnitude * Time.deltaTime, ~0))
		{
			_flying = false;
			transform.position = hit.point;
			var stats = hit.transform.GetComponentInAncestors<EntityStats>();
			if (stats != null && !_clientOnly)
			{
				stats.ApplyEffects(EntityEffects);
			}
			return;
		}
		transform.position += _velocity * Time.deltaTime;
	}
}
