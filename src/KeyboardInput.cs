/*
 * Turns held keys into a turn value and three engine percentages, and sends the engine percentages
 * to their acceleration scripts. Every value lives in the inputProperties held by GenericInput and
 * carries over from call to call. Keys nudge a value by a rate times the frame time, and the
 * result is clamped to [-1,1]. InitializeInput must run first: it stores the three scripts and
 * seeds the percentages. Until it runs, or after DisableInput, GetUserInput only returns the base
 * result.
 */
using UnityEngine;

public class KeyboardInput : GenericInput
{
    public KeyboardInput() { }

    /// <summary>
    /// Values ramp rather than jump: with accelerationSpeed 0.5, holding LeftShift for one second
    /// of frames raises the main percentage by 0.5.
    /// </summary>
    public override InputProperties GetUserInput()
    {

        if (initialized)
        {

            // The flags are reset on each call, so the recentring step below only reacts to keys
            // held in this frame.
            turnLeft = false;
            turnRight = false;
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                turnLeft = true;
                inputProperties.turn -= turnSpeed * Time.deltaTime;

                if (inputProperties.turn < -1)
                    inputProperties.turn = -1;
            }

            // If both arrows are held, the two steps cancel (before clamping), and the turn stays
            // put instead of recentring.
            if (Input.GetKey(KeyCode.RightArrow))
            {
                turnRight = true;
                inputProperties.turn += turnSpeed * Time.deltaTime;
                if (inputProperties.turn > 1)
                    inputProperties.turn = 1;            
            }

            // LeftShift and LeftControl drive the main engine. Unlike turn, engine percentages
            // hold their value once the keys are released.
            if (Input.GetKey(KeyCode.LeftShift))
            {
                inputProperties.accelerationEngineMainPercent += accelerationSpeed * Time.deltaTime;
                if (inputProperties.accelerationEngineMainPercent > 1)
                    inputProperties.accelerationEngineMainPercent = 1;
            }
        
            if (Input.GetKey(KeyCode.LeftControl))
            {
                inputProperties.accelerationEngineMainPercent -= accelerationSpeed * Time.deltaTime;
                if (inputProperties.accelerationEngineMainPercent < -1)
                    inputProperties.accelerationEngineMainPercent = -1;
            }

            // D and A drive the back engine; E and Q below drive the front engine.
            if (Input.GetKey(KeyCode.D))
            {
                inputProperties.accelerationEngineBackPercent += accelerationSpeed * Time.deltaTime;
                if (inputProperties.accelerationEngineBackPercent > 1)
                    inputProperties.accelerationEngineBackPercent = 1;
            }

            if (Input.GetKey(KeyCode.A))
            {
                inputProperties.accelerationEngineBackPercent -= accelerationSpeed * Time.deltaTime;
                if (inputProperties.accelerationEngineBackPercent < -1)
                    inputProperties.accelerationEngineBackPercent = -1;
            }

            if (Input.GetKey(KeyCode.E))
            {
                inputProperties.accelerationEngineFrontPercent += accelerationSpeed * Time.deltaTime;
                if (inputProperties.accelerationEngineFrontPercent > 1)
                    inputProperties.accelerationEngineFrontPercent = 1;
            }

            if (Input.GetKey(KeyCode.Q))
            {
                inputProperties.accelerationEngineFrontPercent -= accelerationSpeed * Time.deltaTime;
                if (inputProperties.accelerationEngineFrontPercent < -1)
                    inputProperties.accelerationEngineFrontPercent = -1;
            }

            // Steps toward zero by Time.fixedDeltaTime on each call rather than by the frame time:
            // with 0.02 a full turn of 1 takes 50 calls to return to centre.
            if (!turnRight && !turnLeft)
            {
                inputProperties.turn = Mathf.MoveTowards(inputProperties.turn, 0, Time.fixedDeltaTime);
            }

            // Pushed on every call, even with no key held, so the scripts always see the current
            // percentages.
            accelerationEngineMainScript.SetInput(inputProperties.accelerationEngineMainPercent);
            accelerationEngineFrontScript.SetInput(inputProperties.accelerationEngineFrontPercent);
            accelerationEngineBackScript.SetInput(inputProperties.accelerationEngineBackPercent);
            
        }

        return base.GetUserInput();
        
    }

    /// <summary>
    /// Guarded by initialized, so repeated calls are ignored until DisableInput clears the flag; a
    /// later call then overwrites all stored percentages.
    /// </summary>
    public override void InitializeInput(AccelerationScript mainEngineScript, AccelerationScript frontEngineScript, AccelerationScript backEngineScript, bool lights, float _tiltSensitivity, float acc = 0, float frontAcc = 0, float backAcc = 0)
    {
        if (!initialized)
        {
            
            accelerationEngineMainScript = mainEngineScript;
            accelerationEngineFrontScript = frontEngineScript;
            accelerationEngineBackScript = backEngineScript;
            inputProperties.lightsOn = lights;
            inputProperties.accelerationEngineMainPercent = acc;
            inputProperties.accelerationEngineFrontPercent = frontAcc;
            inputProperties.accelerationEngineBackPercent = backAcc;
            initialized = true;

            // Each script is seeded with the same starting percentage that was stored above, so
            // the script and the input agree from the first frame.
            accelerationEngineMainScript.Initialize(acc);
            accelerationEngineFrontScript.Initialize(frontAcc);
            accelerationEngineBackScript.Initialize(backAcc);
        }

    }
    public override void DisableInput()
    {
        // Only clears the flag; the scripts and percentages stay stored until the next
        // InitializeInput.
        initialized = false;
    }

}
