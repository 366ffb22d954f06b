/*
 * Reads and sets the main camera's position, Euler pitch and direction, and orthographic size;
 * each camera member goes through Camera.main at the moment of the call. Setting Pitch or
 * Direction rewrites all three Euler angles through SetParams: the other angle is kept, roll
 * becomes 0, and the size is written back with its current value. startPosition is only stored
 * here.
 */
using UnityEngine;

namespace Geometry
{
    /// <summary>
    /// The game's view of the main camera: its position, pitch (Euler x), direction (Euler y) and size.
    /// </summary>
    public class XCamera
    {
        public static XCamera Instance { get; } = new XCamera();

        public Camera MainCamera => Camera.main;

        public Vector3 startPosition;

        public Vector3 Position
        {
            get => MainCamera.transform.position;
            set => MainCamera.transform.position = value;
        }

        public float Pitch
        {
            get => MainCamera.transform.eulerAngles.x;
            set => SetParams(value, Direction, OrthographicSize);
        }

        public float Direction
        {
            get => MainCamera.transform.eulerAngles.y;
            set => SetParams(Pitch, value, OrthographicSize);
        }

        public float OrthographicSize
        {
            get => MainCamera.orthographicSize;
            set => MainCamera.orthographicSize = value;
        }

        public void SetParams(float pitch, float direction, float size)
        {
            MainCamera.transform.eulerAngles = new Vector3(pitch, direction, 0f);
            OrthographicSize = size;
        }
    }
}
