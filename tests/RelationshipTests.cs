/*
 * Checks how GenericRelationshipBuilder chooses a relationship type, and how creature and object
 * relationships change sentiment and last known position on each Tick. Tick takes a time step,
 * whether the object is perceived this tick, and a sentiment input.
 */
using UnityEngine;
using Xunit;

public class RelationshipTests : SceneTest
{
	private readonly GenericRelationshipBuilder _builder = new GenericRelationshipBuilder();

	/// <summary>
	/// Runs one frame after placing the object, as the tests also do after each move, before a
	/// relationship reads the position.
	/// </summary>
	private static TrackedObject Track(string name, Vector3 position)
	{
		var tracked = new GameObject(name).AddComponent<TrackedObject>();
		tracked.transform.position = position;
		Frames(1);
		return tracked;
	}

	[Fact]
	public void BuilderPicksTheRelationshipByWhatTheObjectIs()
	{
		var crate = Track("Crate", Vector3.zero);
		crate.gameObject.AddComponent<PerceivableObject>();
		var gone = Track("Gone", Vector3.zero);
		Object.Destroy(gone.gameObject);

		// A tracked object named as a player clone gives a creature relationship, which starts at
		// float.MinValue sentiment.
		var player = _builder.GenerateRelationship(Track("PlayerServer(Clone)", Vector3.zero));
		var crateRelationship = _builder.GenerateRelationship(crate);

		Assert.IsType<AIRelationshipSingularCreature>(player);
		Assert.Equal(float.MinValue, ((AIRelationshipSingularCreature)player).CurrentSentiment);
		Assert.IsType<AiRelationshipSingularObject>(crateRelationship);
		Assert.EndsWith("Sentiment: 0   Tag: Uncategorised", crateRelationship.ToString());
		// Without PerceivableObject, or once the object is destroyed, the builder returns null.
		Assert.Null(_builder.GenerateRelationship(Track("Stone", Vector3.zero)));
		Assert.Null(_builder.GenerateRelationship(gone));
	}

	[Fact]
	public void CreatureTicksTakeThePositionWhenPerceivedAndChangeSideOnTheNextPerceivedTick()
	{
		var player = Track("PlayerServer", new Vector3(3, 0, 4));
		var creature = (AIRelationshipSingularCreature)_builder.GenerateRelationship(player);

		// The first perceived tick takes the position and sets sentiment to -100, even though the
		// input is 30.
		creature.Tick(0.1f, true, 30);
		Assert.Equal(-100, creature.CurrentSentiment);
		Assert.Equal(new Vector3(3, 0, 4), creature.LastKnownPosition);

		player.transform.position = Vector3.zero;
		Frames(1);
		// An unperceived tick keeps the old position and moves sentiment by less than 0.01,
		// despite an input of 500.
		creature.Tick(0.1f, false, 500);
		Assert.Equal(new Vector3(3, 0, 4), creature.LastKnownPosition);
		Assert.InRange(creature.CurrentSentiment, -100, -99.99f);

		// After the 150 input the tag still reads Enemy. The next perceived tick reads Ally at
		// 100, with the new position.
		creature.Tick(0.1f, true, 150);
		Assert.EndsWith("Tag: Enemy", creature.ToString());
		creature.Tick(0.1f, true, 100);
		Assert.EndsWith("Tag: Ally", creature.ToString());
		Assert.Equal(100, creature.CurrentSentiment);
		Assert.Equal(Vector3.zero, creature.LastKnownPosition);

		Object.Destroy(player.gameObject);
		// Once the object is destroyed, further ticks leave sentiment at 100.
		creature.Tick(0.1f, true, -50);
		Assert.Equal(100, creature.CurrentSentiment);
	}

	[Fact]
	public void ObjectSentimentChangesOnEveryTickAndHearAboutClamps()
	{
		var crate = Track("Crate", new Vector3(1, 0, 0));
		crate.gameObject.AddComponent<PerceivableObject>();
		var relationship = (AiRelationshipSingularObject)_builder.GenerateRelationship(crate);

		// Object sentiment adds each tick's input whether or not the object is perceived: 0 + 20 =
		// 20, and later -100 + 10 = -90 after the object is gone. The position updates only on a
		// perceived tick while the object exists.
		relationship.Tick(0.1f, false, 20);
		Assert.Equal(20, relationship.CurrentSentiment);
		Assert.Equal(Vector3.zero, relationship.LastKnownPosition);
		relationship.Tick(0.1f, true, 0);
		Assert.Equal(new Vector3(1, 0, 0), relationship.LastKnownPosition);
		// HearAbout(-500), applied from 20, is held at the floor of -100.
		relationship.HearAbout(-500);
		Assert.Equal(-100, relationship.CurrentSentiment);

		Object.Destroy(crate.gameObject);
		relationship.Tick(0.1f, true, 10);
		Assert.Equal(new Vector3(1, 0, 0), relationship.LastKnownPosition);
		Assert.Equal(-90, relationship.CurrentSentiment);
	}
}
