/*
 * Turns touch input into camera rotation and pinch zoom. InitializeInput subscribes to
 * UserInputManager button events, and Pressed and Released count the touches resting on
 * MoveCameraButton, storing the first two touch ids. Each GetCameraInput call flags double taps,
 * then reports a rotation delta for one touch on the button and a zoom delta for two. Any other
 * count resets the rotate state and ids. DisableInput unsubscribes and stops further updates,
 * leaving the last values in the returned object.
 */
using UnityEngine;

public class CameraInputProperties
{
    public Vector2 rotateCamera;
    public float zoomInOutCamera;
    /// <summary>
    /// Count of touches currently down on the camera button: 1 selects rotation, 2 selects zoom.
    /// </summary>
    public int inputOnRotateZoomCameraButton;
    public bool doubleTap;
}
public class CameraInput
{
    /// <summary>
    /// The same instance is returned by every GetCameraInput call and updated in place, so a caller
    /// holding it sees later changes.
    /// </summary>
    protected CameraInputProperties cameraInputProperties = new CameraInputProperties();

    public const string rotateZoomCameraButton = "MoveCameraButton";

    /// <summary>
    /// speed only scales the drag dead zone in GetInputForRotate; the two angleMax values make a
    /// drag across the full screen equal 360.
    /// </summary>
    float speed = 100;
    float angleMaxX = 360;
    float angleMaxY = 360;
    /// <summary>
    /// x holds the id of the first touch on the button and y the second, stored as floats and cast
    /// back to int when used.
    /// </summary>
    Vector2 inputIds;

    protected bool initialized;
    /// <summary>
    /// startTouch marks that a drag origin was captured; isMoving marks that the drag has passed
    /// the dead zone.
    /// </summary>
    bool startTouch;
    bool isMoving;
    Vector2 touchPosition;

    float posX;
    float posY;

    Vector2 returnedValues;

    public void InitializeInput()
    {
        if (!initialized)
        {
            UserInputManager.onButtonDown += Pressed;
            UserInputManager.onButtonUp += Released;

            initialized = true;
        }
    }

    protected void Released(GameObject button, int id)
    {
        if (button.name == rotateZoomCameraButton)
        {
            // There is no lower bound here; a count of 0 or below falls into the reset branch of
            // GetCameraInput.
            cameraInputProperties.inputOnRotateZoomCameraButton--;
        }
    }

    protected void Pressed(GameObject button, int id)
    {
        if (button.name == rotateZoomCameraButton)
        {
            cameraInputProperties.inputOnRotateZoomCameraButton++;
            // Ids are recorded only for the first and second press; a third press raises the count
            // but leaves the ids unchanged.
            if (cameraInputProperties.inputOnRotateZoomCameraButton == 1)
            {
                inputIds = new Vector2(id, inputIds.y);
            }
            else if (cameraInputProperties.inputOnRotateZoomCameraButton == 2)
            {
                inputIds = new Vector2(inputIds.x, id);
            }
        }
    }

    public CameraInputProperties GetCameraInput()
    {
        if (initialized)
        {
            // Cleared on each call, so doubleTap is true only on the call where a second tap
            // begins.
            cameraInputProperties.doubleTap = false;
            for (int i = 0; i < Input.touchCount; ++i)
            { 
                 if (Input.GetTouch(i).phase == TouchPhase.Began)
                 { 
                      // Determine if DOUBLE TAP by testing for 2 taps.
                      if (Input.GetTouch(i).tapCount == 2) 
                      { 
                           cameraInputProperties.doubleTap = true; 
                      } 
                 } 
            }


            if (cameraInputProperties.inputOnRotateZoomCameraButton ==  1)
            {
                cameraInputProperties.rotateCamera = GetInputForRotate((int)inputIds.x);
                cameraInputProperties.zoomInOutCamera = 0;
            }
            else if (cameraInputProperties.inputOnRotateZoomCameraButton == 2)
            {
                cameraInputProperties.zoomInOutCamera = GetInputForZoom((int)inputIds.x, (int)inputIds.y);
                cameraInputProperties.rotateCamera = Vector2.zero;
                // Clearing the rotate state means that when one touch remains, the next rotation
                // drag starts from a fresh origin.
                startTouch = false;
                isMoving = false;
            }
            else
            {
                // Rotation is still sampled before the drag flags and ids are reset below, so the
                // reset takes effect from the next call.
                cameraInputProperties.rotateCamera = GetInputForRotate((int)inputIds.x);
                startTouch = false;
                isMoving = false;
                cameraInputProperties.zoomInOutCamera = 0;
                inputIds = Vector2.zero;
            }
        }

        return cameraInputProperties;
    }

    public void DisableInput()
    {
        initialized = false;
        UserInputManager.onButtonDown -= Pressed;
        UserInputManager.onButtonUp -= Released;
    }

    public virtual Vector2 GetInputForRotate(int touchId)
    {
        // Only id 0 rotates, and it is passed to Input.GetTouch as an index; any other stored id
        // yields zero.
        if (touchId != 0)
        {
            return Vector2.zero;
        }

        if (Input.touchCount > 0)
        {
            // First call of a drag: the current position becomes the origin and the output starts
            // at zero.
            if (!startTouch)
            {
                startTouch = true;
                touchPosition = Input.GetTouch(touchId).position;
                posY = 0;
                posX = 0;
            }

            //Wait for better decision to change angle in mobile
            if (startTouch && !isMoving)
            {
                // Dead zone: the finger must move more than 0.2 × speed = 20 pixels on an axis
                // before rotation starts. The origin of the crossing axis is moved to the current
                // position so the threshold distance is not applied as a jump.
                if (Mathf.Abs((touchPosition.x - Input.GetTouch(touchId).position.x) / speed) > 0.2f)
                {
                    isMoving = true;
                    touchPosition.x = Input.GetTouch(touchId).position.x;
                }
                if (Mathf.Abs((touchPosition.y - Input.GetTouch(touchId).position.y) / speed) > 0.2f)
                {
                    isMoving = true;
                    touchPosition.y = Input.GetTouch(touchId).position.y;
                }             
            }

            if (isMoving)
            {
                // Horizontal motion drives posY and vertical motion drives posX. On a
                // 1080-pixel-wide screen a 54-pixel move left gives posY = 54 × 360 / 1080 = 18.
                // The origin then advances, so each call reports only the change since the last
                // one.
                posY = (touchPosition.x - Input.GetTouch(touchId).position.x) * angleMaxX / Screen.width;
                touchPosition.x = Input.GetTouch(touchId).position.x;
                posX = (touchPosition.y - Input.GetTouch(touchId).position.y) * angleMaxY / Screen.height;
                touchPosition.y = Input.GetTouch(touchId).position.y;
            }
        }
        else
        {
            // With no touches the output is zero, while the drag flags are left as they are.
            posX = 0;
            posY = 0;
        }

        returnedValues = new Vector2(posX, posY);

        return returnedValues;
    }

    public virtual float GetInputForZoom(int touchIdFirst, int touchIdSecond)
    {
        // Pinch to Zoom
        if (touchIdFirst < 0 || touchIdSecond < 0)
        {
            return 0;
        }

        if (touchIdFirst >= Input.touchCount || touchIdSecond >= Input.touchCount)
        {
            return 0;
        }

        Touch touchZero = Input.GetTouch(touchIdFirst);
        Touch touchOne = Input.GetTouch(touchIdSecond);

        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        // Positive when the fingers move together and negative when they spread, divided by screen
        // width. A gap shrinking from 400 to 300 pixels on a 1000-wide screen gives 0.1.
        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

        return deltaMagnitudeDiff / Screen.width;
    }
}
