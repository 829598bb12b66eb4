using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public enum EEntityFluidEffectType
{
	Health,
	MineHealth,
}

public enum EMaterialType
{
	Dirt,
	Stone,
	Wood,
}

public enum EHitboxItem
{
	None,
}

public enum ESoundGroupType
{
	Gunshot,
	DryFire,
	ArrowHit,
}

/// <summary>
/// The fluids of an entity, such as its health; effects add to them.
/// </summary>
public class EntityStats : MonoBehaviour
{
	public Dictionary<EEntityFluidEffectType, float> Fluids = new Dictionary<EEntityFluidEffectType, float>();

	public void ApplyEffects(Dictionary<EEntityFluidEffectType, float> effects)
	{
		foreach (var effect in effects)
		{
			float value;
			Fluids.TryGetValue(effect.Key, out value);
			Fluids[effect.Key] = value + effect.Value;
		}
	}
}

public class EntityStatsEvent : UnityEvent<EntityStats, EquippedHandlerBase>
{
}

/// <summary>
/// What a surface is made of, and which effect mines it.
/// </summary>
public class MaterialConfig : MonoBehaviour
{
	public EMaterialType Material;
	public EEntityFluidEffectType MinableEffect;
}

public class HitboxIdentifier : MonoBehaviour
{
	public bool RequiresAntilag;
}

public class HitInfo
{
	public Vector3 Point;
	public Vector3 Normal;
	public Transform Transform;

	public HitInfo(RaycastHit hit)
	{
		Point = hit.point;
		Normal = hit.normal;
		Transform = hit.transform;
	}
}

public class StructurePrefab
{
	public EMaterialType Material;
	public EEntityFluidEffectType MinableEffect;

	public EMaterialType GetMaterialType()
	{
		return Material;
	}
}

/// <summary>
/// A piece attached to a structure, made from its prefab.
/// </summary>
public class StructureAttachment : MonoBehaviour
{
	public StructurePrefab Prefab;
}

public static class StructureManager
{
	public static StructureAttachment GetAttachment(HitInfo hitInfo)
	{
		return hitInfo.Transform.GetComponentInAncestors<StructureAttachment>();
	}
}

public static class EffectManager
{
	/// <summary>
	/// A puff of the material at the point, facing along the normal.
	/// </summary>
	public static void StandardPuff(EMaterialType type, Vector3 position, Vector3 normal)
	{
		var puff = new GameObject("Puff " + type);
		puff.transform.position = position;
		puff.transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
	}
}

/// <summary>
/// The game's sound clips. The art is missing: each clip is a blank placeholder named by its use.
/// </summary>
public class AudioClipManager : MonoBehaviour
{
	private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

	public AudioClip GetMeleImpactSound(EMaterialType type, bool isGood)
	{
		return GetClip(string.Format("Melee Impact/{0} {1}", type, isGood ? "Good" : "Bad"));
	}

	public AudioClip GetGroupClip(ESoundGroupType group)
	{
		return GetClip("Group/" + group);
	}

	private AudioClip GetClip(string name)
	{
		AudioClip clip;
		if (!_clips.TryGetValue(name, out clip))
		{
			clip = AudioClip.Create(name, 1, 1, 44100, false);
			_clips[name] = clip;
		}
		return clip;
	}
}
