/*
 * Holds one Forces value for each of the four directions. The values can be read or written by
 * Directions through the indexer, or set all at once with SetAllForces.
 */
using System;

namespace TelraNix.Bastille.Physics.Kinematics
{
    public class ForceCompass
    {
        public Forces Up { get; private set; }
        public Forces Down { get; private set; }
        public Forces Left { get; private set; }
        public Forces Right { get; private set; }

        /// <summary>
        /// The getter throws ArgumentException for any direction other than the four, such as None.
        /// The setter ignores such directions and leaves all four values unchanged.
        /// </summary>
        public Forces this[Directions d]
        {
            get
            {
                switch (d)
                {
                    case Directions.Up:
                        return Up;
                    case Directions.Down:
                        return Down;
                    case Directions.Left:
                        return Left;
                    case Directions.Right:
                        return Right;
                    default:
                        throw new ArgumentException("No force for direction " + d);
                }
            }
            set
            {
                switch (d)
                {
                    case Directions.Up:
                        Up = value;
                        break;
                    case Directions.Down:
                        Down = value;
                        break;
                    case Directions.Left:
                        Left = value;
                        break;
                    case Directions.Right:
                        Right = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Gives the same force against pushes from every side.
        /// </summary>
        public void SetAllForces(Forces f)
        {
            Up = f;
            Down = f;
            Left = f;
            Right = f;
        }

        /// <summary>
        /// For example, all four set to the same value v prints {u:v, d:v, l:v, r:v}.
        /// </summary>
        public override string ToString()
        {
            return "{u:" + Up + ", d:" + Down + ", l:" + Left + ", r:" + Right + "}";
        }
    }
}
