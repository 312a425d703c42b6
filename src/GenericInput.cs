/*
 * Collects player driving input into one InputProperties object. InitializeInput subscribes to
 * UserInputManager button events. TurnLeft and TurnRight steer, LightsButton toggles the lights,
 * and the three engine values come from AccelerationScript sliders. GetUserInput must be called
 * each frame to advance steering and refresh the engine values, and it returns the same object
 * every time. DisableInput unsubscribes and drops the slider references, so SetAccelerationToIdle
 * needs another InitializeInput before it can be used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class InputProperties
{
    public InputProperties()
    {
        
    }
    /// <summary>
    /// Copies the engine, turn and lights values; rotateCamera and zoomInOutCamera keep their
    /// defaults.
    /// </summary>
    public InputProperties(InputProperties input)
    {
        this.accelerationEngineMainPercent = input.accelerationEngineMainPercent;
        this.accelerationEngineFrontPercent = input.accelerationEngineFrontPercent;
        this.accelerationEngineBackPercent = input.accelerationEngineBackPercent;
        this.turn = input.turn;
        this.lightsOn = input.lightsOn;
    }

    //Player inputs
    public float turn;
    public bool lightsOn;
    public float accelerationEngineMainPercent;
    public float accelerationEngineFrontPercent;
    public float accelerationEngineBackPercent;

    /// <summary>
    /// Nothing in GenericInput writes these two fields.
    /// </summary>
    public Vector2 rotateCamera;
    public float zoomInOutCamera;
}

public class GenericInput : IUserInput
{
    protected bool initialized;
    protected bool turnLeft;
    protected bool turnRight;
    protected AccelerationScript accelerationEngineMainScript;
    protected AccelerationScript accelerationEngineFrontScript;
    protected AccelerationScript accelerationEngineBackScript;

    /// <summary>
    /// Single instance, updated in place and returned by GetUserInput.
    /// </summary>
    protected InputProperties inputProperties = new InputProperties();

    /// <summary>
    /// Steering units per second: holding a button for 1 s from 0 would reach 1.6, which the clamp
    /// limits to 1.
    /// </summary>
    protected float turnSpeed = 1.6f;
    protected float accelerationSpeed = 1.0f;

    /// <summary>
    /// Ids of touches holding a turn button, added on press and removed on release.
    /// </summary>
    protected List<int> usedFingers = new List<int>();

    /// <summary>
    /// Runs only once until DisableInput; a second call is ignored along with its new values. The
    /// three scripts must be non-null, since each is initialized here.
    /// </summary>
    public virtual void InitializeInput(AccelerationScript mainEngineScript, AccelerationScript frontEngineScript, AccelerationScript backEngineScript, bool lights, float _tiltSensitivity, float acc = 0, float frontAcc = 0, float backAcc = 0)
    {
        if (!initialized)
        {
            UserInputManager.onButtonDown += Pressed;
            UserInputManager.onButtonUp += Released;
            UserInputManager.onButtonClick += Clicked;

            accelerationEngineMainScript = mainEngineScript;
            accelerationEngineFrontScript = frontEngineScript;
            accelerationEngineBackScript = backEngineScript;

            inputProperties.lightsOn = lights;
            inputProperties.accelerationEngineMainPercent = acc;
            inputProperties.accelerationEngineFrontPercent = frontAcc;
            inputProperties.accelerationEngineBackPercent = backAcc;

            initialized = true;

            // The sliders take the starting values so that the first GetUserInput reads the same
            // numbers back.
            accelerationEngineMainScript.Initialize(acc);
            accelerationEngineFrontScript.Initialize(frontAcc);
            accelerationEngineBackScript.Initialize(backAcc);
        }
    }

    protected virtual void Clicked(GameObject button, int id)
    {
        if (button.name == "LightsButton")
        {
            inputProperties.lightsOn = !inputProperties.lightsOn;
        }
    }

    protected virtual void Released(GameObject button, int id)
    {
        if (button.name == "TurnLeft")
        {
            usedFingers.Remove(id);
            turnLeft = false;
        }
        if (button.name == "TurnRight")
        {
            usedFingers.Remove(id);
            turnRight = false;
        }
    }

    protected virtual void Pressed(GameObject button, int id)
    {
        if (button.name == "TurnLeft")
        {
            usedFingers.Add(id);
            turnLeft = true;
        }
        if (button.name == "TurnRight")
        {
            usedFingers.Add(id);
            turnRight = true;
        }
    }

    public virtual void UpdateTilt(float origin)
    {
    }

    public virtual InputProperties GetUserInput()
    {
        if (initialized)
        {
            // With both buttons held the two steps cancel, except where a clamp absorbs one of
            // them.
            if (turnRight)
            {
                inputProperties.turn += turnSpeed * Time.deltaTime;
                if (inputProperties.turn > 1)
                {
                    inputProperties.turn = 1;
                }
            }
            if (turnLeft)
            {
                inputProperties.turn -= turnSpeed * Time.deltaTime;
                if (inputProperties.turn < -1)
                {
                    inputProperties.turn = -1;
                }
            }
            if (!turnLeft && !turnRight)
            {
                // Released steering returns to 0 at the same rate; e.g. 0.8 takes 0.8 / 1.6 = 0.5
                // s.
                inputProperties.turn = Mathf.MoveTowards(inputProperties.turn, 0f, turnSpeed * Time.deltaTime);
            }

            // The sliders are the source for acceleration; values written to inputProperties
            // elsewhere are overwritten here on each call.
            inputProperties.accelerationEngineMainPercent = accelerationEngineMainScript.GetInput();
            inputProperties.accelerationEngineFrontPercent = accelerationEngineFrontScript.GetInput();
            inputProperties.accelerationEngineBackPercent = accelerationEngineBackScript.GetInput();
        }
        
        return inputProperties;
    }

    public float GetMainAcceleration()
    {
        return inputProperties.accelerationEngineMainPercent;
    }

    public float GetFrontAcceleration()
    {
        return inputProperties.accelerationEngineFrontPercent;
    }

    public float GetBackAcceleration()
    {
        return inputProperties.accelerationEngineBackPercent;
    }

    /// <summary>
    /// Resets both the stored values and the sliders; resetting only the stored values would be
    /// undone by the next GetUserInput, which reads the sliders back.
    /// </summary>
    public void SetAccelerationToIdle()
    {
        inputProperties.accelerationEngineMainPercent = 0;
        inputProperties.accelerationEngineFrontPercent = 0;
        inputProperties.accelerationEngineBackPercent = 0;

        accelerationEngineMainScript.SetInput(inputProperties.accelerationEngineMainPercent);
        accelerationEngineFrontScript.SetInput(inputProperties.accelerationEngineFrontPercent);
        accelerationEngineBackScript.SetInput(inputProperties.accelerationEngineBackPercent);
    }

    /// <summary>
    /// Once this runs, GetUserInput returns the last values without reading any slider. The
    /// handlers are removed so a later InitializeInput can subscribe again without doubling them.
    /// </summary>
    public virtual void DisableInput()
    {
        initialized = false;
        accelerationEngineMainScript = null;
        accelerationEngineFrontScript = null;
        accelerationEngineBackScript = null;

        UserInputManager.onButtonDown -= Pressed;
        UserInputManager.onButtonUp -= Released;
        UserInputManager.onButtonClick -= Clicked;
    }
}
