using System.Collections.Generic;
using UnityEngine;

public enum ERelationshipTag
{
	Enemy,
	Ally,
	Uncategorised,
}

/// <summary>
/// How an NPC regards one thing in the world.
/// </summary>
public interface AIIRelationship
{
	void Tick(float deltaTime, bool isPerceived, float sentimentDelta);
	void HearAbout(float deltaValue);
}

/// <summary>
/// A relationship with a single tracked object, by its uid.
/// </summary>
public abstract class AIRelationshipSingularSimple : AIIRelationship
{
	protected int _uid;
	protected float _sentiment;
	protected ERelationshipTag _relationshipType;
	protected bool _perceivedThisTick;
	protected int _perceiveCount;
	protected Vector3 _lastKnownPosition;

	protected AIRelationshipSingularSimple(int uid, ERelationshipTag tag, float initialSentiment)
	{
		_uid = uid;
		_relationshipType = tag;
		_sentiment = initialSentiment;
	}

	public Vector3 LastKnownPosition { get { return _lastKnownPosition; } }
	public float CurrentSentiment { get { return _sentiment; } }
	public int UID { get { return _uid; } }

	/// <summary>
	/// Starts a tick: nothing is perceived until the tick says so.
	/// </summary>
	protected void CommonTick()
	{
		_perceivedThisTick = false;
	}

	public abstract void Tick(float deltaTime, bool isPerceived, float sentimentDelta);
	public abstract void HearAbout(float deltaValue);
}

public abstract class RelationshipBuilderBase
{
	public abstract AIIRelationship GenerateRelationship(ITrackedObject trackedObject);
}

public interface ITrackedObject
{
	GameObject GetGameObject();
	int GetUID();
	Vector3 GetCachedPosition();
}

/// <summary>
/// Registers its object with the EntityTracker while it lives, and caches its position each frame.
/// </summary>
public class TrackedObject : MonoBehaviour, ITrackedObject
{
	private int _uid;
	private Vector3 _cachedPosition;

	void Awake()
	{
		_uid = Singleton<EntityTracker>.Instance.Track(this);
	}

	void Update()
	{
		_cachedPosition = transform.position;
	}

	void OnDestroy()
	{
		if (Singleton<EntityTracker>.HasInstance())
		{
			Singleton<EntityTracker>.Instance.Untrack(_uid);
		}
	}

	public GameObject GetGameObject() { return gameObject; }
	public int GetUID() { return _uid; }
	public Vector3 GetCachedPosition() { return _cachedPosition; }
}

public class EntityTracker : MonoBehaviour
{
	private readonly Dictionary<int, ITrackedObject> _objects = new Dictionary<int, ITrackedObject>();
	private int _lastUid;

	/// <summary>
	/// Starts tracking the object and returns its new uid.
	/// </summary>
	public int Track(ITrackedObject trackedObject)
	{
		_objects[++_lastUid] = trackedObject;
		return _lastUid;
	}

	public void Untrack(int uid)
	{
		_objects.Remove(uid);
	}

	public ITrackedObject GetObjectByUID(int uid)
	{
		ITrackedObject trackedObject;
		_objects.TryGetValue(uid, out trackedObject);
		return trackedObject;
	}
}

public interface IPerceivableObject
{
}

/// <summary>
/// Marks an object that NPCs can perceive.
/// </summary>
public class PerceivableObject : MonoBehaviour, IPerceivableObject
{
}
