/*
 * Extension helpers turn Directions into unit vectors, rotate and reverse them, move points and
 * rectangles by pixels, cut one-pixel edge strips from rectangles and test whether a rectangle
 * sits flush against a wall. Coordinates grow downward in Y, so Up maps to negative Y. Several
 * helpers throw on Directions.None, while ToVector2, both Offset overloads and Opposite return a
 * zero, unchanged or None value instead.
 */
using System;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille {
    public static class Extensions {
        /// <summary>
        /// Converts a Direction to a vec2.
        /// </summary>
        /// <param name="direction">The Direction to convert.</param>
        /// <returns>The equivalent Vector2.</returns>
        public static Vector2 ToVector2(this Directions direction) {
            // Compass aliases hit the same cases as their Up/Down/Left/Right twins; None and any
            // undefined value yield the zero vector.
            switch (direction) {
                case Directions.Up:
                    return new Vector2(0, -1);
                case Directions.Down:
                    return new Vector2(0, 1);
                case Directions.Left:
                    return new Vector2(-1, 0);
                case Directions.Right:
                    return new Vector2(1, 0);
                default:
                    return new Vector2(0, 0);
            }
        }
        /// <summary>
        /// Used to determine if a falling character will land on a wall.
        /// </summary>
        /// <param name="rect">The rect of the falling character's feet.</param>
        /// <param name="possibleWall">The rect of the platform we might fall onto.</param>
        /// <param name="direction">The direction in which the player is currently falling.</param>
        public static bool SharesEdgeWith(this Rectangle rect, Rectangle possibleWall, Directions direction) {
            switch (direction) {
                case Directions.Down:
                    // The feet bottom must equal the wall top exactly, so a one-pixel gap or
                    // overlap fails. Horizontally only rect.Left is checked, and it may start up
                    // to 15 pixels left of the wall: with wall Left 100 and Right 200, rect.Left
                    // 85 through 199 passes and 84 fails.
                    return rect.Bottom == possibleWall.Top && rect.Left > possibleWall.Left - 16 && rect.Left < possibleWall.Right;
                case Directions.Right:
                    // Side walls compare the touching vertical edges and need the vertical spans
                    // to overlap strictly, so rectangles that only meet at a corner do not count.
                    return rect.Right == possibleWall.Left && rect.Bottom > possibleWall.Top && rect.Top < possibleWall.Bottom;
                case Directions.Left:
                    return rect.Left == possibleWall.Right && rect.Bottom > possibleWall.Top && rect.Top < possibleWall.Bottom;
                case Directions.Up:
                    // Mirrors the Down test with top and bottom swapped, keeping the same 16-pixel
                    // allowance on the left.
                    return rect.Top == possibleWall.Bottom && rect.Left > possibleWall.Left - 16 && rect.Left < possibleWall.Right;
                default:
                    // None or any undefined value throws, so callers must pass a real direction.
                    throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Returns the one-pixel strip along the chosen side that lies inside rect; Right and
        /// Bottom are exclusive, hence the minus one. For rect (10, 20, 30, 40) and Down the result
        /// is (10, 59, 30, 1). None throws NotImplementedException.
        /// </summary>
        public static Rectangle GetEdge(this Rectangle rect, Directions edge) {
            switch (edge) {
                case Directions.Up:
                return new Rectangle(rect.X, rect.Y, rect.Width, 1);
                case Directions.Down:
                return new Rectangle(rect.X, rect.Bottom - 1, rect.Width, 1);
                case Directions.Left:
                return new Rectangle(rect.X, rect.Y, 1, rect.Height);
                case Directions.Right:
                return new Rectangle(rect.Right - 1, rect.Y, 1, rect.Height);
                default:
                throw new NotImplementedException();
            }
        }
        public static Directions GetRandomDirection() {
            // Results 0, 1 and 2 map to Up, Down and Left; any other value returned by
            // RNG.RandomMax falls through to Right.
            int r = RNG.RandomMax(3);

            if (r == 0) return Directions.Up;
            if (r == 1) return Directions.Down;
            if (r == 2) return Directions.Left;
            return Directions.Right;
        }
        /// <summary>
        /// Returns a new Point equal to the given Point moved by a number of pixels in a given direction.
        /// </summary>
        /// <param name="p">The origin point.</param>
        /// <param name="d">The direction to move the point.</param>
        /// <param name="pixels">The number of pixels to move the point.</param>
        public static Point Offset(this Point p, Directions d, int pixels ) {
            // A negative pixel count moves the point the opposite way; None returns the point
            // unchanged.
            switch (d) {
                case Directions.Left: return new Point(p.X - pixels, p.Y);
                case Directions.Right: return new Point(p.X + pixels, p.Y);
                case Directions.Up: return new Point(p.X, p.Y - pixels);
                case Directions.Down: return new Point(p.X, p.Y + pixels);
                default: return p;
            }
        }
        /// <summary>
        /// Returns a new Rectangle equal to the given Rectangle moved by a number of pixels in a given direction.
        /// </summary>
        /// <param name="rect">The origin rectangle.</param>
        /// <param name="d">The direction to move the rectangle.</param>
        /// <param name="pixels">The number of pixels to move the rectangle.</param>
        public static Rectangle Offset(this Rectangle rect, Directions d, int pixels) {
            // Only the position changes, width and height are kept, and None returns the input
            // rectangle.
            switch (d) {
                case Directions.Left: return new Rectangle( rect.X - pixels, rect.Y, rect.Width, rect.Height);
                case Directions.Right: return new Rectangle(rect.X + pixels, rect.Y, rect.Width, rect.Height);
                case Directions.Up: return new Rectangle(rect.X, rect.Y - pixels, rect.Width, rect.Height);
                case Directions.Down: return new Rectangle(rect.X, rect.Y + pixels, rect.Width, rect.Height);
                default: return rect;
            }
        }

        /// <summary>
        /// Swaps Clockwise and Counterclockwise; None and Neutral come back unchanged.
        /// </summary>
        public static RotationDirections Opposite(this RotationDirections rot) {
            if (rot == RotationDirections.Clockwise) return RotationDirections.Counterclockwise;
            else if (rot == RotationDirections.Counterclockwise) return RotationDirections.Clockwise;
            else return rot;
        }
        /// <summary>
        /// Reverses a direction along its own axis; None and undefined values map to None.
        /// </summary>
        public static Directions Opposite(this Directions d) {
            switch (d) {
                case Directions.Up: return Directions.Down;
                case Directions.Down: return Directions.Up;
                case Directions.Left: return Directions.Right;
                case Directions.Right: return Directions.Left;
                default: return Directions.None;
            }
        }
        /// <summary>
        /// Maps a rotation input to a direction perpendicular to the feet direction: with feet
        /// Down, Clockwise gives Right and anything else gives Left. Any rotation other than
        /// Clockwise, including None and Neutral, takes the counterclockwise branch; feet None
        /// throws.
        /// </summary>
        public static Directions GetDirectionFromFeetOrientation(this RotationDirections inputRotation, Directions feetDirection) {
            switch (feetDirection) {
                case Directions.Down: return (inputRotation == RotationDirections.Clockwise) ? Directions.Right : Directions.Left;
                case Directions.Left: return (inputRotation == RotationDirections.Clockwise) ? Directions.Down : Directions.Up;
                case Directions.Right: return (inputRotation == RotationDirections.Clockwise) ? Directions.Up : Directions.Down;
                case Directions.Up: return (inputRotation == RotationDirections.Clockwise) ? Directions.Left : Directions.Right;

                default: throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Quarter turn clockwise on screen: Up becomes Right, Right becomes Down, Down becomes
        /// Left, Left becomes Up; None throws.
        /// </summary>
        public static Directions Rotate90Clockwise(this Directions inputDirection) {
            switch (inputDirection) {
                case Directions.Down: return Directions.Left;
                case Directions.Right: return Directions.Down;
                case Directions.Up: return Directions.Right;
                case Directions.Left: return Directions.Up;
                default: throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Exact inverse of Rotate90Clockwise, so applying both returns the input; None throws.
        /// </summary>
        public static Directions Rotate90Counterclockwise(this Directions inputDirection) {
            switch (inputDirection) {
                case Directions.Down: return Directions.Right;
                case Directions.Right: return Directions.Up;
                case Directions.Up: return Directions.Left;
                case Directions.Left: return Directions.Down;
                default: throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Up and Down lie on Y, Left and Right on X; None has no axis and throws
        /// ArgumentException.
        /// </summary>
        public static MovementAxis GetAxis(this Directions direction) {
            switch (direction) {
                case Directions.Up:
                case Directions.Down:
                   return MovementAxis.Y;
                case Directions.Left:
                case Directions.Right:
                   return MovementAxis.X;
                default:
                    throw new ArgumentException();
            }
        }

    }
}
