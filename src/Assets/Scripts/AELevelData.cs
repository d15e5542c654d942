/*
 * Serializable data holder for a level's max, target, range and speed settings.
 */
using System;
using UnityEngine;

[Serializable]
public class AELevelData
{
    public int max;

    public int target;

    public int range;

    public float speed;

    private LeanTweenType type;
}
