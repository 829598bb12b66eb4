/*
 * Implements a melee weapon whose swing is a countdown. TriggerSwing sets TimeTillUse to _useTime,
 * and while the remaining time lies between _pointOfPastHit and _pointOfImpact each update
 * raycasts _bladeLength ahead. The first hit ends the swing and sets a recovery time that is
 * shorter when the surface's minable effect matches PrimaryEffectType. The owner plays material
 * feedback locally and claims antilag hits for hitboxes that need them. The server sends
 * material-hit events, applies effects to other targets, and applies granted antilag hits in
 * AntilagHitGrantedServer. Proxies only run the swing timer through TriggerFireProxy.
 */
using Assets.Scripts.Core;
using UnityEngine;
using uLink;

/// <summary>
/// Adds TimeTillUse, the remaining swing time; at 0 or below no swing is active and a new one may
/// start.
/// </summary>
public class MeleeWeaponEquippedState : ItemBaseEquippedState
{
    public float TimeTillUse;
}

public class MeleeWeaponItem : WeaponBaseItem<MeleeWeaponItem, MeleeWeaponEquippedState>, INetSerialiable<EItemStateType>, IItem, IEquipTriggerFire, IEquipMaterialHit
{

    /// <summary>
    /// Hits on surfaces whose MinableEffect equals this count as good, which gives a shorter
    /// recovery and the good impact sound and animation.
    /// </summary>
    protected EEntityFluidEffectType PrimaryEffectType = EEntityFluidEffectType.MineHealth;
    /// <summary>
    /// Invoked with the hit EntityStats and the handler after effects are applied, on both owner
    /// and server.
    /// </summary>
    public EntityStatsEvent OnStatsHit = new EntityStatsEvent();

    /// <summary>
    /// Measured in remaining TimeTillUse: the hit window is open while remaining time is below
    /// _pointOfImpact and above _pointOfPastHit. With _useTime 0.6, that is from 0.4 s to 0.5 s
    /// after the swing starts.
    /// </summary>
    private float _pointOfImpact   = 0.2f;
    /// <summary>
    /// Recovery after a swing that hits nothing: TimeTillReady becomes _resetTimer + _swindDelay,
    /// 0.5 s by default.
    /// </summary>
    private float _resetTimer      = 0.5f;
    private float _useTime         = 0.6f;
    private float _swindDelay      = 0;
    /// <summary>
    /// Raycast length from the aim origin, also the distance ahead of CamPivot used as the antilag
    /// cast origin.
    /// </summary>
    private float _bladeLength     = 3f;
    /// <summary>
    /// Recovery after a hit, before _swindDelay is added: 0.3 s for a good surface, 1 s for a bad
    /// one.
    /// </summary>
    private float _goodResetTime   = .3f;
    private float _badResetTime    = 1f;
    private float _pointOfPastHit  = 0.1f;

    /// <summary>
    /// Registers the damage tooltip panel and the generic melee description.
    /// </summary>
    public MeleeWeaponItem(int itemId, string nameKey, string iconName) : base(itemId, nameKey, iconName)
    {
        AddTooltipPanel(EToolTipPanel.Damage);
        SetDescriptionTag("Items/Descriptions/Generic Melee Item");
    }

    public MeleeWeaponItem SetPrimaryEffect(EEntityFluidEffectType type)
    {
        PrimaryEffectType = type;
        return this;
    }

    #region Local Player

    protected override void EquipOwner(EquippedHandlerOwner player, MeleeWeaponEquippedState state, bool gearSlot = false)
    {
    }

    protected override void OnReady(MeleeWeaponEquippedState state, float delta)
    {
    }

    public override void UpdateEqippedOwner(float delta, ItemInstance itemInstance, EquippedHandlerOwner handler, ref InputControls input, int slotNumber, bool gearSlot = false)
    {
        var meleeState = EquippedState(handler);

        if (!UpdateCommon(meleeState, delta))
        {
            return;
        }



        // A swing starts only when none is active. The countdown below runs in the same update, so
        // the first delta is spent at once.
        if (input.Primary && meleeState.TimeTillUse <= 0f)
        {
            TriggerSwing(meleeState);

        }

        if (meleeState.TimeTillUse > 0f)
        {
            meleeState.TimeTillUse -= delta;

            // The swing ended without a hit, so the no-hit recovery starts.
            if (meleeState.TimeTillUse <= 0f)
            {
                meleeState.TimeTillReady = _resetTimer + _swindDelay;
            }
            else if (meleeState.TimeTillUse < _pointOfImpact && meleeState.TimeTillUse > _pointOfPastHit)
            {
                // Inside the window the owner raycasts every update from its predicted fire pose
                // until something is hit.
                Vector3 position = meleeState.OwnerMovement.ActualFirePosition;
                Vector3 dir = meleeState.OwnerMovement.ActualFireRotation * Vector3.forward;

                // Try to raycast
                RaycastHit? raycastHit = RaycastScene(meleeState, position, dir, _bladeLength);

                if (raycastHit != null)
                {
                    var hit = raycastHit.Value;

                    EMaterialType material;
                    // is it attached to the stuff
                    var attachment = StructureManager.GetAttachment(new HitInfo(hit));
                    // Structure attachments decide material and goodness first. Otherwise the
                    // nearest MaterialConfig up the hierarchy decides. With neither, the surface
                    // counts as Dirt and as bad.
                    bool isGood = false;
                    if (attachment != null)
                    {
                        material = attachment.Prefab.GetMaterialType();
                        if (attachment.Prefab.MinableEffect == PrimaryEffectType)
                        {
                            isGood = true;
                        }
                    }
                    else
                    {
                        var materialConfig = hit.collider.transform.GetComponentInAncestors<MaterialConfig>();
                        if (materialConfig == null)
                        {
                            material = EMaterialType.Dirt;
                        }
                        else
                        {
                            material = materialConfig.Material;
                            if (materialConfig.MinableEffect == PrimaryEffectType)
                            {
                                isGood = true;
                            }
                        }
                    }

                    // IS GOOD
                    HitMaterial(handler, material, hit.point, Vector3.Reflect(dir, hit.normal), isGood);

                    // Hitboxes that need antilag are only claimed here, and their effects come
                    // from AntilagHitGrantedServer. Other targets that have EntityStats get
                    // effects and OnStatsHit directly.
                    var hitBox = raycastHit.Value.transform.GetComponent<HitboxIdentifier>();
                    if (hitBox != null && hitBox.RequiresAntilag)
                    {
                        ClaimAntilagHit(handler, meleeState, hitBox);
                    }

                    var hitStats = raycastHit.Value.transform.GetComponentInAncestors<EntityStats>();


                    if (hitStats != null && (hitBox == null || !hitBox.RequiresAntilag))
                    {
                        ApplyEffects(handler, hitStats, hit.point, hit.normal, dir, EHitboxItem.None);
                        OnStatsHit.Invoke(hitStats, handler);
                    }

                    // The hit ends the swing, so there is at most one hit per swing. Recovery and
                    // the sprint block depend on isGood: 0.3 s good or 1 s bad with no swing
                    // delay.
                    meleeState.TimeTillUse = -1f;
                    meleeState.TimeTillReady = _swindDelay + (isGood ? _goodResetTime : _badResetTime);
                    meleeState.Character.DisableSprintTimeout(meleeState.TimeTillReady);
                }
            }
        }
    }

    protected override void UnEquipOwner(EquippedHandlerOwner player, MeleeWeaponEquippedState state, bool gearSlot = false)
    {
    }
    #endregion

    #region Other player

    protected override void EquipProxy(EquippedHandlerProxy player, MeleeWeaponEquippedState state, bool gearSlot = false)
    {
    }

    /// <summary>
    /// Proxies run only the common update; their swing timer is started by TriggerFireProxy.
    /// </summary>
    public override void UpdateEqippedProxy(float delta, ItemInstance itemInstance, EquippedHandlerProxy handler, int slotNumber, bool gearSlot = false)
    {
        var meleeState = EquippedState(handler);

        if (!UpdateCommon(meleeState, delta))
        {
            return;
        }
    }

    protected override void UnEquipProxy(EquippedHandlerProxy player, MeleeWeaponEquippedState state, bool gearSlot = false)
    {
    }

    #endregion

    #region Server
    protected override void EquipServer(EquippedHandlerServer player, MeleeWeaponEquippedState state, bool gearSlot = false)
    {
    }

    public override void UpdateEquippedServer(float delta, ItemInstance itemInstance, EquippedHandlerServer handler, ref InputControls input, int slotNumber, bool gearSlot = false)
    {
        var meleeState = EquippedState(handler);

        if (!UpdateCommon(meleeState, delta))
        {
            return;
        }


        // Starting a swing on the server also queues a NetworkEventTriggerFire.
        if (input.Primary && meleeState.TimeTillUse <= 0f)
        {
            TriggerSwing(meleeState);
            handler.AddEquipNetworkEvent(new NetworkEventTriggerFire(), true);
        }

        if (meleeState.TimeTillUse > 0f)
        {
            meleeState.TimeTillUse -= delta;
            if (meleeState.TimeTillUse <= 0f)
            {
                meleeState.TimeTillReady = _resetTimer + _swindDelay;
            }
            else if (meleeState.TimeTillUse < _pointOfImpact && meleeState.TimeTillUse > _pointOfPastHit)
            {
                // The server aims from CamPivot rather than from the owner's predicted pose.
                Vector3 position = meleeState.CamPivot.position;
                Vector3 dir = meleeState.CamPivot.rotation * Vector3.forward;

                // determine which material we are hitting
                var raycastHit = RaycastScene(meleeState, position, dir, _bladeLength);
                if (raycastHit != null)
                {
                    // Unlike the owner, the server classifies the surface only by MaterialConfig
                    // and not by structure attachments. It sends the result as a
                    // NetworkEventMaterialHit, with the reflected direction as the normal.
                    var materialConfig = raycastHit.Value.collider.transform.GetComponentInAncestors<MaterialConfig>();
                    EMaterialType material;
                    bool isGood = false;
                    if (materialConfig == null)
                    {
                        material = EMaterialType.Dirt;
                    }
                    else
                    {
                        material = materialConfig.Material;
                        if (materialConfig.MinableEffect == PrimaryEffectType)
                        {
                            isGood = true;
                        }
                    }

                    handler.AddEquipNetworkEvent(new NetworkEventMaterialHit()
                    {
                        Material = material,
                        Position = raycastHit.Value.point,
                        Normal = Vector3.Reflect(dir, raycastHit.Value.normal),
                        IsGood = isGood
                    }, true);

                    // determine if the thing we hit has health
                    var hitBox = raycastHit.Value.transform.GetComponent<HitboxIdentifier>();
                    var hitStats = raycastHit.Value.transform.GetComponentInAncestors<EntityStats>();

                    // Hitboxes requiring antilag are skipped here and handled by
                    // AntilagHitGrantedServer. A hitbox without that flag gets effects when
                    // EntityStats is found. A target with no hitbox also plays the ArrowHit sound
                    // through its PlayerAudioManagerServer, if it has one.
                    if (hitBox != null)
                    {
                        if (!hitBox.RequiresAntilag)
                        {
                            if (hitStats != null)
                            {
                                ApplyEffects(handler, hitStats, raycastHit.Value.point, raycastHit.Value.normal, dir, EHitboxItem.None);
                                OnStatsHit.Invoke(hitStats, handler);
                            }
                        }
                    }
                    else if (hitStats != null)
                    {
                        ApplyEffects(handler, hitStats, raycastHit.Value.point, raycastHit.Value.normal, dir, EHitboxItem.None);
                        OnStatsHit.Invoke(hitStats, handler);
                        var audioManager = hitStats.GetComponent<PlayerAudioManagerServer>();
                        if (audioManager != null)
                        {
                            audioManager.PlaySoundServerFootstepSource(ESoundGroupType.ArrowHit);
                        }
                    }

                    


                    // Same one-hit end of swing and recovery as on the owner.
                    meleeState.TimeTillUse = -1f;
                    meleeState.TimeTillReady = _swindDelay + (isGood ? _goodResetTime : _badResetTime);
                    meleeState.Character.DisableSprintTimeout(meleeState.TimeTillReady);
                }
            }
        }
    }

    /// <summary>
    /// Applies effects at the rewound hit point shifted by nowOffset, then raises OnStatsHit.
    /// </summary>
    protected override void AntilagHitGrantedServer(EquippedHandlerBase handler, HitInfo raycastHit, Vector3 nowOffset, EntityStats hitStats, EHitboxItem hitbox, Vector3 bulletDir)
    {
        ApplyEffects(handler, hitStats, raycastHit.Point + nowOffset, raycastHit.Normal, bulletDir, hitbox);
        OnStatsHit.Invoke(hitStats, handler);
    }

    /// <summary>
    /// The cast origin sits at the blade's full reach: CamPivot plus _bladeLength along the aim, 3
    /// units ahead by default.
    /// </summary>
    protected override void GetAntilagCastDir(EquippedHandlerBase handler, out Vector3 bulletDir, out Vector3 origin)
    {
        var state = EquippedState(handler);
        bulletDir = state.CamPivot.rotation * Vector3.forward;

        origin = state.CamPivot.position + bulletDir * _bladeLength;
    }

    protected override void UnEquipServer(EquippedHandlerServer player, MeleeWeaponEquippedState state, bool gearSlot = false)
    {
    }
    #endregion

    public void TriggerFireProxy(EquippedHandlerBase handler)
    {
        var meleeState = EquippedState(handler);
        TriggerSwing(meleeState);
    }

    /// <summary>
    /// Sets the swing countdown and blocks sprinting for its length; the animation trigger is
    /// skipped when no Animator is set.
    /// </summary>
    private void TriggerSwing(MeleeWeaponEquippedState state)
    {
        state.TimeTillUse = _useTime;
        state.Character.DisableSprintTimeout(state.TimeTillUse);
        if (state.Animator != null)
        {
            state.Animator.SetTrigger("Fire");
        }
    }

    /// <summary>
    /// Plays the material impact sound and puff at the hit point, using the reflected direction as
    /// the puff normal, then the good or bad hit animation.
    /// </summary>
    public void HitMaterial(EquippedHandlerBase handler, EMaterialType type, Vector3 position, Vector3 normal, bool isGood)
    {
        MeleeWeaponEquippedState state = EquippedState(handler);

        state.AudioManager.ImpactSource.PlayOneShot(Singleton<AudioClipManager>.Instance.GetMeleImpactSound(type, isGood));
        EffectManager.StandardPuff(type, position, normal);

        if (state.Animator != null)
        {
            state.Animator.SetTrigger((isGood) ? "SwingHitGood" : "SwingHitBad");
        }
    }

    /// <summary>
    /// The delay is added to both the no-hit and the hit recovery times.
    /// </summary>
    public MeleeWeaponItem AddSwingDelay(float delay)
    {
        _swindDelay = delay;
        return this;
    }

    /// <summary>
    /// Localization key for the tooltip's weapon class line.
    /// </summary>
    public override string GetClassTag()
    {
        return "Tooltips/Melee Weapon";
    }
}
