/*
 * CreateStars yields stars one at a time, so none exists until the caller enumerates them. Each
 * star starts at the source's position, flies outward and fades as its life runs down.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Actors.Logically;

namespace TelraNix.Bastille.Actors
{
    /// <summary>
    /// A star that flies out of a destroyed creature and fades.
    /// </summary>
    public class StarParticle : Particle
    {
        private static readonly int StarCount = 6;
        private static readonly int StarSpeed = 256;

        public StarParticle(Color color)
            : base(AnimFactory.CreateSingle(TileSets.Particles, 2, 1))
        {
            Sprite.Layer = SpriteLayers.StarParticles;
            Sprite.DrawColor = color;
            // Replaces the 60 frames the Particle base sets.
            SetStartingLife(40);
        }

        public override void UpdateGraphics()
        {
            base.UpdateGraphics();
            // Ticked life runs 40 down to 0, so after 10 frames alpha is 30/40 = 0.75.
            Sprite.DrawAlpha = LifePercent;
        }

        /// <summary>
        /// Stars spread evenly around the actor's position.
        /// </summary>
        public static IEnumerable<StarParticle> CreateStars(Actor source, Color color)
        {
            for (int i = 0; i < StarCount; i++)
            {
                double angle = MathHelper.TwoPi * i / StarCount;
                var star = new StarParticle(color);
                star.WarpToWorldPosition(source.WorldPosition);
                // Star 1 is at 60 degrees, so its velocity is (128, 221): 256 times the cosine and
                // sine, truncated.
                star.DynamicBody.SetVelocityVector((int)(System.Math.Cos(angle) * StarSpeed), (int)(System.Math.Sin(angle) * StarSpeed));
                yield return star;
            }
        }
    }
}
