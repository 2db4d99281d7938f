using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sub-level: its enemies, which GameManager removes as they die, and whether any is left.
/// </summary>
public class SubLevels : MonoBehaviour
{
    public List<GameObject> enemies = new List<GameObject>();
    public bool subLevelFinished;

    void Update()
    {
        if (enemies.Count == 0)
        {
            subLevelFinished = true;
        }
    }
}
