/*
 * Letterboxes or pillarboxes the camera once at startup to keep a fixed portrait ratio, then
 * removes itself.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
   void Awake()
   {
       Camera cam = gameObject.GetComponent<Camera>();
       if (cam) {
           float thresholdRatio = 1281.0f / 720.0f;
           float viewRatio = (float)Screen.height / (float)Screen.width;
           // A screen wider than 720:1281, whose viewRatio is below the threshold, gets a narrower
           // centered viewport; a taller screen gets a shorter centered band.
           if (thresholdRatio > viewRatio) {
               float cameraSizeRatio = viewRatio / thresholdRatio;
               cam.rect = new Rect((1.0f - cameraSizeRatio) * 0.5f, 0.0f, cameraSizeRatio, 1.0f);
           }
           else {
               float cameraSizeRatio = thresholdRatio / viewRatio;
               cam.rect = new Rect(0.0f, (1.0f - cameraSizeRatio) * 0.5f, 1.0f, cameraSizeRatio);
           }
       }
       Destroy(this);
   }
}
