/*
 * Tunable settings for an environment particle effect, held as public fields with defaults. It has
 * no behaviour of its own, so how the ranges are applied is decided by whatever reads it.
 */
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Action
{
    internal class EnvironmentFxDef
    {
        public int MaxParticles = 10;
        public Anim[] AnimTable;
        public Color DrawColor = Color.White;
        public int MinInterval = 150, MaxInterval = 350;
        public int DecelerationInterval = 16;
        public int MinSpeedX = 16, MaxSpeedX = 64;
        /// <summary>
        /// These have no initializer, so both vertical speed bounds start at zero unless set.
        /// </summary>
        public int MinSpeedY, MaxSpeedY;
        public float MinScale = 4, MaxScaleBoost = 2;
        public float MinAlpha = .3f, MaxAlphaBoost = .3f;
        public float ForegroundThreshold = .7f;
        public bool DisableFade;
        public float RotationAngle;
        public bool UseRainSounds;
    }
}
