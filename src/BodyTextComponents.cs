/*
 * Serializable group of TextMeshPro texts listed under one TextPosition.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using System;
using TMPro;

[Serializable]
public class BodyTextComponents {
	public TextPosition textPosition;
	public List<TextMeshPro> texts;
}
