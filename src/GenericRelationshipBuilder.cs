/*
 * Turns a tracked object into a relationship. A missing game object logs an error and yields null.
 * A name containing "PlayerServer" gives a creature relationship tagged Enemy. Any other object
 * with an IPerceivableObject component gives an uncategorised object relationship at sentiment 0,
 * and anything else gives null.
 */
using UnityEngine;

/// <summary>
/// Builds a relationship between the NPC and anything in the world
/// </summary>
public class GenericRelationshipBuilder : RelationshipBuilderBase
{
	public override AIIRelationship GenerateRelationship(ITrackedObject trackedObject)
	{
		var gameObject = trackedObject.GetGameObject();
		// Unity's bool conversion also treats a destroyed GameObject as missing.
		if (!gameObject)
		{
			Debug.LogError(string.Format("Tracked Object {0}: GameObject was null.", trackedObject.GetUID()));
			return null;
		}

		var uid = trackedObject.GetUID();

		if (gameObject.name.Contains("PlayerServer"))
		{
			return new AIRelationshipSingularCreature(uid, ERelationshipTag.Enemy, float.MinValue);
		}
		
		var perceivableObj = gameObject.GetComponentByInterface<IPerceivableObject>();
		if (perceivableObj == null) return null;
		return new AiRelationshipSingularObject(uid, ERelationshipTag.Uncategorised, 0);
	}
}
