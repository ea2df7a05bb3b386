/*
 * Spawns short one-shot sparkle sprites scattered around a moving screen position. Each sprite's
 * start time is spread evenly across one animation length. A shared timer cycles through that
 * length, and when it reaches a sprite's start time, the sprite respawns at a random spot within
 * range, restarts its animation and drifts upward. Update must run once per frame before Draw.
 * Disabled lets running sparkles finish before they are hidden.
 */
using TelraNix.Bastille.Input;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Graphics
{
    internal class Sparkler
    {
        /// <summary>
        /// Shared by all instances: four 16-pixel frames stepping right from (384,212), with a
        /// frame delay of 6, played once.
        /// </summary>
        public static Anim MyAnim = AnimFactory.CreateMulti(TileSets.Gadgets, new Rectangle(384, 212, 16, 16), 4, 6, AnimationModes.ForwardOneshot);
        private readonly Sprite[] Sprites;
        private readonly PointPx[] DrawPositions;
        private readonly int[] StartTimes;
        private readonly int[] FloatCounters;
        private readonly int RangePx;
        private Timer StartTimer;

        #region Properties

        public bool Disabled { get; set; }
        public Color DrawColor { get; set; }
        public Rainbow MyRainbow { get; set; }

        #endregion
        #region Constructor

        public Sparkler(SpriteLayers layer = SpriteLayers.Fire, int totalSprites = 6, int rangePx = 25)
        {
            this.RangePx = rangePx;
            this.DrawColor = Color.White;

            this.Sprites = new Sprite[totalSprites];
            this.DrawPositions = new PointPx[totalSprites];
            this.StartTimes = new int[totalSprites];
            this.FloatCounters = new int[totalSprites];

            for (int i = 0; i < this.Sprites.Length; i++)
            {
                this.Sprites[i] = new Sprite(layer, MyAnim, false);
                this.Sprites[i].DrawAlpha = 0.8f;
                this.Sprites[i].Rotator.Set(Directions.Left);
                // Starts are staggered, so an animation of 24 frames and 6 sprites gives start
                // times 0, 4, 8, 12, 16 and 20.
                this.StartTimes[i] = (int)((float)MyAnim.AnimationTimeInFrames / totalSprites * i);
            }

            this.StartTimer = new Timer(MyAnim.AnimationTimeInFrames);
        }

        #endregion

        public void Update(PointPx screenPos)
        {
            if (this.StartTimer.Tick())
            {
                this.StartTimer.Start();
            }

            for (int i = 0; i < this.Sprites.Length; i++)
            {
                if (!this.Disabled)
                {
                    if (this.StartTimes[i] == this.StartTimer.T)
                    {
                        // Two independent offsets are summed, so a sparkle can land up to
                        // 2*RangePx from screenPos on each axis.
                        PointPx pos = new PointPx(RNG.RandomNumber(-RangePx, RangePx), RNG.RandomNumber(-RangePx, RangePx));
                        PointPx offset = new PointPx(RNG.RandomNumber(-RangePx, RangePx), RNG.RandomNumber(-RangePx, RangePx));
                        this.DrawPositions[i] = screenPos + pos + offset;
                        Sprite sprite = this.Sprites[i];
                        sprite.RestartAnimation();
                        sprite.Invisible = false;

                        if (MyRainbow != null)
                        {
                            sprite.DrawColor = MyRainbow.GetRandomColor();
                        }
                        else
                        {
                            sprite.DrawColor = DrawColor;
                        }

                        // Resetting the counter puts the new sparkle back at its spawn height.
                        this.FloatCounters[i] = 0;
                    }
                }
                else if (this.Sprites[i].IsAnimationComplete)
                {
                    // When disabled, sprites are not respawned, and each is hidden once its
                    // current animation completes.
                    this.Sprites[i].Invisible = true;
                }

                this.FloatCounters[i]++;
                this.Sprites[i].Update();
            }
        }

        public void Draw(RenderGroup rg)
        {
            for (int i = 0; i < this.Sprites.Length; i++)
            {
                // The sprite rises one pixel for every three updates since its respawn. Integer
                // division means counters 0–2 draw at 0 and counters 3–5 draw at -1.
                this.Sprites[i].Draw(rg, this.DrawPositions[i] + new PointPx(0, this.FloatCounters[i] / -3));
            }
        }
    }
}
