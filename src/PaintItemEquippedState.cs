/*
 * Per-equip paint state: camera pivot, previous fire flag and paintable mesh manager.
 */
using UnityEngine;

public class PaintItemEquippedState
{
    public Transform CamPivot;

    public bool LastFire;

    public IPaintableMeshManager MeshManager { get; set; }
}
