/*
 * Callback signature receiving the clicked button object and its integer id.
 */
using UnityEngine;

public delegate void ButtonClick(GameObject button, int id);
