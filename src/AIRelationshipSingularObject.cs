using UnityEngine;

public sealed class AiRelationshipSingularObject : AIRelationshipSingularSimple
{
	public AiRelationshipSingularObject(int uid, ERelationshipTag tag, float initialSentiment) : base(uid, tag, initialSentiment)
	{
	}

	/// <summary>
	/// Unlike the creature version, sentiment changes and the perceive count rises whether or not
	/// the object is perceived.
	/// </summary>
	public override void Tick(float deltaTime, bool isPerceived, float sentimentDelta)
	{
		CommonTick();
		_sentiment += sentimentDelta;
		_perceiveCount++;
		if (isPerceived)
		{
			// Only a perceived tick updates the last known position; a uid that the tracker no
			// longer holds keeps the old one.
			var trackedObj = Singleton<EntityTracker>.Instance.GetObjectByUID(_uid);
			if (trackedObj != null)
			{
				_lastKnownPosition = trackedObj.GetCachedPosition();
			}
		}
		// Clamped to -100..100 as in HearAbout.
		_sentiment = Mathf.Clamp(_sentiment, -100, 100);
	}

	public override void HearAbout(float deltaValue)
	{
		_sentiment += deltaValue;
		_sentiment = Mathf.Clamp(_sentiment, -100, 100);
	}

	public override string ToString()
	{
		return string.Format("{0}:  Target: {3}   Last Position: {1}   Sentiment: {2}   Tag: {4}", GetType(), LastKnownPosition, CurrentSentiment, UID, _relationshipType);
	}
}
