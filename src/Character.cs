using UnityEngine;

public class CharacterMotorSimple : MonoBehaviour
{
	public class MotorState
	{
		public float SightedVelocity;
		public float SightedAmount;
	}

	public MotorState State = new MotorState();
	public bool HasSightedWeapon;
	public Vector3 CurrentVelocity;
	public bool IsGrounded = true;
	public float SprintDisabledUntil;

	public void DisableSprintTimeout(float timeout)
	{
		SprintDisabledUntil = Time.time + timeout;
	}
}

/// <summary>
/// Passes the character's animation inputs to its Animator and counts the muzzle flashes shown.
/// </summary>
public class CharacterAnimationInputs : MonoBehaviour
{
	public int MuzzleFlashes;

	public void SetTrigger(string name)
	{
		GetComponentInChildren<Animator>().SetTrigger(name);
	}

	public void TriggerMuzzleFlash(Vector3 offset, Vector3 fpsOffset)
	{
		MuzzleFlashes++;
	}
}

/// <summary>
/// The owner's predicted aim, from which its shots and swings start.
/// </summary>
public class NetMovementClientOwner : MonoBehaviour
{
	public Vector3 ActualFirePosition;
	public Quaternion ActualFireRotation = Quaternion.identity;
}

public class PlayerAudioManager : MonoBehaviour
{
	public AudioSource ImpactSource;

	public void PlayGroupRandom(ESoundGroupType group, float volume)
	{
		GetComponent<AudioSource>().PlayOneShot(Singleton<AudioClipManager>.Instance.GetGroupClip(group), volume);
	}
}

public class PlayerAudioManagerServer : MonoBehaviour
{
	/// <summary>
	/// Tells the clients to play the group on this player's footstep source.
	/// </summary>
	public void PlaySoundServerFootstepSource(ESoundGroupType group)
	{
		gameObject.uLinkNetworkView().RPC("PlaySoundFootstepSource", uLink.RPCMode.Others, group);
	}
}
