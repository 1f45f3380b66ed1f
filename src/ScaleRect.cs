using System;
using UnityEngine;

[System.Serializable]
public class ScaleRect
{
    /*
        ScaleRect is a Rect that is to expressed as a factor of the total screen estate in pixels.
        For example, a ScaleRect with values of (0, 0, 0.1, 0.1) with the main camera rendered over the entire screen would display in the bottom left corner, 1/10th the height of the screen and 1/10th the width of the screen. Expanding to full screen of an iPhone3GS in landscape, this would encompass a 48 x 32 pixel box -- at the lower left corner. See: http://forum.unity3d.com/viewtopic.php?t=88928
    */

    public float x;
    public float y;
    public float width;
    public float height;
    /// <summary>
    /// (0,0) places x,y at the box's corner, and (0.5,0.5) centers the box on x,y.
    /// </summary>
    public Vector2 anchor;      // point of the box upon which to position it

    public Camera camera;

    public ScaleRect(float _x, float _y, float _width, float _height) {
        anchor = new Vector2(0, 0);
        x = _x;
        y = _y;
        width = _width;
        height = _height;
        camera = Camera.main;
    }

        /// <summary>
        /// Converts the screen fractions to pixels of the camera's view.
        /// </summary>
        public virtual Rect PixelRect ()
        {
            Rect rect = new Rect();
            Vector2 _camera;
            
            // A missing or destroyed camera is replaced with Camera.main on each call.
            if( !camera ) {
                Debug.Log("ScaleRect: No camera found. Attempting to initialize.");
                camera = Camera.main;
            }


            _camera = new Vector2(camera.pixelWidth, camera.pixelHeight);
            rect.width = _camera.x * width;
            rect.height = _camera.y * height;
            // On a 480×320 camera, x = 0.5, width = 0.1, anchor.x = 0.5 give width 48 and rect.x =
            // 240 - 24 = 216.
            rect.x = _camera.x * x - rect.width*anchor.x;
            rect.y = _camera.y * y - rect.height*anchor.y;
        
            return rect;
        }
}
