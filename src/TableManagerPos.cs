/*
 * Reads a position and an angle from one table cell; the invariant culture makes a dot the decimal
 * sign whatever the machine's locale.
 */
using System.Globalization;
using UnityEngine;

public partial class TableManager
{
    // "x,y,angle" into position and angle.
    static void SetPos(string str, ref Vector2 pos, ref float angle)
    {
        string[] values = str.Split(',');
        pos = new Vector2(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture));
        angle = float.Parse(values[2], CultureInfo.InvariantCulture);
    }
}
