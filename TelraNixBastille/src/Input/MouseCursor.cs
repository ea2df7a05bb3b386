using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Input
{
    /// <summary>
    /// A representation of the Xna MouseCursor.
    /// </summary>
    public class MouseCursor
    {
        private bool _leftClickPressedLastFrame;
        private bool _rightClickPressedLastFrame;
        private int _lastX;
        private int _lastY;

        /// <summary>
        /// MouseState's as of last Update call
        /// </summary>
        public bool LeftClickHeld { get; private set; }
        /// <summary>
        /// True only on the first Update in which the button is held.
        /// </summary>
        public bool LeftClickNew
        {
            get { return LeftClickHeld && !_leftClickPressedLastFrame; }
        }
        public bool RightClickHeld { get; private set; }
        public bool RightClickNew
        {
            get { return RightClickHeld && !_rightClickPressedLastFrame; }
        }

        /// <summary>
        /// If the cursor moved since last update call - set every Update
        /// </summary>
        public bool Moved { get; private set; }

        /// <summary>
        /// The current width of the window's client bounds
        /// </summary>
        public int ClientBoundsWidth
        {
            get { return BastilleGame.Instance.Window.ClientBounds.Width; }
        }

        /// <summary>
        /// The current height of the window's client bounds
        /// </summary>
        public int ClientBoundsHeight
        {
            get { return BastilleGame.Instance.Window.ClientBounds.Height; }
        }

        /// <summary>
        /// Offset to add to the raw X and Y position reported by the mouse.
        /// Use this to align the raw mouse position to an offset used for drawing sprites w/in the same reference space.
        /// <param name="screenOffset">Acts like an X,Y Vector or Point</param>
        /// </summary>
        public Point ScreenOffset { get; set; }

        /// <summary>
        /// Calculated X position with ScreenOffset factored in.
        /// </summary>
        public int X { get; private set; }

        /// <summary>
        /// Calculated Y position with ScreenOffset factored in.
        /// </summary>
        public int Y { get; private set; }

        /// <summary>
        /// Gets the location on screen, regardless of displaymode.
        /// </summary>
        public PointPx GamePoint { get { return Screen.GameMouseCoordinates(X, Y); } }
        
        /// <summary>
        /// Updates the mouse cursor state.
        /// </summary>
        public void Update()
        {
            // Store last frame state pressed
            _leftClickPressedLastFrame = LeftClickHeld;
            // Previous values must be saved before reading the new state, or the New flags and
            // Moved would compare the current state against itself.
            _rightClickPressedLastFrame = RightClickHeld;
            _lastX = X;
            _lastY = Y;
 
            MouseState ms = Mouse.GetState();

            // Avoid bug - will produce a click when mouse is not across the main window (i.e. clicks bar at top of window)
            // These crazy numbers occur when mouse button is held down while dragging and item outside of main window...
            if (ms.X >= ClientBoundsWidth || ms.Y >= ClientBoundsHeight)
            {
                // Bad click, ignore...
            }
            else
            {
                // Only reached inside client bounds. Outside them the held flags keep their last
                // values, so a button held while dragging out stays held until the cursor returns.
                // Only overflow past the right or bottom edge is filtered; negative coordinates
                // pass.
                LeftClickHeld = ms.LeftButton == ButtonState.Pressed;
                RightClickHeld = ms.RightButton == ButtonState.Pressed;
            }

            // Updated even when the click was ignored. Raw (500,300) with offset (100,50) gives
            // (400,250).
            X = ms.X - ScreenOffset.X;
            Y = ms.Y - ScreenOffset.Y;

            // Set change state...
            if (X != _lastX || Y != _lastY)
            {
                // Compares offset positions, so changing ScreenOffset alone also sets Moved on the
                // next Update.
                Moved = true;
                return;
            }

            // If our states did not change, then return false...
            Moved = false;
            return;
        }

        public override string ToString()
        {
            return X.ToString() + "," + Y.ToString();
        }
    }
}
