/*
 * Tracks a point circling the origin with a pulsing radius. Each Update steps a rotation counter
 * and a separate scale counter, each wrapping once it passes 256, and converts both into the
 * integer offsets X and Y that PositionPx reports.
 */
using System;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille
{
    public class OrbitHelper {
        public PointPx PositionPx {
            get {
                return new PointPx(X, Y);
            }
        }
        public int X {
            get;
            private set;
        }
        public int Y {
            get;
            private set;
        }
        public float Scale {
            get;
            private set;
        }
        public float OrbitPhase { get { return _r / RotMax; } }

        float _r;
		float RotMax = 256;
		public float RotSpeed = 1;
        float _s;
        float ScaleMax = 256;
        public float ScaleSpeed = 1;
        
        public float RadiusPx = 64;
        public float ScaleOscillationIntensity = 1;

        public OrbitHelper(int index, int max) {
            // Spreads instances evenly around the circle: index 1 of max 4 starts at 64 of 256, a
            // quarter turn; max of zero gives a non-finite start.
            _r = (float)index / max * RotMax;
        }
        public void Update() {
            _r += RotSpeed;
            if(_r > RotMax) {
                _r -= RotMax;
            }

            float rads = ((_r / RotMax) * MathHelper.TwoPi);

            _s += ScaleSpeed;
            if(_s > ScaleMax) {
                _s -= ScaleMax;
            }

            float srads = ((_s / ScaleMax) * MathHelper.TwoPi);
            srads *= ScaleOscillationIntensity;
            // The radius swings 8 pixels either side of RadiusPx, so the default 64 ranges over 56
            // to 72.
            Scale = ((float)Math.Sin(srads) * 8) + RadiusPx;

            // Sin drives X and Cos drives Y, so phase zero sits at (0, Scale); the int casts
            // truncate toward zero.
            X = (int)(Math.Sin(rads) * Scale);
            Y = (int)(Math.Cos(rads) * Scale);
        }

    }
}
