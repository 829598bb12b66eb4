/*
 * Marks a cell (AtlasX, AtlasY) in an atlas split into AtlasDivisionsX by AtlasDivisionsY parts,
 * both defaulting to 2.
 */
using UnityEngine;

public class AtlasIndicator : MonoBehaviour
{
    public int AtlasX;
    public int AtlasY;
    public int AtlasDivisionsX = 2;
    public int AtlasDivisionsY = 2;
}
