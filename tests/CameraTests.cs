/*
 * Steps single frames of fake touches through a PanCamera on an orthographic camera at (10, 60,
 * 100), pitched 30° with size 30, checking drag panning, pinch zoom, the map-touch lock and
 * SetCameraPosition.
 */
using Geometry;
using UnityEngine;
using Xunit;

public class CameraTests : Scene
{
    private readonly PanCamera pan;
    private readonly Camera cam;

    public CameraTests()
    {
        cam = Make<Camera>("Main Camera", new Vector3(10, 60, 100));
        cam.orthographicSize = 30;
        cam.transform.eulerAngles = new Vector3(30, 0, 0);
        pan = cam.gameObject.AddComponent<PanCamera>();
        Frame();
    }

    [Fact]
    public void OneFingerPansTheCameraOnlyWhenItCanMoveAndNeverLeftOfZero()
    {
        Frame(Finger(900, 500, 0, 40));
        // canMove starts false, so the same drag leaves x at 10.
        Assert.Equal(10f, cam.transform.position.x, 3);

        pan.canMove = true;
        // With canMove on, this 40-px vertical drag moves x to 10 − 1.875 = 8.125.
        Frame(Finger(900, 500, 0, 40));
        // 40 px at size 30 over 1920 px, scaled by 1.5 and divided by sin(60° - pitch 30°).
        Assert.Equal(10f - 40 * 30f / 1920 * 1.5f / 0.5f, cam.transform.position.x, 3);
        Assert.Equal(100f, cam.transform.position.z, 3);

        Frame(Finger(900, 500, 0, 1000));
        // A 1000-px drag would move x by 46.875, well past zero, and x stops exactly at 0.
        Assert.Equal(0f, cam.transform.position.x);
    }

    [Fact]
    public void TwoFingersDrawnApartZoomInOnceTheRayPointsAlongMinusZ()
    {
        Touch[] pinch = { Finger(900, 500, 0, -50), Finger(1000, 600, 0, 50) };
        Frame(pinch);
        Assert.Equal(30f, cam.orthographicSize);

        // The first pinch leaves size 30 while pan.ray is at its default; once it points along −Z,
        // the same pinch shrinks the size and keeps the 30° pitch.
        pan.ray = new Ray(Vector3.zero, new Vector3(0, 0, -1));
        Frame(pinch);
        Assert.InRange(cam.orthographicSize, 18f, 29f);
        Assert.Equal(new Vector3(30, 0, 0), cam.transform.eulerAngles);
    }

    [Fact]
    public void ATouchOnAMapWithNoLevelLocksPanningAndZoomsInToEighteenButAHiddenMapIgnoresIt()
    {
        GMap.Instance.Visible = false;
        pan.canMove = true;
        Frame(Finger(900, 500, 0, 0));
        Assert.Equal(30f, cam.orthographicSize);

        GMap.Instance.Visible = true;
        GMap.Instance.SetGlobalLevel(0);
        Frame(Finger(900, 500, 0, 0));
        Assert.False(pan.canMove);
        Assert.Equal(18f, cam.orthographicSize);
    }

    [Fact]
    public void SetCameraPositionMovesTheCameraKeepingPitchAndSize()
    {
        pan.SetCameraPosition(new Vector3(5, 40, 80));
        Assert.Equal(new Vector3(5, 40, 80), cam.transform.position);
        Assert.Equal(30f, XCamera.Instance.Pitch, 3);
        Assert.Equal(30f, cam.orthographicSize);
    }
}
