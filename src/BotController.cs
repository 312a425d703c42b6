/*
 * Bobs a bot in place every physics step: its local height follows a sine of time around its
 * starting height, with matching pitch and roll.
 */
using UnityEngine;

public class BotController : MonoBehaviour {

    [SerializeField] private Transform centerOfMass;
    [SerializeField] private Transform instinatiatePosition;

    [SerializeField] private Transform rudderFront;
    [SerializeField] private Transform rudderBack;

    private bool isInitialize;
    private float initialYPos;

    /// <summary>
    /// FixedUpdate does nothing until Start has recorded the base height.
    /// </summary>
    private void Start() {
        initialYPos = transform.localPosition.y;
        isInitialize = true;
    }

    public void SetBotForPort(float _power) {
        
    }

    private void FixedUpdate() {
        if(!isInitialize) {
            return;
        }

        Buoyancy();
    }

    private void Buoyancy() {
        // The sine stays in [-1, 1], so the height shifts by at most 1/7 ≈ 0.14, pitch by ±1/3
        // degree and roll by ±1 degree.
        float rocking = Mathf.Sin(Time.time);
        transform.localPosition = new Vector3(transform.localPosition.x, initialYPos + (rocking / 7f), transform.localPosition.z);
        transform.localEulerAngles = new Vector3(-rocking / 3f, transform.localEulerAngles.y, rocking);
    }
}
