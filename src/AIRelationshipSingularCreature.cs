/*
 * Keeps one creature's sentiment toward a tracked uid. An unperceived tick only eases sentiment
 * toward zero. A perceived tick sets the Enemy/Ally tag from the sentiment's sign and counts the
 * sighting. If the entity tracker still holds the uid, it then stores the entity's position and
 * adds the delta. HearAbout adds outside input, and both paths clamp to -100..100.
 */
using UnityEngine;

public sealed class AIRelationshipSingularCreature : AIRelationshipSingularSimple
{
	public AIRelationshipSingularCreature(int uid, ERelationshipTag tag, float initialSentiment) : base(uid, tag, initialSentiment)
	{
	}

	public override void Tick(float deltaTime, bool isPerceived, float sentimentDelta)
	{
		CommonTick();
		_perceivedThisTick = isPerceived;
		if (!_perceivedThisTick)
		{
			// With t of 1e-06 each unperceived tick moves a millionth of the way to zero, e.g. 50
			// becomes 49.99995, and no clamp is applied.
			_sentiment = Mathf.Lerp(_sentiment, 0, 1e-06f);
			return;
		}

		// The tag uses sentiment from before this tick's delta; exactly zero counts as Ally.
		_relationshipType = _sentiment < 0 ? ERelationshipTag.Enemy : ERelationshipTag.Ally;

		_perceiveCount++;
		var trackedObj = Singleton<EntityTracker>.Instance.GetObjectByUID(_uid);
		if (trackedObj == null)
		{
			return;
		}

		_lastKnownPosition = trackedObj.GetCachedPosition();
		_sentiment += sentimentDelta;
		_sentiment = Mathf.Clamp(_sentiment, -100, 100);
	}

	public override void HearAbout(float deltaValue)
	{
		_sentiment += deltaValue;
		_sentiment = Mathf.Clamp(_sentiment, -100, 100);
	}

	public override string ToString()
	{
		return string.Format("{0}:  Target: {3}   Last Position: {1}   Sentiment: {2}  Tag: {4}", GetType(), LastKnownPosition, CurrentSentiment, UID, _relationshipType);
	}
}
