// Types that the equipped-state classes and the items name, which no line of these files calls.

public class NetworkEntityManagerBase
{
}

public interface IVehicleController
{
}

public interface IVehicleMotor
{
}

public class VehicleAttachmentManager
{
}

public class VehicleClientSimple
{
}

public interface IPaintableMeshManager
{
}

public interface INetSerialiable<T>
{
}

public interface IProjectileBasedWeapon
{
}

public interface ITooltipShotpowerProvider
{
}

public interface IEquipTriggerFire
{
}

public interface IEquipMaterialHit
{
}
