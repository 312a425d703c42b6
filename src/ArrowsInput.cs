/*
 * Turns held TurnLeft and TurnRight buttons into a steering value. The base press and release
 * handlers set and clear the turn flags. Each GetUserInput call moves turn toward the held side by
 * turnSpeed per second, clamped to -1..1. It then hands on to the base version, which runs its own
 * turn update on the same value and reads the engine sliders.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ArrowsInput : GenericInput
{
    protected override void Released(GameObject button, int id)
    {
        base.Released(button, id);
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

    protected override void Pressed(GameObject button, int id)
    {
        base.Pressed(button, id);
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

    public override InputProperties GetUserInput()
    {
        if(initialized)
        {
            if (turnLeft)
            {
                inputProperties.turn -= turnSpeed * Time.deltaTime;
                if (inputProperties.turn < -1.0f)
                {
                    inputProperties.turn = -1.0f;
                }
            }
            if (turnRight)
            {
                inputProperties.turn += turnSpeed * Time.deltaTime;
                if (inputProperties.turn > 1.0f)
                {
                    inputProperties.turn = 1.0f;
                }
            }
            if (!turnRight && !turnLeft)
            {
                // With neither button held, turn eases back toward 0 by Time.fixedDeltaTime per
                // call, e.g. a step of 0.02 takes 0.5 down to 0.48.
                inputProperties.turn = Mathf.MoveTowards(inputProperties.turn, 0, Time.fixedDeltaTime);
            }
        }

        return base.GetUserInput();
    }
}
