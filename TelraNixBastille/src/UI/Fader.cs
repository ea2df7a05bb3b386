/*
 * Draws a black rectangle over the whole virtual screen, with an opacity that Update steps once
 * per call through fade-in, hold and fade-out. IsFading stays true until the running phase ends,
 * and SceneManager waits for that before swapping scenes. Opacity starts at 1 and changes only
 * while fading in or out, so between fades the overlay stays as the last fade left it.
 */
using System;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// A black screen overlay. FadeIn clears it over the envelope's Attack, holds for Hold and
    /// then raises FadeInComplete; FadeOut darkens it over Release and raises FadeOutComplete.
    /// It starts dark.
    /// </summary>
    class Fader : Control
    {
        enum FadeStates
        {
            None,
            FadingIn,
            Holding,
            FadingOut
        }

        readonly Envelope _envelope;
        FadeStates _state;
        int _frame;
        float _opacity = 1f;

        public Fader(Envelope envelope)
        {
            _envelope = envelope;
            Layer = SpriteLayers.FaderOverlay;
        }

        public SpriteLayers Layer { get; set; }

        public event EventHandler FadeInComplete;
        public event EventHandler FadeOutComplete;

        public bool IsFading
        {
            get { return _state != FadeStates.None; }
        }

        public void FadeIn()
        {
            _state = FadeStates.FadingIn;
            _frame = 0;
        }

        public void FadeOut()
        {
            _state = FadeStates.FadingOut;
            _frame = 0;
        }

        public override void Update(GameTime gameTime)
        {
            // The frame count rises before the switch, so the first Update after FadeIn already
            // shows step 1: with Attack 30, opacity becomes 1 - 1/30, reaches 0.5 at frame 15 and
            // 0 at frame 30.
            _frame++;
            switch (_state)
            {
                case FadeStates.FadingIn:
                    _opacity = 1f - Ratio(_frame, _envelope.Attack);
                    if (_frame >= _envelope.Attack)
                    {
                        _state = FadeStates.Holding;
                        _frame = 0;
                    }
                    break;
                case FadeStates.Holding:
                    // With Hold 0, FadeInComplete is raised one Update after the fade-in ends,
                    // since the counter restarts at 0 and is raised to 1 before this test.
                    if (_frame >= _envelope.Hold)
                    {
                        _state = FadeStates.None;
                        if (FadeInComplete != null)
                            FadeInComplete(this, EventArgs.Empty);
                    }
                    break;
                case FadeStates.FadingOut:
                    _opacity = Ratio(_frame, _envelope.Release);
                    if (_frame >= _envelope.Release)
                    {
                        _state = FadeStates.None;
                        if (FadeOutComplete != null)
                            FadeOutComplete(this, EventArgs.Empty);
                    }
                    break;
            }
            base.Update(gameTime);
        }

        static float Ratio(int frame, int length)
        {
            // A length of 0 or less jumps straight to the end value instead of dividing by zero.
            return length <= 0 ? 1f : MathHelper.Clamp((float)frame / length, 0f, 1f);
        }

        protected override void DrawMe(RenderGroup rg)
        {
            if (_opacity > 0f)
                rg.DrawSolidRectangle(new Rectangle(0, 0, Screen.Width, Screen.Height), Color.Black * _opacity, Layer);
        }
    }
}
