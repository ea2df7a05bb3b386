using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Actors.Logically
{
    internal static class DustMaker
    {
        /// <summary>
        /// Puts a dust puff into the host's room at the host's position plus offset (in pixels),
        /// drifting toward direction; None leaves it in place.
        /// </summary>
        public static void SpawnDust(Actor host, Directions direction, Vector2 offsetPx, float scale, DustTypes dustType)
        {
            var dust = new Particle(AnimFactory.CreateSingle(TileSets.Particles, dustType == DustTypes.CentralHardEdge ? 0 : 1, 1));
            dust.Sprite.Layer = SpriteLayers.DustPlumes;
            dust.Sprite.Scale = scale;
            dust.SetStartingLife(30);
            // A pixel is a quarter of a palm.
            var p = host.WorldPosition;
            dust.WarpToWorldPosition(new Palms(p.X + (int)offsetPx.X / 4, p.Y + (int)offsetPx.Y / 4));
            Vector2 drift = direction.ToVector2() * 64;
            dust.DynamicBody.SetVelocityVector((int)drift.X, (int)drift.Y);
            host.MyRoom.AddActor(dust);
        }
    }
}
