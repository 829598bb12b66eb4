/*
 * Per-equip state for vehicle attachment items: vehicle controller, motor, attachment manager,
 * stats and client references, plus ready, get and drawn timers.
 */
using UnityEngine;

public class VehicleAttachmentItemBaseEquippedState
{
    public NetworkEntityManagerBase EntityManager;
    public IVehicleController Controller;
    public IVehicleMotor Motor;
    public VehicleAttachmentManager AttachmentManager;
    public EntityStats Stats;
    public VehicleClientSimple ClientSimple;

    public float TimeTillReady;
    public float TimeTillGet;
    public float TimeTillDrawn;
}
