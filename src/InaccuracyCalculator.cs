/*
 * Static helper whose TargetDirection returns Vector3.up, ignoring all of its arguments.
 */
using UnityEngine;

public class InaccuracyCalculator
{
    public static Vector3 TargetDirection(Vector3 aimDirection, float recoilDepth, int randomSeed, float movementStability)
    {
        return Vector3.up;
    }
}
