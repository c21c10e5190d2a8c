/*
 * Returns the world-space rectangle seen by the main orthographic camera. For example, size 5 and
 * aspect 0.5625 at the origin give height 10, width 5.625 and x from -2.8125.
 */
using UnityEngine;

namespace TalroDor.BallX
{
    public static class CameraTools
    {
        public static Rect GetScreenRect()
        {
            Camera cam = Camera.main;
            float worldScreenHeight = cam.orthographicSize * 2;
            float worldScreenWidth = worldScreenHeight * cam.aspect;
            return new Rect(cam.transform.position.x - worldScreenWidth / 2, cam.transform.position.y - worldScreenHeight / 2, worldScreenWidth, worldScreenHeight);
        }

    }
}
