/*
 * Places four objects at the corners of the main camera's view once, in Start. Each corner is a
 * screen position converted by ScreenToWorldPoint, with depth set to the near clip plane plus
 * d01_Hight, so the objects sit on a plane that far in front of the camera. Nothing updates them
 * afterwards, so later changes to the camera or screen size leave them where they are.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenCornerPlacer : MonoBehaviour
{
    public GameObject[] cornerObjects;

    private GameObject _01_Main_Camera;

    public float d01_Hight;

    public ScreenCornerPlacer()
    {
        // Extra depth beyond the near clip plane, in world units; the default 30 with a near plane
        // of 0.3 puts the corners 30.3 units from the camera.
        d01_Hight = 30;
    }

    public virtual void Start()
    {
        // Requires an active object named exactly Main Camera with a Camera component and at least
        // four entries in cornerObjects; otherwise Start throws.
        _01_Main_Camera = GameObject.Find("Main Camera");
        // Screen coordinates start at the bottom-left, so pixelWidth and pixelHeight give the
        // top-right corner for index 0.
        cornerObjects[0].transform.position = _01_Main_Camera
                                             .GetComponent<Camera>()
                                             .ScreenToWorldPoint(new Vector3(_01_Main_Camera
                                                                                      .GetComponent<Camera>()
                                                                                      .pixelWidth, _01_Main_Camera
                                                                                                             .GetComponent
                                                                                                             <Camera>()
                                                                                                             .pixelHeight, _01_Main_Camera
                                                                                                                               .GetComponent
                                                                                                                               <Camera
                                                                                                                               >()
                                                                                                                               .nearClipPlane +
                                                                                 d01_Hight));
        // Index 1 is the bottom-right corner: full width, zero height.
        cornerObjects[1].transform.position = _01_Main_Camera
                                             .GetComponent<Camera>()
                                             .ScreenToWorldPoint(new Vector3(_01_Main_Camera
                                                                                      .GetComponent<Camera>()
                                                                                      .pixelWidth, 0,
                                                                             _01_Main_Camera.GetComponent<Camera>()
                                                                                            .nearClipPlane + d01_Hight));
        // Index 2 is the top-left corner: zero width, full height.
        cornerObjects[2].transform.position = _01_Main_Camera
                                             .GetComponent<Camera>()
                                             .ScreenToWorldPoint(new Vector3(0, _01_Main_Camera
                                                                                              .GetComponent<Camera>()
                                                                                              .pixelHeight, _01_Main_Camera
                                                                                                                .GetComponent
                                                                                                                <Camera>()
                                                                                                                .nearClipPlane +
                                                                                 d01_Hight));
        // Index 3 is the bottom-left corner, the screen origin.
        cornerObjects[3].transform.position = _01_Main_Camera
                                             .GetComponent<Camera>()
                                             .ScreenToWorldPoint(new Vector3(0, 0,
                                                                             _01_Main_Camera.GetComponent<Camera>()
                                                                                            .nearClipPlane + d01_Hight));
    }

    public virtual void Main()
    {
    }
}
