/*
 * Works out the device from the screen dimensions on the first call to GetPlatform and caches the
 * code in _platform. A value of −1 means not yet detected. Scale turns that code into a per-axis
 * factor and caches it, treating an x of 0 as not yet computed. Both methods print their result
 * once when they first fill the cache.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Platform
{
    /*
        Platform.GetPlatform()
            returns the platform this is running on
        Platform.Scale()
            returns a Vector2 that indicates the scaling factor for the screen dimensions
    */

    public static int iPhone;
    /// <summary>
    /// Starts as (0, 0). Scale treats x == 0 as the unset state.
    /// </summary>
    public static Vector2 _platformScale; // to avoid having to repeatedly poll the Screen class
    public static int iPhone4 = 1;
    public static int iPad = 2;
    public static int Unknown = 3;

    /// <summary>
    /// −1 means not yet detected. Every branch of GetPlatform replaces it with a code of 0 or more,
    /// so detection runs once.
    /// </summary>
    public static int _platform = -1;

        public static int GetPlatform ()
        {
            if ( _platform < 0 ) {
                int h = Screen.height;
                int w = Screen.width;
                // Either dimension may match, so portrait and landscape are both recognized. The
                // checks run in order, so a 960×480 screen would be reported as iPhone.
                if ( h == 480 || w == 480 ) {
                    _platform = iPhone;
                    Boo.Lang.Builtins.print("Detected Platform: iPhone");
                }
                else if ( h == 960 || w == 960 ) {
                    _platform = iPhone4;
                    Boo.Lang.Builtins.print("Detected Platform: iPhone 4");                
                }
                else if ( h == 1024 || w == 1024 ) {
                    _platform = iPad;
                    Boo.Lang.Builtins.print("Detected Platform: iPad");                
                }
                else {
                    _platform = Unknown;
                    Boo.Lang.Builtins.print("Detected Platform: Unknown");
                }
            }

            return _platform;
        }

        public static Vector2 Scale ()
        {
            // After the first call x is 1 or more on every branch, so this block runs once.
            if ( _platformScale.x == 0 ) {
                int platform = GetPlatform();
                if ( platform == iPhone4 )
                    _platformScale = new Vector2(2,2);
                else if ( platform == iPhone )
                    _platformScale = new Vector2(1,1);
                else if ( platform == iPad )
                    _platformScale = new Vector2(1.1333f, 1.4f);
                else {	// uknown device, set to a sane default
                    // Any screen size not matched falls back to a scale of 1 on both axes.
                    _platformScale.x = 1;
                    _platformScale.y = 1;
                }
                Boo.Lang.Builtins.print("Platform Scale: " + _platformScale.x + "," + _platformScale.y);
            }
            return _platformScale;
        }
}
