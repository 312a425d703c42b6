/*
 * Serializable settings grouping a clouds object, a parent particle system, and a value and limit
 * pair for it.
 */
using UnityEngine;

[System.Serializable]
public class HemisphereCloudsProperties
{
    public GameObject cloudsObject;

    public ParticleSystem parentParticle;
    public int parentParticleValue = 20;
    public Vector2 parentParticleLimit = new Vector2(20, 700);
}
