/*
 * Answers whether a screen point is free of Villa and Road objects, by rescaling the point to 1920
 * × 1080 and casting a ray through a camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycasterFilerGuide : MonoBehaviour
{
    [SerializeField] GameObject targetObj;


    public void SetTargetObj(GameObject target)
    {
        if (target == null)
            return;
        targetObj = target;
    }


    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 point;
        if (Screen.width != 1920 || Screen.height != 1080)
        {
            // On a 1280 × 720 screen, (640, 360) becomes (960, 540).
            point = new Vector2(1920 * sp.x / Screen.width, 1080 * sp.y / Screen.height);
        }
        else
        {
            point = sp;
        }

        Ray ray = eventCamera.ScreenPointToRay(point);

        // A missing layer name yields -1, and C# masks the shift count, so 1 << -1 sets bit 31.
        int layerMask = 1 << (LayerMask.NameToLayer("Villa")) | 1 << (LayerMask.NameToLayer("Road"));
        // A hit within 1000 units returns false; no hit returns true.
        if (Physics.Raycast(ray, out RaycastHit hitInfo, 1000f, layerMask))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
