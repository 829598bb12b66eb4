/*
 * Also runs in edit mode: ticking Assign swaps the attached Terrain's data for terrainData on the
 * next Update, then clears Assign so it happens once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeTerrainSplat : MonoBehaviour 
{
    public TerrainData terrainData;
    public bool Assign;

	void Start()
    {
	}

    void Update()
    {
        if (Assign)
        {
            GetComponent<Terrain>().terrainData = terrainData;
            Assign = false;
        }
    }
}
