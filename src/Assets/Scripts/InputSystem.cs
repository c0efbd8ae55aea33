/*
 * Merges mouse and touch into one pointer: touchPosition plus isDown and isUp flags that each read
 * clears, so a single reader consumes each press or release. A mouse press made with no touches
 * takes over until the button comes up; otherwise the first touch's finger is followed until it
 * lifts. Nothing updates while DrawLineManager locks input, and the flags keep their values
 * meanwhile.
 */
using UnityEngine;

public class InputSystem : MonoBehaviour
{
    private bool _isUp;
    public bool isUp
    {
        get
        {
            // Read and clear: a second read in the same frame returns false.
            var _v = _isUp;
            _isUp = false;
            return _v;
        }
        private set
        {
            _isUp = value;
        }
    }
    private bool _isDown;
    public bool isDown
    {
        get
        {
            var _v = _isDown;
            _isDown = false;
            return _v;
        }
        private set
        {
            _isDown = value;
        }
    }
    public Vector2 touchPosition { get; private set; }

    bool inputLast;
    bool inputCur;

    bool touchMode = false;
    int touchID;

    private bool isTouch;
    /// <summary>
    /// Clears both flags and mouse tracking; touch tracking is left as it is.
    /// </summary>
    public void reset()
    {
        _isDown = false;
        _isUp = false;
        isTouch = false;
    }

    void Update()
    {
        if (Singleton<DrawLineManager>.instance && Singleton<DrawLineManager>.instance.lockInput)
        {
            return;
        }

        // emulate touch input for PC
        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
        {
            _isDown = true;
            _isUp = false;
            isTouch = true;
        }

        if (isTouch)
        {
            if (Input.GetMouseButtonUp(0))
            {
                _isUp = true;
                _isDown = false;
                isTouch = false;
            }
            touchPosition = Input.mousePosition;
        }

        // While the mouse is held, touch handling is skipped.
        if (isTouch) return;

        if (!touchMode)
        {
            if (Input.touchCount > 0 || isTouch)
            {
                touchID = Input.touches[0].fingerId;
                touchPosition = Input.touches[0].position;
                touchMode = true;
                _isDown = true;
                _isUp = false;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                if (touchID != -1)
                {
                    foreach (Touch t in Input.touches)
                    {
                        if (t.fingerId == touchID)
                        {
                            touchPosition = t.position;
                            return;
                        }
                    }
                    // The followed finger lifted while others remain, so up is raised once and the
                    // id is set to -1; other fingers are then ignored until every touch ends.
                    touchID = -1;
                    _isDown = false;
                    _isUp = true;
                }
            }
            else
            {
                touchMode = false;
                // No second up is raised when the lift was already reported above; touchMode
                // resets so the next touch counts as a new down.
                if (touchID != -1)
                {
                    _isUp = true;
                    _isDown = false;
                }
            }
        }
    }
}
