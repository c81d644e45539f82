/*
 * Scales this object to the camera's visible area, in the editor as well as at runtime. Width is
 * orthographicSize times screen aspect times factor, and height is orthographicSize times factor.
 * With size 5, a 16:9 screen and factor 2, that gives about (17.8, 10, 1).
 */
using UnityEngine;
[ExecuteInEditMode]
public class CameraStrech : MonoBehaviour
{
    public float factor;
    public Camera cam;

    void Start()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }

        // An object named Line gets a fixed height multiplier instead of factor, and LateUpdate
        // never rescales it.
        if (gameObject.name != "Line")
        {
            float targetaspect = (float)Screen.width / (float)Screen.height; // your desired aspect 

            transform.localScale = new Vector3(cam.orthographicSize * targetaspect * factor, cam.orthographicSize * factor, 1);

        }
        else
        {
            float targetaspect = (float)Screen.width / (float)Screen.height; // your desired aspect 

            transform.localScale = new Vector3(cam.orthographicSize * targetaspect * factor, cam.orthographicSize * 0.3803f, 1);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Re-applied every frame so other objects keep up with aspect or camera size changes.
        if (gameObject.name != "Line")
        {
            var targetaspect = (float)Screen.width / (float)Screen.height; // your desired aspect 

            transform.localScale = new Vector3(cam.orthographicSize * targetaspect * factor, cam.orthographicSize * factor, 1);
        }
    }

}
