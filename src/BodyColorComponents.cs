/*
 * Serializable group of renderers listed under one ColorType value.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using System;

[Serializable]
public class BodyColorComponents {
	public ColorType type;
	public List<Renderer> components;
}
