/*
 * One falling fragment of a tower in the final scene. SetFallDelay creates its timer and Fall
 * starts it. Update waits for that timer to fire, plays a crumble sound, then accelerates the
 * piece downward until it has dropped its own height plus 30 px. Draw moves the sprite down by the
 * distance fallen, shakes it sideways less as it falls, and stops drawing once it is done.
 */
using System;
using System.Linq;
using TelraNix.Bastille.Audio;
using TelraNix.Bastille;
using TelraNix.Bastille.Graphics;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Scenes.FinalShot
{
    class TowerPiece
    {
        private const float FallAcceleration = 0.002f;
        private const float MaxFallRate = 1f;
        private const int FirstTowerPieceLayer = 108;

        public bool DoneFalling { get; private set; }
        public bool Falling { get; private set; }

        private readonly FallStyle FallStyle;
        private readonly Sprite MySprite;
        private readonly PointPx DrawPos;
        private readonly float MaxDistanceFallen;
        private float _distanceFallen;
        private float _currentFallSpeed;
        private EventTimer _delayTimer;

        public TowerPiece(TowerPieceTemplate template)
        {
            // The layer is FirstTowerPieceLayer plus the template's DrawOrder, so DrawOrder 3
            // draws on layer 111.
            MySprite = new Sprite((SpriteLayers)(FirstTowerPieceLayer + template.DrawOrder), template.Anim);
            MySprite.DrawColor = Color.White;
            MaxDistanceFallen = MySprite.Animation.HeightPx + 30;
            DrawPos = template.Position;
            FallStyle = template.FallStyle;
        }

        public void SetFallDelay(int frames)
        {
            _delayTimer = new EventTimer(frames);
        }

        public float Progress { get { return MathHelper.Clamp(_distanceFallen / MaxDistanceFallen, 0, 1); } }

        public void SetColor(Color color)
        {
            MySprite.DrawColor = color;
        }

        public void Update(GameTime gt)
        {
            if (_delayTimer != null && _delayTimer.Tick())
            {
                SoundEffects.TowerCrumble.Play();
                Falling = true;
            }

            if (Falling)
            {
                // Speed grows by 0.002 per update up to a cap of 1, so full speed is reached after
                // 500 updates.
                _currentFallSpeed = Math.Min(MaxFallRate, _currentFallSpeed + FallAcceleration);
                _distanceFallen += _currentFallSpeed;
                if (_distanceFallen > MaxDistanceFallen)
                {
                    Falling = false;
                    DoneFalling = true;
                }
            }
        }

        public void Draw(Random rng, RenderGroup rg, PointPx offset)
        {
            if (DoneFalling)
            {
                return;
            }

            // The shake scales with the square of the fraction still to fall, so halfway down it
            // is 0.25 of full. rng.Next(-2, 2) yields -2 to 1.
            float wiggleControl = 1 - (_distanceFallen / MaxDistanceFallen);
            wiggleControl *= wiggleControl;
            int wiggle = Falling  ? (int)(rng.Next(-2, 2) * wiggleControl) : 0;
            PointPx drawPos = new PointPx(DrawPos.X + wiggle, (int)(DrawPos.Y + _distanceFallen));

            MySprite.Draw(rg, drawPos + offset);
        }

        public void Fall()
        {
            _delayTimer.Start();
        }
    }
}
