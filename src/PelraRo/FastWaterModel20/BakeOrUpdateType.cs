/*
 * Four bake or update kinds, ZDepth 0 through LastFrame 3, marked Serializable.
 */
using System;
using UnityEngine;

namespace PelraRo.FastWaterModel20
{
    [Serializable]
    public enum BakeOrUpdateType
    {
        ZDepth,            
        Refraction,      
        Reflection,       
        LastFrame
    };
}
