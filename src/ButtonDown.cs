/*
 * Callback signature for a press starting, given the button object and id.
 */
using UnityEngine;

public delegate void ButtonDown(GameObject button, int id);
