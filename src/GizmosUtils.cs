/*
 * Draws a rectangle outline with Unity Gizmos on the ground plane, mapping the 2D centre and size
 * onto world X and Z at height 0.
 */
using UnityEngine;
public static class GizmosUtils
{
    public static void DrawRect(float xCenter, float yCenter, float width, float height)
    {
        // These are half-extents, so width 4 centred at x 10 spans x 8 to 12.
        var offx = width / 2;
        var offy = height / 2;

        var leftBtm = new Vector3(xCenter - offx, 0, yCenter - offy);
        var leftTop = new Vector3(xCenter - offx, 0, yCenter + offy);
        var rightTop = new Vector3(xCenter + offx, 0, yCenter + offy);
        var rightBtm = new Vector3(xCenter + offx, 0, yCenter - offy);

        Gizmos.DrawLine(leftBtm, leftTop);
        Gizmos.DrawLine(leftBtm, rightBtm);
        Gizmos.DrawLine(leftTop, rightTop);
        Gizmos.DrawLine(rightTop, rightBtm);
    }
}
