/*
 * Callback signature for a press ending, given the button object and id.
 */
using UnityEngine;

public delegate void ButtonUp(GameObject button, int id);
