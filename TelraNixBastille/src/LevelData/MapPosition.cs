/*
 * Integer grid coordinate of a room on the world map, with helpers to step to a neighbouring room
 * and to convert to and from XNA Points, strings and two-element arrays. Equality compares both
 * coordinates.
 */
using System;


namespace TelraNix.Bastille.LevelData
{
    [Serializable]
    public struct MapPosition
    {
        int _x;
        int _y;

        public int X { get { return _x; } private set { _x = value; } }
        public int Y { get { return _y; } private set { _y = value; } }

        public static MapPosition FromPoint(Microsoft.Xna.Framework.Point inputPoint) { return new MapPosition(inputPoint.X, inputPoint.Y); }

        public MapPosition(int x, int y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Returns a new sentinel value on each call. A default MapPosition is (0, 0), a real
        /// position, so compare against Empty explicitly.
        /// </summary>
        public static MapPosition Empty { get { return new MapPosition(-100, -100); } }        

        /// <summary>
        /// North decreases Y and South increases it, so (3, 5) moved North gives (3, 4). Any other
        /// direction, including None, throws InvalidOperationException.
        /// </summary>
        public MapPosition GetAdjacentRoom(Directions d)
        {
            switch (d)
            {
                case Directions.West:
                    return new MapPosition(X - 1, Y);
                case Directions.East:
                    return new MapPosition(X + 1, Y);
                case Directions.North:
                    return new MapPosition(X, Y - 1);
                case Directions.South:
                    return new MapPosition(X, Y + 1);
            }

            throw new InvalidOperationException();
        }

        public Microsoft.Xna.Framework.Point ToPoint()
        {
            return new Microsoft.Xna.Framework.Point(X, Y);
        }

        public static bool operator ==(MapPosition mp1, MapPosition mp2)
        {
            return mp1.Equals(mp2);
        }

        public static bool operator !=(MapPosition mp1, MapPosition mp2)
        {
            return !mp1.Equals(mp2);
        }

        public override bool Equals(object obj)
        {
            var other = (MapPosition)obj;
            return
               this._x == other._x &&
               this._y == other._y;
        }

        public override string ToString()
        {
            return "[" + X + "," + Y + "]";
        }

        /// <summary>
        /// Splits on commas and parses the first two parts, so "3,5" gives (3, 5). Extra parts are
        /// ignored, fewer than two parts throws IndexOutOfRangeException, and a non-numeric part
        /// throws FormatException.
        /// </summary>
        public static MapPosition FromString(string input)
        {
            string[] brokenString = input.Split(',');
            int x = Int32.Parse(brokenString[0]);
            int y = Int32.Parse(brokenString[1]);
            return new MapPosition(x, y);
        }

        /// <summary>
        /// Serializes a position as the array [X, Y]. Convert.ToInt32 accepts whatever numeric type
        /// the deserializer produces, such as a long or a double.
        /// </summary>
        private class Proxy : ArraySerializationProxy<MapPosition>
        {
            public override MapPosition FromArray(object[] array)
            {
                return new MapPosition(Convert.ToInt32(array[0]), Convert.ToInt32(array[1]));
            }

            public override object[] ToArray(MapPosition position)
            {
                return new object[] { position.X, position.Y };
            }
        }
    }
}
