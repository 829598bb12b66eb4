using System.Collections.Generic;

/// <summary>
/// A holder's gun state: the preloaded projectiles, the storage that feeds reloads, spread and the
/// reload and trigger flags.
/// </summary>
public class GunItemEquippedState : ItemBaseEquippedState
{
	public Queue<IProjectile> PreloadedProjectile;
	public IStorable Storage;
	public float InacuracyAmount;
	public float TimeTillReload;
	public bool HasInitialized;
	public bool HasReloaded;
	public bool NotifyOnEmpty;
	public bool FirePrevious;
}
