/*
 * Draws a label with a drop shadow. The text is drawn first in black, offset 2 pixels right and
 * down, then in the original color on top. The string overloads wrap the text in GUIContent and
 * forward to the third overload. A null style falls back to GUI's default label style.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIUtilities
{

    public static void DrawShadowLabel ( Rect screenRect, string text )
    {
        DrawShadowLabel(screenRect, new GUIContent(text), null);
    }

    public static void DrawShadowLabel ( Rect screenRect, string text, GUIStyle style)
    {
        DrawShadowLabel(screenRect, new GUIContent(text), style);
    }


    public static void DrawShadowLabel ( Rect screenRect, GUIContent content, GUIStyle style )
    {
        // The current color is saved so it can be restored for the foreground pass.
        Vector4 fgColor = GUI.color;
        // background (shadow, just black text)
        Rect bgRect = new Rect(screenRect.x+2, screenRect.y+2, screenRect.width, screenRect.height);
        // Keeping the current alpha makes the shadow fade along with the text.
        GUI.color = new Vector4(0,0,0,GUI.color.a);
        if (style != null)
            GUI.Label(bgRect, content, style);
        else GUI.Label(bgRect, content);
        
        // foreground
        GUI.color = fgColor;
        if (style != null)
            GUI.Label(screenRect, content, style);
        else
            GUI.Label(screenRect, content);

    }
}
