using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.Input;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// Base of every screen element. Visible controls update and draw, children after their
    /// parent. One control at a time has exclusive focus, and only it handles input: Focus() takes
    /// it, Close() hides the control and hands focus back to its parent.
    /// </summary>
    public class Control
    {
        /// <summary>
        /// Height of one line of menu text, in pixels.
        /// </summary>
        public static int TextHeightPx = 40;

        static Control _focusedControl;
        static int _lastInputFrame = -1;

        readonly List<Control> _children = new List<Control>();
        Control _parent;
        PointPx _topLeftPosition;

        public event EventHandler Closed;
        public event EventHandler Focused;

        public Control()
        {
            Visible = true;
            Enabled = true;
        }

        public bool Visible { get; set; }

        /// <summary>
        /// A disabled control still updates and draws while visible, but handles no input.
        /// </summary>
        public bool Enabled { get; set; }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public PointPx TopLeftPosition
        {
            get { return _topLeftPosition; }
            set
            {
                _topLeftPosition = value;
                OnPositionChanged();
            }
        }

        public EntityController MyController
        {
            get { return User.PlayerOneController; }
        }

        public bool HasExclusiveFocus
        {
            get { return _focusedControl == this; }
        }

        public void SetSize(int width, int height)
        {
            Width = width;
            Height = height;
            OnPositionChanged();
        }

        public void AddChildControl(Control control)
        {
            control._parent = this;
            _children.Add(control);
        }

        /// <summary>
        /// Shows and enables the control and gives it exclusive focus.
        /// </summary>
        public void Focus()
        {
            Visible = true;
            Enabled = true;
            _focusedControl = this;
            if (Focused != null)
                Focused(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hides the control from input and view. If it or one of its children had focus, its
        /// parent gets it back. Closed is raised last, so its handlers may move focus on.
        /// </summary>
        public virtual void Close()
        {
            Visible = false;
            Enabled = false;
            if (IsSelfOrAncestorOf(_focusedControl))
                _focusedControl = _parent;
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }

        bool IsSelfOrAncestorOf(Control control)
        {
            for (var c = control; c != null; c = c._parent)
            {
                if (c == this)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lets the control with exclusive focus handle input, at most one control per input
        /// frame, then updates the visible children.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (HasExclusiveFocus && Enabled && MyController != null && _lastInputFrame != MyController.FrameNumber)
            {
                _lastInputFrame = MyController.FrameNumber;
                HandleInput();
            }

            foreach (var child in _children.ToArray())
            {
                if (child.Visible)
                    child.Update(gameTime);
            }
        }

        public virtual void HandleInput()
        {
        }

        public void Draw(RenderGroup rg)
        {
            if (!Visible)
                return;

            DrawMe(rg);
            foreach (var child in _children)
            {
                if (child.Visible)
                    child.Draw(rg);
            }
        }

        protected virtual void DrawMe(RenderGroup rg)
        {
        }

        protected virtual void OnPositionChanged()
        {
        }
    }
}
