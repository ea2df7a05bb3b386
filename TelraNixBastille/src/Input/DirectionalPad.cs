using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace TelraNix.Bastille.Input
{
    /// <summary>
    /// Four of a controller's actions read as one set of directions.
    /// </summary>
    public class DirectionalPad
    {
        /// <summary>
        /// In frames: a held direction repeats after RepeatDelay, then every RepeatInterval.
        /// </summary>
        const int RepeatDelay = 30;
        const int RepeatInterval = 6;

        readonly EntityController _controller;
        readonly PlayerActions _up, _down, _left, _right;
        Directions _heldDirection;
        int _heldFrames;

        public DirectionalPad(EntityController controller, PlayerActions up, PlayerActions down, PlayerActions left, PlayerActions right)
        {
            _controller = controller;
            _up = up;
            _down = down;
            _left = left;
            _right = right;
        }

        internal void Update()
        {
            Directions held = GetHeldDirection();
            if (held == _heldDirection)
                _heldFrames++;
            else
                _heldFrames = 0;
            _heldDirection = held;
        }

        Directions GetHeldDirection()
        {
            return FirstDirection(_controller.IsActionSet);
        }

        /// <summary>
        /// The first of up, down, left and right whose action passes the test, else Directions.None.
        /// </summary>
        Directions FirstDirection(Func<PlayerActions, bool> test)
        {
            if (test(_up))
                return Directions.Up;
            if (test(_down))
                return Directions.Down;
            if (test(_left))
                return Directions.Left;
            if (test(_right))
                return Directions.Right;
            return Directions.None;
        }

        /// <summary>
        /// The direction pressed this frame, else Directions.None.
        /// </summary>
        public Directions GetNewDirectionPressed()
        {
            return FirstDirection(_controller.IsActionNew);
        }

        /// <summary>
        /// A newly pressed direction, or a held one repeating after a delay, else Directions.None.
        /// </summary>
        public Directions GetSmartDirection()
        {
            Directions dir = GetNewDirectionPressed();
            if (dir != Directions.None)
                return dir;

            if (_heldDirection != Directions.None && _heldFrames >= RepeatDelay && (_heldFrames - RepeatDelay) % RepeatInterval == 0)
                return _heldDirection;

            return Directions.None;
        }

        /// <summary>
        /// The keys of the pad, e.g. "W/S/A/D", or "A/D" for left and right only.
        /// </summary>
        public string GetKeyList(bool horizontalOnly)
        {
            var actions = horizontalOnly ? new[] { _left, _right } : new[] { _up, _down, _left, _right };
            var names = new List<string>();
            foreach (var action in actions)
            {
                Keys key;
                if (_controller.KeyMap.TryGetValue(action, out key))
                    names.Add(key.GetShortName());
            }
            return string.Join("/", names);
        }
    }
}
