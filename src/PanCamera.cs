/*
 * Turns touch input into camera moves on each physics step: one finger pans the XCamera position,
 * and two fingers either zoom or rotate and tilt it. FixedUpdate first checks map visibility, the
 * touch count and IsCloseCamera, which takes over zooming whenever the map's global level is 0 or
 * less. ZoomCamera writes the shared ray, and the two-finger branch later reads that ray to size
 * its step, so the step follows the most recent zoom. SetCameraPosition lets callers place the
 * camera while keeping its pitch and size.
 */
using Geometry;
using UnityEngine;

public class PanCamera : MonoBehaviour
{
    /// <summary>
    /// Bounds that ZoomCamera clamps the Camera component's orthographicSize into after every zoom
    /// step.
    /// </summary>
    private float maxOrthographicSize = 70;
    private float minOrthographicSize = 18;
    /// <summary>
    /// Written by ZoomCamera and read by the two-finger branch of FixedUpdate; it is public and
    /// exposed to Lua, so outside code can replace it between frames.
    /// </summary>
    public Ray ray =new Ray();

    /// <summary>
    /// Scratch corners written by CheckNewSlopeAngle and used only within that call.
    /// </summary>
    private Vector3 bottomLeft;

    private Vector3 topRight;
    /// <summary>
    /// Threshold compared with rayStep.z and with the pitch in the two-finger early exit.
    /// </summary>
    private float criticalPoint = 0.0f;

    /// <summary>
    /// Multiplier on the direction change made by RotateCamera.
    /// </summary>
    private float panSpeed = 1.0f;

    /// <summary>
    /// Multiplier on the zoom amount in ZoomCamera and on the touch value that IsCloseCamera passes
    /// in.
    /// </summary>
    private float zoomSpeed = 2.0f;
    /// <summary>
    /// Gate for RotateCamera; while it is false, two-finger rotation leaves Direction untouched.
    /// </summary>
    private bool canRotate = false;

    /// <summary>
    /// Gate for one-finger panning; IsCloseCamera clears it, and nothing in this class sets it back
    /// to true.
    /// </summary>
    public bool canMove = false;

    /// <summary>
    /// Cached in Start; FixedUpdate and ZoomCamera read orthographicSize and the transform from it.
    /// </summary>
    private Camera cam;
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    public void FixedUpdate()
    {
        // 如果当前场景已经隐藏，则不要更新滚动条
        if (!GMap.Instance.Visible)
            return;
        if (Input.touchCount <= 0) // 如果当前没有可用的触控点数, 则无需检测
            return;
        if (IsCloseCamera()) //处理特殊情景下的相机移动
            return;

        // Touch counts above two match no case and do nothing.
        switch (Input.touchCount)
        {
            case 1:
                // Moves under 2 pixels on both axes are ignored, so a resting finger does not
                // drift the camera.
                if (Mathf.Abs(Input.GetTouch(0).deltaPosition.x) > 2 ||
                    Mathf.Abs(Input.GetTouch(0).deltaPosition.y) > 2)
                {
                    if (canMove == false)
                        break;
                    // startPosition records the position before each move, here and in the other
                    // paths that move XCamera.
                    XCamera.Instance.startPosition = XCamera.Instance.Position;
                    // Both directions are normalized before y is zeroed, so on a tilted camera the
                    // flattened vectors are shorter than one unit.
                    Vector3 leftDirection = (-cam.transform.right).normalized;
                    leftDirection.y = 0f;
                    Vector3 backDirection = (-cam.transform.forward).normalized;
                    backDirection.y = 0f;
                    // World units per screen pixel with a 1.5 factor; size 30 on a 1920-pixel-wide
                    // screen gives 30 / 1920 * 1.5 ≈ 0.0234.
                    float scale = cam.orthographicSize / Screen.width * 1.5f;
                    // Vertical finger motion is divided by |sin(60 - pitch)|: at pitch 30 that is
                    // 0.5, so a 10-pixel drag moves 10 * 0.0234 / 0.5 ≈ 0.47 units. At pitch 60
                    // the sine is 0, and 0.0001 replaces it to avoid dividing by zero.
                    float yDivisor = Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * (60f - XCamera.Instance.Pitch)));
                    if (yDivisor == 0f)
                        yDivisor = 0.0001f;
                    // Vertical finger motion drives the camera-left axis, and horizontal motion
                    // drives the camera-back axis.
                    float leftDistance = Input.GetTouch(0).deltaPosition.y * scale / yDivisor;
                    float xDivisor = 0.0f;
                    // A pitch above 89.99 uses 0.0001 as the divisor; any other pitch divides
                    // horizontal motion by |sin(pitch)|.
                    if (XCamera.Instance.Pitch > 89.99f)
                        xDivisor = 0.0001f;
                    else
                        xDivisor = Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * XCamera.Instance.Pitch));
                    float backDistance = Input.GetTouch(0).deltaPosition.x * scale / xDivisor;
                    XCamera.Instance.Position = XCamera.Instance.Position + leftDirection * leftDistance + backDirection * backDistance;
                    Debug.Log("移动相机:" + leftDirection);
                    Vector3 position = XCamera.Instance.Position;
                    // Keeps the camera's x from going negative after a pan.
                    if (position.x < 0f)
                    {
                        position.Set(0f, position.y, position.z);
                        XCamera.Instance.Position = position;
                    }
                }
                break;
            case 2:
                // Packs pitch, direction and orthographic size into one vector, so the tilt can be
                // adjusted and written back through SetParams in a single call.
                Vector3 cameraParams = new Vector3(
                    XCamera.Instance.Pitch,
                    XCamera.Instance.Direction,
                    cam.orthographicSize);
                // Subtracting deltaPosition gives each finger's position in the previous frame, so
                // distanceChange is positive when the fingers spread apart.
                Vector2 initialPoint0 = Input.GetTouch(0).position -
                                        Input.GetTouch(0).deltaPosition;
                Vector2 initialPoint1 = Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition;
                Vector2 currentPoint0 = Input.GetTouch(0).position;
                Vector2 currentPoint1 = Input.GetTouch(1).position;
                float initialDistance = (initialPoint0 - initialPoint1).magnitude;
                float currentDistance = (currentPoint0 - currentPoint1).magnitude;
                float distanceChange = currentDistance - initialDistance;
                // Step along the last zoom ray, scaled by size / cos(pitch), doubled, and
                // multiplied by (first listed resolution width / current width)^0.6; a screen at
                // half that width multiplies by 2^0.6 ≈ 1.52.
                Vector3 rayStep = this.ray.direction.normalized * cameraParams.z / Mathf.Cos(cameraParams.x * Mathf.Deg2Rad) * 2f *
                    Mathf.Pow(((float)Screen.resolutions[0].width / Screen.width), 0.6f);
                // Leaves the whole update when rayStep.z lies between 0 and criticalPoint, or when
                // rayStep.x is positive while the pitch is below criticalPoint.
                if ((rayStep.z > 0f && rayStep.z < this.criticalPoint) ||
                    (rayStep.x > 0f && cameraParams.x < this.criticalPoint))
                {
                    return;
                }
                bool canPinch;
                // Pinching is refused when the fingers are under 2 pixels apart horizontally or
                // rayStep.z is above -2; otherwise it is refused when CheckNewSlopeAngle returns
                // true.
                if (Mathf.Abs(currentPoint1.x - currentPoint0.x) < 2f || rayStep.z > -2f)
                {
                    canPinch = false;
                }
                else
                {
                    canPinch = !this.CheckNewSlopeAngle(this.ray.direction.normalized * currentDistance / Screen.width * 90f);
                }

                if (!canPinch)
                {
                    return;
                }
                // If the horizontal gap between the fingers changed by under 2 pixels, the gesture
                // counts as a pinch: spreading gives ZoomCamera a negative input, which takes its
                // size-reducing branch. Otherwise the gap drives rotation and a tilt.
                if (Mathf.Abs(Mathf.Abs(currentPoint1.x - currentPoint0.x) - Mathf.Abs(initialPoint1.x - initialPoint0.x)) < 2)
                {
                    ZoomCamera(-distanceChange);
                    return;
                }
                RotateCamera(currentPoint1.x - currentPoint0.x);
                // Tilt is applied only when rayStep.y is below 5, and its sign depends on which
                // finger was higher in the previous frame.
                if (rayStep.y < 5f)
                {
                    cameraParams.x += initialPoint0.y > initialPoint1.y ? -rayStep.y : rayStep.y;
                }

                // Writes pitch, direction and size back together.
                XCamera.Instance.SetParams(cameraParams.x, cameraParams.y, cameraParams.z);
                break;
        }
    }


    /// <summary>
    /// When GMap reports a global level of 0 or less, disables panning and zooms by touch 0's
    /// previous-frame y times zoomSpeed, negated, then returns true so FixedUpdate skips all other
    /// touch handling for that frame.
    /// </summary>
    private bool IsCloseCamera()
    {
        // 1 地图无等级时, 调整相机
        if (GMap.Instance.GetGlobalLevel() <= 0)
        {
            canMove = false;
            ZoomCamera(-(Input.GetTouch(0).position.y - Input.GetTouch(0).deltaPosition.y) *
                       zoomSpeed); //点击，防止缩放
            return true;
        }

        return false;
    }

    /// <summary>
    /// 缩放相机
    /// </summary>
    /// <param name="num">缩放速度</param>
    private void ZoomCamera(float num)
    {
        // A negative num with a size above 15 takes the shrinking branch: the ray is placed ahead
        // of the camera and aimed forward and down, and XCamera's size drops by 1 before the
        // proportional step. Any other input goes to the else branch.
        if (this.cam.orthographicSize > 15 && num < 0.0f)
        {
            this.ray.origin = this.cam.transform.position + this.cam.transform.TransformPoint(Vector3.forward) / 90 *
                              this.cam.orthographicSize;
            this.ray.direction = (Vector3.forward + Vector3.down).normalized;
            if (this.ray.origin.y < 0)
            {
                this.ray.origin = this.ray.origin + new Vector3(0, this.ray.origin.y, 0) -
                                  new Vector3(0, this.ray.origin.z * 0.204f, this.ray.origin.z);
            }
            else
            {
                this.ray.origin = this.ray.origin + new Vector3(0, -this.ray.origin.y, 0) -
                                  new Vector3(0, this.ray.origin.z * 0.204f, this.ray.origin.z);
            }

            if (this.ray.origin.z < 1f)
                this.ray.origin = this.ray.origin * 0.9976f;
            XCamera.Instance.startPosition = XCamera.Instance.Position;
            XCamera.Instance.OrthographicSize -= 1f;
        }
        else
        {
            // Sizes just under 15 move the camera along the negated world point 100 units ahead
            // instead of resizing; at pitch 60 the step length is 0.204 + 0 - 0.333 + 1 = 0.871.
            if (this.cam.orthographicSize < 15f && this.cam.orthographicSize > 14.9f)
            {
                Vector3 vector = -XCamera.Instance.MainCamera.transform.TransformPoint(new Vector3(0f, 0f, 100f));
                XCamera.Instance.startPosition = XCamera.Instance.Position;
                XCamera.Instance.Position =
                    XCamera.Instance.Position + vector.normalized * (0.204f + 3.973f * (60 - XCamera.Instance.Pitch) / 90 - 0.333f + 1f);
            }
            else
            {
                // Growing branch: the ray is placed behind the camera and aimed forward and
                // slightly up, and XCamera's size grows by 1.
                this.ray.origin = this.cam.transform.position +
                                  -this.cam.transform.TransformPoint(Vector3.forward) / 70f * this.cam.orthographicSize;
                this.ray.direction = (Vector3.forward + Vector3.up * 0.2f).normalized;
                if (this.ray.origin.y < 0)
                {
                    this.ray.origin = this.ray.origin + new Vector3(0, this.ray.origin.y, 0) -
                                      new Vector3(0, this.ray.origin.z * 0.204f, this.ray.origin.z);
                }
                else
                {
                    this.ray.origin = this.ray.origin + new Vector3(0, -this.ray.origin.y, 0) -
                                      new Vector3(0, this.ray.origin.z * 0.204f, this.ray.origin.z);
                }

                if (this.ray.origin.z > 500f)
                    this.ray.origin = this.ray.origin * 1.0024f;
                XCamera.Instance.startPosition = XCamera.Instance.Position;
                XCamera.Instance.OrthographicSize += 1f;
            }
        }

        // Proportional step after the fixed one: size 30, num -100, height 1080 and zoomSpeed 2
        // give 15 * -100 / 1080 * 2 ≈ -2.78. At size 15 this term is zero.
        XCamera.Instance.OrthographicSize +=
            (this.cam.orthographicSize - 15f) * num / Screen.height * this.zoomSpeed;
        // Clamps the Camera component directly into [18, 70], whatever the steps above produced.
        if (this.cam.orthographicSize >= maxOrthographicSize)
            this.cam.orthographicSize = maxOrthographicSize;
        if (this.cam.orthographicSize <= minOrthographicSize)
            this.cam.orthographicSize = minOrthographicSize;
    }

    /// <summary>
    /// 旋转相机
    /// </summary>
    /// <param name="num">旋转程度</param>
    private void RotateCamera(float num)
    {
        // The horizontal finger gap maps to direction through the screen width: a 960-pixel gap on
        // a 1920-pixel screen with panSpeed 1 adds 45.
        if (this.canRotate)
        {
            XCamera.Instance.Direction = XCamera.Instance.Direction + num * 90f / Screen.width * this.panSpeed;
        }
    }

    Vector2 GetMousePos()
    {
        // Half the pixel width, by integer division, plus the mouse's offset from the right edge
        // scaled by orthographic size per screen pixel; the * 2f / 2f cancels out.
        Vector2 result;
        result.x = this.cam.pixelWidth / 2 +
                   (Input.mousePosition.x - this.cam.pixelWidth) * this.cam.orthographicSize * 2f /
                   2f / Screen.width;
        result.y = this.cam.pixelHeight / 2 +
                   (Input.mousePosition.y - this.cam.pixelHeight) * this.cam.orthographicSize * 2f /
                   2f / Screen.height;
        return result;
    }

    /// <summary>
    /// Returns true, which FixedUpdate treats as blocking the pinch, when the shifted position has
    /// z at or below 0, or when the angle between the computed corners and world forward, divided
    /// by 90, lies in [0.2, 0.85].
    /// </summary>
    private bool CheckNewSlopeAngle(Vector3 calP)
    {
        if ((XCamera.Instance.Position + calP).z <= 0f || (XCamera.Instance.Position + calP).z <= 0f)
            return true;
        Vector3 vector = Vector3.Cross((XCamera.Instance.Position + calP) * 100f,
            (XCamera.Instance.Position + calP) * -100f);
        vector.y = 0f;
        Vector3 up = Vector3.up;
        this.bottomLeft.Set(
            XCamera.Instance.Position.x -
            (Mathf.Abs((up * 100f + vector).y) * 100f + Mathf.Abs((up * -100f + vector).y) * XCamera.Instance.Position.z - 100f) /
            100f,
            1.6f, 0.0f);
        this.topRight.Set(
            XCamera.Instance.Position.x +
            ((Mathf.Abs((up * 100f + vector).y) * 100f + Mathf.Abs((up * -100f + vector).y) * -XCamera.Instance.Position.z) +
             100f) /
            100f,
            1.6f, 0.0f);
        float result =
            Vector3.Angle(
                (new Vector3(this.topRight.x, 0.0f, this.topRight.z) -
                 new Vector3(this.bottomLeft.x, 0.0f, this.bottomLeft.z)).normalized,
                new Vector3(0.0f, 0.0f, 1f)) / 90f;
        return result >= 0.2f && result <= 0.85f;
    }

    /// <summary>
    /// Reads pitch and size before the move and writes them back after it, so they keep their
    /// earlier values even if the Position setter changes them; startPosition records the position
    /// before the jump.
    /// </summary>
    public void SetCameraPosition(Vector3 cameraPos)
    {
        var pitch = XCamera.Instance.Pitch;
        var size = XCamera.Instance.OrthographicSize;
        XCamera.Instance.startPosition = XCamera.Instance.Position;
        XCamera.Instance.Position = cameraPos;
        XCamera.Instance.Pitch = pitch;
        XCamera.Instance.OrthographicSize = size;
    }
}
