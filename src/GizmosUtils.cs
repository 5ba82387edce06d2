using UnityEngine;
public static class GizmosUtils
{
    /// <summary>
    /// Draws an outline in the XZ plane at y = 0, with yCenter used as Z. For example, centre (2,3)
    /// and size 4×2 spans x 0–4, z 2–4.
    /// </summary>
    public static void DrawRect(float xCenter, float yCenter, float width, float height)
    {
        var tempX = xCenter;
        var tempY = yCenter;

        var offx = width / 2;
        var offy = height / 2;

        var leftBtm = new Vector3(tempX - offx, 0, tempY - offy);
        var leftTop = new Vector3(tempX - offx, 0, tempY + offy);
        var rightTop = new Vector3(tempX + offx, 0, tempY + offy);
        var rightBtm = new Vector3(tempX + offx, 0, tempY - offy);

        Gizmos.DrawLine(leftBtm, leftTop);
        Gizmos.DrawLine(leftBtm, rightBtm);
        Gizmos.DrawLine(leftTop, rightTop);
        Gizmos.DrawLine(rightTop, rightBtm);
    }
}
