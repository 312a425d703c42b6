using UnityEngine;

public interface IUserInput
{
    InputProperties GetUserInput();
    /// <summary>
    /// When omitted, acc, frontAcc and backAcc are passed as 0, with the defaults compiled
    /// into each caller.
    /// </summary>
    void InitializeInput(AccelerationScript mainEngineScript, AccelerationScript frontEngineScript, AccelerationScript backEngineScript, bool lights, float tiltSensitivity, float acc = 0.0f, float frontAcc = 0.0f, float backAcc = 0.0f);
    void DisableInput();
    void SetAccelerationToIdle();
    void UpdateTilt(float origin);
    float GetMainAcceleration();
    float GetFrontAcceleration();
    float GetBackAcceleration();
    
}
