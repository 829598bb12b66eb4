/*
 * Implements a projectile gun with separate equip, update and unequip paths for the owning client,
 * remote proxies and the server. Each path works on a GunItemEquippedState per handler. The server
 * keeps a queue of networked projectiles topped up to _preloadBulletAmount and announces each one
 * with a preload event. SetPreloadedProjectileOwner fills the owner's own queue with client-only
 * projectiles. Both sides dequeue when firing. Owner and server each track loaded rounds in
 * ItemInstance.AuxData, fire only on the trigger's rising edge, add inaccuracy per shot that
 * decays each update, and start a reload when empty. Only the server moves ammunition from storage
 * into AuxData.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using uLink;

public class GunItem : WeaponBaseItem<GunItem, GunItemEquippedState>, INetSerialiable<EItemStateType>, IItem, IEquipTriggerFire, IProjectileBasedWeapon, ITooltipShotpowerProvider 
{
    /// <summary>
    /// Length of the launch velocity: the spread-rotated forward direction is multiplied by this
    /// value.
    /// </summary>
    protected float _shotPower = 40;
    /// <summary>
    /// Written to TimeTillReady after every shot; with the default of 0 the gun adds no refire
    /// delay of its own.
    /// </summary>
    protected float _refireTime;
    /// <summary>
    /// Target size of the server's projectile queue, also used as the initial queue capacity on
    /// owner and server.
    /// </summary>
    protected int _preloadBulletAmount = 4;
    protected ESoundGroupType _fireSoundGroup;
    /// <summary>
    /// Subtracted from the character's SightedVelocity on each owner shot.
    /// </summary>
    protected float _kickBackAmount = 4;
    protected string _projectilePrefab = "BulletProjectile";
    protected Vector3 _muzzleFpsFlashOffset = Vector3.zero;
    protected Vector3 _muzzleFlashOffset = Vector3.zero;
    
    /// <summary>
    /// Magazine capacity. A reload starts only while AuxData differs from it, and the server
    /// requests this minus AuxData rounds.
    /// </summary>
    protected int _clipSize = 5;
    protected float _reloadTime = 3;
    protected EItemCode _ammoType = EItemCode.Bullet;

    /// <summary>
    /// Per-second decay of InacuracyAmount, which is clamped to 0..1 each update; with 2, a single
    /// shot's 0.7 fades in 0.35 s.
    /// </summary>
    protected float _inacuracyFalloff = 2;
    /// <summary>
    /// Added after each shot and clamped only on the next update, so two shots in quick succession
    /// give 1.4, read as 1 from the next update.
    /// </summary>
    protected float _inacuracyIncreasePerShot = .7f;
    // This is for firing as fast as possible - *rapidfire*
    protected float _inacuracyRangeFromRapidfire = 3;
    /// <summary>
    /// Degrees of spread at the movement cap in GetInacuracyDirection: a speed term of 6 or more,
    /// or any airborne state. The term falls away as SightedAmount reaches 1.
    /// </summary>
    protected float _inacuracyRangeFromMovement = 5;
    

    /// <summary>
    /// Registers the damage, shot power and ammunition tooltip panels and the generic gun
    /// description.
    /// </summary>
    public GunItem(int itemId, string nameKey, string iconName) : base(itemId, nameKey, iconName)
    {
        AddTooltipPanel(EToolTipPanel.Damage);
        AddTooltipPanel(EToolTipPanel.Shotpower);
        AddTooltipPanel(EToolTipPanel.Ammunition);
        
        SetDescriptionTag("Items/Descriptions/Generic Gun");
    }
    #region Shared events

    /// <summary>
    /// Plays the fire animation, muzzle flash and sound for the handler's state without touching
    /// ammo or projectiles.
    /// </summary>
    public void TriggerFireProxy(EquippedHandlerBase handler)
    {
        var gunState = EquippedState(handler);
        TriggerFire(gunState);
    }

    /// <summary>
    /// Fluent setters return this so an item definition can chain them; both offsets are passed to
    /// the muzzle flash on every TriggerFire.
    /// </summary>
    public GunItem SetMuzzleFlashOffset(float x, float y, float z)
    {
        _muzzleFlashOffset.x = x;
        _muzzleFlashOffset.y = y;
        _muzzleFlashOffset.z = z;
        return this;
    }

    public GunItem SetMuzzleFpsFlashOffset(float x, float y, float z)
    {
        _muzzleFpsFlashOffset.x = x;
        _muzzleFpsFlashOffset.y = y;
        _muzzleFpsFlashOffset.z = z;
        return this;
    }
    

    /// <summary>
    /// Cosmetic only, and used by both FireClient and TriggerFireProxy, so every shot's visuals and
    /// sound come from here.
    /// </summary>
    protected void TriggerFire(GunItemEquippedState state)
    {
        state.Animator.SetTrigger("Fire");
        state.Animator.TriggerMuzzleFlash(_muzzleFlashOffset, _muzzleFpsFlashOffset);

        state.AudioManager.PlayGroupRandom(_fireSoundGroup, 1f);
    }
    #endregion

    #region Client events

    /// <summary>
    /// Plays only the single-load animation; timers and ammo are left unchanged.
    /// </summary>
    public virtual void TriggerReloadProxy(EquippedHandlerBase handler)
    {
        var gunState = EquippedState(handler);
        TriggerReload(gunState);
    }

    public int GetClipSize()
    {
        return _clipSize;
    }

    /// <summary>
    /// Resolves the ammo enum to an item definition by using its integer value as the item id in
    /// GlobalItemManager.
    /// </summary>
    public IItem GetAmmoType()
    {
        return Singleton<GlobalItemManager>.Instance.GetItem((int) _ammoType);
    }

    public GunItem SetAmmoType(EItemCode item)
    {
        _ammoType = item;
        return this;
    }

    protected void TriggerReload(GunItemEquippedState state)
    {
        state.Animator.SetTrigger("SingleLoad");
    }

    #region Projectile

    /// <summary>
    /// Tells a fire (owner here is likely a client foreign instance or the server instance) that we have preloaded as projectile for firing
    /// This may be a local instance, server, or a proxy
    /// </summary>
    /// <param name="projectile"></param>
    /// <param name="handler"></param>
    protected void PreloadOwner(GameObject projectile, EquippedHandlerBase handler)
    {
        // Only the projectile's uLink view id is sent. The GameObject must carry a
        // uLink.NetworkView, otherwise GetComponent returns null and reading viewID throws.
        var preloadMessage = new NetworkEventPreloadProjectile()
        {
            NetworkViewId = projectile.GetComponent<uLink.NetworkView>().viewID,
        };
        handler.AddEquipNetworkEvent(preloadMessage, true);
    }

    /// <summary>
    /// Marks the projectile client-only with this handler as shooter and appends it; FireClient
    /// dequeues these in arrival order.
    /// </summary>
    public void SetPreloadedProjectileOwner(EquippedHandlerBase handler, IProjectile projectile)
    {
        var gunState = EquippedState(handler);
        projectile.SetData(clientOnly: true, shooter: handler.gameObject);
        gunState.PreloadedProjectile.Enqueue(projectile);
    }

    /// <summary>
    /// Overkill method to prevent some bugs that can occur during high latency from preventing a player from firing
    /// </summary>
    /// <param name="handler"></param>
    public void DestroyProjectileBufferWithTimeout(EquippedHandlerBase handler)
    {
        var gunState = EquippedState(handler);
        DebugHelper.Dump("Bullet buffer corrupt, refreshing", 2345, DebugLoggingLevel.High);
        // The log line is written even when the call is ignored. While TimeTillReady is still
        // positive the buffer is left alone. Because the method ends by setting 0.5, repeated
        // calls are skipped until that time has run out.
        if (gunState.TimeTillReady > 0f)
        {
            return;
        }

        var queue = gunState.PreloadedProjectile;
        if (uLink.Network.isServer)
        {
            // The count is captured before the loop because each projectile is re-enqueued, so
            // looping on queue.Count would never end. Rotating exactly count times keeps the
            // queue's order while re-sending a preload event for every projectile.
            int count = queue.Count;
            for (int i = 0; i < count; i++)
            {
                var projectile = queue.Dequeue();
                PreloadOwner(projectile.GetGameObject(), handler);
                gunState.PreloadedProjectile.Enqueue(projectile);
            }
        }

        // The owner empties its client-side queue; entries come back only through
        // SetPreloadedProjectileOwner.
        if (gunState.IsOwner)
        {
            gunState.PreloadedProjectile.Clear();
        }
        gunState.TimeTillReady = .5f;
    }
    #endregion
    #region Local

    protected override void EquipOwner(EquippedHandlerOwner player, GunItemEquippedState state, bool gearSlot = false)
    {
        // Capacity only; the owner never spawns projectiles itself and relies on
        // SetPreloadedProjectileOwner to fill this queue.
        state.PreloadedProjectile = new Queue<IProjectile>(_preloadBulletAmount);

        state.Storage = player.GetComponentByInterface<IStorable>();
        // Initial TimeTillReady of 0.7 s, the same value the server uses on equip.
        state.TimeTillReady = 0.7f;
    }

    protected override void OnReady(GunItemEquippedState state, float delta)
    {
        state.Character.HasSightedWeapon = true;
    }

    public override void UpdateEqippedOwner(float delta, ItemInstance itemInstance, EquippedHandlerOwner handler, ref InputControls input, int slotNumber, bool gearSlot = false)
    {
        var state = EquippedState(handler);

        // When UpdateCommon returns false, the update ends before inaccuracy decay or any input
        // handling.
        if (!UpdateCommon(state, delta))
        {
            return;
        }
        state.InacuracyAmount -= _inacuracyFalloff * delta;
        state.InacuracyAmount = Mathf.Clamp(state.InacuracyAmount, 0, 1);

        // While a reload runs the method returns early, so there is no firing and FirePrevious is
        // not updated. When the timer crosses zero the HUD is refreshed once with whatever AuxData
        // holds then; the owner never adds rounds itself.
        if (state.TimeTillReload > 0f)
        {
            state.TimeTillReload -= delta;
            if (state.TimeTillReload <= 0)
            {
                InvalidateUI(_ammoType.ToString(), itemInstance.AuxData, _clipSize, state.Storage.CountItem((int) _ammoType));
            }
            return;
        }
        // The first update past the reload check fills the HUD once.
        if (!state.HasInitialized)
        {
            InvalidateUI(_ammoType.ToString(), itemInstance.AuxData, _clipSize, state.Storage.CountItem((int) _ammoType));
            state.HasInitialized = true;
        }

        // An empty magazine asks for a reload without input; if storage has no ammo, ReloadClient
        // only sets TimeTillReady to 1 s.
        if (input.Reload || itemInstance.AuxData == 0)
        {
            ReloadClient(itemInstance, state);
        }

        // Like the server, the owner fires only on the rising edge of the trigger.
        if (input.PrimaryTrigger && !state.FirePrevious)
        {
            // FireClient computes the spread before the per-shot increase is added. Each shot
            // therefore uses only the inaccuracy built up by earlier shots: 0 for the first after
            // a rest, about 0.7 minus decay for a quick second one.
            if (itemInstance.AuxData != 0)
            {
                FireClient(handler, state);
                itemInstance.AuxData--;
                state.InacuracyAmount += _inacuracyIncreasePerShot;
                InvalidateUI(_ammoType.ToString(), itemInstance.AuxData, _clipSize, state.Storage.CountItem((int)_ammoType));

                if (itemInstance.AuxData == 0)
                {
                    ReloadClient(itemInstance, state);
                }
            }
            else
            {
                // Dry fire. ReloadClient then overwrites this 1 s delay: to -1 when a reload
                // starts, or to 1 again when none is possible.
                state.TimeTillReady = 1f;
                state.AudioManager.PlayGroupRandom(ESoundGroupType.DryFire, 1f);
                ReloadClient(itemInstance, state);
            }
        }
        // Holding the trigger fires once; the next shot needs a release first.
        state.FirePrevious = input.PrimaryTrigger;
    }


    /// <summary>
    /// A reload needs a magazine that is not full and at least one ammo item in storage. It only
    /// starts the animation and timers and sets TimeTillReady to -1 while TimeTillReload governs
    /// the wait.
    /// </summary>
    protected virtual void ReloadClient(ItemInstance itemInstance, GunItemEquippedState state)
    {
        if (itemInstance.AuxData != _clipSize && state.Storage.HasItem((int)_ammoType, 1))
        {
            TriggerReload(state);
            state.TimeTillReload = _reloadTime;
            state.Character.DisableSprintTimeout(_reloadTime);

            state.TimeTillReady = -1f;
        }
        else
        {
            state.TimeTillReady = 1f;
        }
    }

    protected virtual void FireClient(EquippedHandlerOwner handler, GunItemEquippedState state)
    {
        // The owner aims from its predicted fire pose, while the server aims from CamPivot.
        Vector3 fwd = state.OwnerMovement.ActualFireRotation * Vector3.forward;
        Vector3 position = state.OwnerMovement.ActualFirePosition;

        // With an empty queue nothing is launched. A dequeued entry whose object is gone is
        // dropped without a shot. In both cases no refire delay, kickback or fire effects are
        // applied.
        if (state.PreloadedProjectile.Count > 0)
        {
            var bullet = state.PreloadedProjectile.Dequeue();
            if (bullet == null || bullet.GetGameObject() == null)
            {
                return;
            }

            var inaccuracyDirection = GetInacuracyDirection(state);

            // Velocity is the randomly rotated forward vector scaled to _shotPower, 40 units long
            // with the default; the launch rotation is identity.
            bullet.Launch(position, Quaternion.identity, inaccuracyDirection * fwd * _shotPower, handler.gameObject, true);
            state.TimeTillReady = _refireTime;
            state.Character.DisableSprintTimeout(_refireTime);

            state.Character.State.SightedVelocity += -_kickBackAmount;
            TriggerFire(state);
        }
    }
    #endregion


    #region Networking

    private Quaternion GetInacuracyDirection(GunItemEquippedState state)
    {
        // Worked example: InacuracyAmount 0.5 gives 1.5° of rapid-fire spread. A speed term of 3
        // on the ground gives InverseLerp 0.5 and 2.5° of movement spread. Being airborne adds 6,
        // which saturates movement spread at 5°.
        var inaccuracyRange = Mathf.Lerp(0f, _inacuracyRangeFromRapidfire, state.InacuracyAmount);
        var movementRange =  Mathf.Lerp(0f, _inacuracyRangeFromMovement, Mathf.InverseLerp(0f, 6f, state.Character.CurrentVelocity.xz().x0z().magnitude + (state.Character.IsGrounded ? 0 : 6)));
     
      
        // Hip fire (SightedAmount 0) uses movement + rapid + 0.5, which is 4.5° in the example.
        // Fully sighted (1) uses only the rapid-fire term, 1.5°. Lerp clamps SightedAmount to
        // 0..1.
        var bloomValue = Mathf.Lerp(movementRange + inaccuracyRange + .5f, inaccuracyRange, state.Character.State.SightedAmount);

        // Each Euler angle is drawn independently from [-bloom, bloom] degrees, so every call
        // gives a new random rotation.
        return Quaternion.Euler(Random.Range(-bloomValue,bloomValue), Random.Range(-bloomValue,bloomValue),Random.Range(-bloomValue,bloomValue));
    }
    #endregion


    #region UI

    /// <summary>
    /// The translated format receives the translated ammo name, loaded count, clip size and reserve
    /// count as arguments 0 to 3. The ammo name key is "AmmoType/" followed by the enum name.
    /// </summary>
    protected void InvalidateUI(string ammoType, int ammoCount, int clipSize, int reserveCount)
    {
        var format = LocalizationUtilities.TryTranslation("EquipmentHUD/Gun Context Format");
        var ammoTypeTranslate = LocalizationUtilities.TryTranslation(string.Format("AmmoType/{0}", ammoType));
        Singleton<EquipmentContextHUD>.Instance.SetTextRaw(string.Format(format, ammoTypeTranslate, ammoCount, clipSize, reserveCount));
    }
    #endregion
    #endregion

    #region Local PLayer

    /// <summary>
    /// Clears the HUD line written by InvalidateUI; the owner's projectile queue is left as it is.
    /// </summary>
    protected override void UnEquipOwner(EquippedHandlerOwner player, GunItemEquippedState state, bool gearSlot = false)
    {
        state.Character.HasSightedWeapon = false;
        Singleton<EquipmentContextHUD>.Instance.SetTextRaw(string.Empty);
    }
    #endregion

    #region Proxy Player

    /// <summary>
    /// Proxies only track the sighted flag here.
    /// </summary>
    protected override void EquipProxy(EquippedHandlerProxy player, GunItemEquippedState state, bool gearSlot = false)
    {
        state.Character.HasSightedWeapon = true;
    }

    public override void UpdateEqippedProxy(float delta, ItemInstance itemInstance, EquippedHandlerProxy handler, int slotNumber, bool gearSlot = false)
    {
        var state = EquippedState(handler);

        if (!UpdateCommon(state, delta))
        {
            return;
        }
    }

    protected override void UnEquipProxy(EquippedHandlerProxy player, GunItemEquippedState state, bool gearSlot = false)
    {
        state.Character.HasSightedWeapon = false;
    }
    #endregion

    #region Server

    /// <summary>
    /// NotifyOnEmpty starts true, so the first failed reload on an empty gun sends the out-of-ammo
    /// alert.
    /// </summary>
    protected override void EquipServer(EquippedHandlerServer player, GunItemEquippedState state, bool gearSlot = false)
    {
        state.PreloadedProjectile = new Queue<IProjectile>(_preloadBulletAmount);
        state.Storage = player.GetStorage();
        state.TimeTillReady = 0.7f;
        state.NotifyOnEmpty = true;
    }

    public override void UpdateEquippedServer(float delta, ItemInstance itemInstance, EquippedHandlerServer handler, ref InputControls input, int slotNumber, bool gearSlot = false)
    {
        var gunState = EquippedState(handler);

        // Runs before the UpdateCommon check, so the queue gains one projectile per update even
        // while the gun is not ready. Each projectile is spawned at the origin, tagged with this
        // shooter and announced to the owner.
        if (gunState.PreloadedProjectile.Count < _preloadBulletAmount)
        {
            var projectile = Singleton<HNetworkManager>.Instance.NetInstantiate(_projectilePrefab, Vector3.zero, Quaternion.identity, GameManager.GetSceneTime());
            var projectileComponent = projectile.GetComponentByInterface<IProjectile>();
            projectileComponent.SetData(clientOnly: false, shooter: handler.gameObject);
            gunState.PreloadedProjectile.Enqueue(projectileComponent);
            PreloadOwner(projectile, handler);

        }

        if (!UpdateCommon(gunState, delta))
        {
            return;
        }
        gunState.InacuracyAmount -= _inacuracyFalloff * delta;
        gunState.InacuracyAmount = Mathf.Clamp(gunState.InacuracyAmount, 0, 1);

        // Server reload countdown. The update on which the timer reaches zero returns without
        // transferring anything.
        if (gunState.TimeTillReload > 0f)
        {
            gunState.TimeTillReload -= delta;
            if (gunState.TimeTillReload <= 0)
            {
                return;
            }
            // Ammo moves once per reload, when less than 20% of the reload time remains: the last
            // 0.6 s of a 3 s reload. FindItem asks for the missing rounds (clip 5 with 2 loaded
            // asks for 3), and AuxData grows by the returned stack size. Storage sync is suspended
            // around this step, then AuxSync sends the new count.
            if (gunState.TimeTillReload < _reloadTime * 0.2f && !gunState.HasReloaded)
            {
                gunState.HasReloaded = true;
                gunState.Storage.SuspendSync();
                var reloadMags = gunState.Storage.FindItem((int) _ammoType, _clipSize - itemInstance.AuxData);
                if (reloadMags != null)
                {
                    itemInstance.AuxData += (byte) reloadMags.StackSize;
                }
                gunState.Storage.ResumeSync();
                handler.AuxSync();
            }
            return;
        }

        if (input.Reload || itemInstance.AuxData == 0)
        {
            // An explicit reload press re-arms the out-of-ammo alert; an automatic empty-magazine
            // reload keeps the current flag.
            gunState.NotifyOnEmpty = gunState.NotifyOnEmpty || input.Reload;
            ReloadServer(handler, itemInstance, gunState);
        }

        // Mirrors the owner: fire on the rising edge only, and an empty pull asks for a reload
        // instead of dry firing.
        if (input.PrimaryTrigger)
        {
            if (!gunState.FirePrevious)
            {
                if (itemInstance.AuxData != 0)
                {
                    FireServer(handler, gunState);
                    gunState.InacuracyAmount += _inacuracyIncreasePerShot;
                    itemInstance.AuxData--;
                    handler.AddEquipNetworkEvent(new NetworkEventTriggerFire(), true);
                    if (itemInstance.AuxData == 0)
                    {
                        ReloadServer(handler, itemInstance, gunState);
                    }
                }
                else
                {
                    ReloadServer(handler, itemInstance, gunState); // Semi-auto weapons will only reload after each trigger pull
                }

            }
            gunState.FirePrevious = true;
        }
        else
        {
            gunState.FirePrevious = false;
        }
    }

    

    /// <summary>
    /// Same conditions as ReloadClient. It also queues a NetworkEventTriggerReload and resets
    /// HasReloaded, so the mid-reload ammo transfer runs once for this reload.
    /// </summary>
    protected virtual void ReloadServer(EquippedHandlerServer handler, ItemInstance instance, GunItemEquippedState state)
    {
        if (instance.AuxData != _clipSize && state.Storage.HasItem((int) _ammoType, 1))
        {
            handler.AddEquipNetworkEvent(new NetworkEventTriggerReload(), true);
            state.TimeTillReload = _reloadTime;
            state.Character.DisableSprintTimeout(_reloadTime);
            state.HasReloaded = false;

            state.TimeTillReady = -1f;
        }
        else
        {
            // A full magazine never alerts. Otherwise the owner of the handler's network view is
            // alerted once, until a shot or a reload press sets NotifyOnEmpty again.
            if (instance.AuxData != _clipSize && state.NotifyOnEmpty)
            {
                Singleton<AlertManager>.Instance.GenericTextNotificationServer("Alerts/Out of Ammo", handler.networkView.owner);
                state.NotifyOnEmpty = false;
            }
            state.TimeTillReady = 1f; // If nothing happends, it is still ready.
        }
    }

    protected virtual void FireServer(EquippedHandlerServer handler, GunItemEquippedState state)
    {
        // Aim comes from the server's CamPivot, not from the owner's predicted pose.
        Vector3 fwd = state.CamPivot.rotation * Vector3.forward;
        Vector3 position = state.CamPivot.position;

        var bullet = state.PreloadedProjectile.Dequeue();

        // The item's entity effects are copied onto the projectile's impact behaviour before
        // launch.
        bullet.GetImpactBehavior().EntityEffects = _entityEffects;

        var inaccuracyDirection = GetInacuracyDirection(state);

        bullet.Launch(position, Quaternion.identity, inaccuracyDirection * fwd * _shotPower, handler.gameObject, false);

        state.TimeTillReady = _refireTime;
        state.Character.DisableSprintTimeout(_refireTime);

        // A successful shot re-arms the out-of-ammo alert.
        state.NotifyOnEmpty = true;
    }

    protected override void UnEquipServer(EquippedHandlerServer player, GunItemEquippedState state, bool gearSlot = false)
    {
        state.Character.HasSightedWeapon = false;

        // Every queued projectile is dequeued. Only those that are still live MonoBehaviours are
        // net-destroyed, and only while an HNetworkManager instance exists.
        while (state.PreloadedProjectile.Count > 0)
        {
            var bullet = state.PreloadedProjectile.Dequeue();
            var bulletComponent = bullet as MonoBehaviour;
            if (Singleton<HNetworkManager>.HasInstance() && bulletComponent != null && bulletComponent.gameObject != null)
            {
                Singleton<HNetworkManager>.Instance.NetDestroy(bulletComponent.gameObject.uLinkNetworkView());
            }
        }
    }
    #endregion
    /// <summary>
    /// Tuning setters; each returns this for chaining in item definitions.
    /// </summary>
    public GunItem ShotPower(float power)
    {
        _shotPower = power;
        return this;
    }

    public float GetShotPower()
    {
        return _shotPower;
    }

    public GunItem ProjectilePrefab(string prefab)
    {
        _projectilePrefab = prefab;
        return this;
    }

    public GunItem SetFireSoundGroup(ESoundGroupType soundGroup)
    {
        _fireSoundGroup = soundGroup;
        return this;
    }

    public GunItem RefireTime(float time)
    {
        _refireTime = time;
        return this;
    }

    public GunItem KickbackAmount(float amount)
    {
        _kickBackAmount = amount;
        return this;
    }

    public GunItem ClipSize(int size)
    {
        _clipSize = size;
        return this;
    }

    public GunItem ReloadTime(float reloadTime)
    {
        _reloadTime = reloadTime;
        return this;
    }

    /// <summary>
    /// Localization key for the tooltip's weapon class line.
    /// </summary>
    public override string GetClassTag()
    {
        return "Tooltips/Ranged Weapon";
    }
}
