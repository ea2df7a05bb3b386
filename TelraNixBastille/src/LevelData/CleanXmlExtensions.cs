/*
 * Converts a Point to and from "x,y" text in the invariant culture, so the same text is written
 * and read under any machine locale.
 */
using System.Globalization;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// A Point in XML is written "x,y", for example "2,9".
    /// </summary>
    public static class CleanXmlExtensions
    {
        public static string ToCleanXml(this Point point)
        {
            return point.X.ToString(CultureInfo.InvariantCulture) + "," + point.Y.ToString(CultureInfo.InvariantCulture);
        }

        public static Point ToPointFromCleanXml(this string text)
        {
            // Text without a comma makes parts[1] throw; any parts after the second are ignored.
            var parts = text.Split(',');
            return new Point(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}
