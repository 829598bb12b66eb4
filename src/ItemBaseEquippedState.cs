/*
 * Per-equip state shared by item types: timers such as TimeTillReady, an owner flag, and the
 * character, camera, animation, movement and audio references items read each update.
 */
using uLink;
using UnityEngine;

public class ItemBaseEquippedState
{
    public NetworkEntityManagerBase EntityManager;

    public CharacterMotorSimple Character;
    public EntityStats PlayerStats;

    public CharacterAnimationInputs Animator;

    public float TimeTillReady;
    public float TimeTillGet;
    public float TimeTillDrawn;
    public bool IsOwner;

    public Transform CamPivot;

    public NetMovementClientOwner OwnerMovement;

    public PlayerAudioManager AudioManager;

    public Transform ThirdPersonCamPos;

	public int LastHitTime;
}
