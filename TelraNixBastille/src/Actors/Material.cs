/*
 * Defines the materials actors are made of: each one decides which damage types can hurt it and
 * what happens when its host actor is destroyed. The static fields hold shared instances, with Ice
 * appearing twice, so instance state such as DebrisAnim is shared by everything using that
 * instance. SpawnDebris builds a tinted, spinning Debris at a position with a given velocity.
 * Subclasses call it from OnDestroyed and add the result to the host's room themselves. The base
 * class damages nothing and does nothing on destruction.
 */
using TelraNix.Bastille;
using TelraNix.Bastille.Actors;
using TelraNix.Bastille.Actors.Logically;
using TelraNix.Bastille.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Actors
{
    public abstract class Material
    {
        public static readonly Material Plasma = new Plasma();
        public static readonly Material Metal = new Metal();
        public static readonly Material Ice = new Ice(false);
        public static readonly Material MagicIce = new Ice(true);
        public static readonly Material Flesh = new Flesh();
        public static readonly Material TNT = new TNT();
        public static readonly Material Wood = new Wood();
        public static readonly Material Stone = new Stone();

        /// <summary>
        /// Set through the Ice constructor: MagicIce passes true, which makes Ice.CanDamage refuse
        /// every damage type.
        /// </summary>
        public bool Indestructible { get; protected set; }
        public bool DestroyedWithHeadbutt { get; protected set; }

        /// <summary>
        /// Default for materials that don't override it: no damage type hurts them.
        /// </summary>
        public virtual bool CanDamage(DamageTypes dmg) { return false; }
        public virtual void OnDestroyed(Actor hostActor) { }
        /// <summary>
        /// Uses whatever DebrisAnim holds at the moment of the call, moves the debris to pos, and
        /// sets its velocity and tint. It does not add the debris to a room; the caller must do
        /// that.
        /// </summary>
        protected Debris SpawnDebris(Palms pos, int velocityX, int velocityY, Microsoft.Xna.Framework.Color tintColor)
        {
            Debris deathLump = new Debris(DebrisAnim, 0, 0);
            deathLump.WarpToWorldPosition(pos);
            deathLump.DynamicBody.SetVelocityVector(velocityX, velocityY);
            deathLump.Sprite.DrawColor = tintColor;

            // Zero or negative X spins counterclockwise, so -256 turns counterclockwise and 256
            // turns clockwise.
            RotationDirections deathRot = velocityX > 0 ? RotationDirections.Clockwise : RotationDirections.Counterclockwise;
            deathLump.Sprite.Rotator.AutoRotate_OLD(deathRot, 1);
            return deathLump;
        }
        /// <summary>
        /// Untinted overload; White leaves the sprite's own colors unchanged.
        /// </summary>
        protected Debris SpawnDebris(Palms pos, int velocityX, int velocityY)
        {
            return SpawnDebris(pos, velocityX, velocityY, Microsoft.Xna.Framework.Color.White);
        }

        /// <summary>
        /// This is an instance field, so a subclass can swap it between calls, as TNT does, and
        /// each SpawnDebris call picks up the current value.
        /// </summary>
        protected Anim DebrisAnim = AnimFactory.CreateSingle(TileSets.Gadgets, 6, 7);
    }

    class Metal : Material
    {
        /// <summary>
        /// Metal only gives way to blasts and goat horns.
        /// </summary>
        public override bool CanDamage(DamageTypes dmg)
        {
            return dmg == DamageTypes.Blast || dmg == DamageTypes.GoatHorns;
        }
    }

    class Ice : Material
    {
        public Ice(bool indestructible)
        {
            Indestructible = indestructible;
        }

        /// <summary>
        /// Indestructible ice (MagicIce) ignores all damage. Ordinary ice takes slow-burn fire,
        /// unspecified damage and goat horns.
        /// </summary>
        public override bool CanDamage(DamageTypes dmg)
        {
            if (Indestructible)
                return false;

            return
                dmg == DamageTypes.SlowBurnFire ||
                dmg == DamageTypes.Unspecified ||
                dmg == DamageTypes.GoatHorns;
        }

        /// <summary>
        /// Leaves a fading copy of the host's current animation at its position. It also puffs two
        /// dust clouds, one at offset (0, -32) with factor 2.2 and one with no offset and factor
        /// 1.8.
        /// </summary>
        public override void OnDestroyed(Actor hostActor)
        {
            Anim defaultFrame = hostActor.Sprite.Animation;
            hostActor.MyRoom.AddActor(new IceMelting(hostActor.WorldPosition, defaultFrame));

            DustMaker.SpawnDust(hostActor, Directions.None, new Microsoft.Xna.Framework.Vector2(0, -32f), 2.2f, DustTypes.CentralHardEdge);
            DustMaker.SpawnDust(hostActor, Directions.None, Microsoft.Xna.Framework.Vector2.Zero, 1.8f, DustTypes.CentralHardEdge);
        }

        /// <summary>
        /// Short-lived particle that fades out the destroyed ice's last animation.
        /// </summary>
        class IceMelting : Particle
        {
            public IceMelting(Palms startPosition, Anim anim)
                : base(anim)
            {
                WarpToWorldPosition(startPosition);
                SetStartingLife(30);
            }

            public override void UpdateGraphics()
            {
                base.UpdateGraphics();
                // Alpha falls off quadratically: a LifePercent of 0.5 gives an alpha of 0.25.
                this.Sprite.DrawAlpha = this.LifePercent * this.LifePercent;
            }
        }
    }

    class Flesh : Material
    {
        /// <summary>
        /// Every damage type except slow-burn fire hurts flesh.
        /// </summary>
        public override bool CanDamage(DamageTypes dmg)
        {
            return dmg != DamageTypes.SlowBurnFire;
        }
    }

    class TNT : Material
    {
        /// <summary>
        /// TNT reacts to unspecified damage and slow-burn fire, but not to blasts or goat horns.
        /// </summary>
        public override bool CanDamage(DamageTypes dmg)
        {
            return
                dmg == DamageTypes.Unspecified ||
                dmg == DamageTypes.SlowBurnFire;
        }

        public static readonly Anim ExplosionAnim = AnimFactory.CreateMulti(TileSets.Particles, new Microsoft.Xna.Framework.Rectangle(0, 881, 125, 143), 4, 5);

        /// <summary>
        /// Order matters: DebrisAnim is set to the top piece for the two upward chunks (velocity Y
        /// -384), then to the bottom piece for the two lower ones (128), and it stays at the bottom
        /// piece afterward.
        /// </summary>
        public override void OnDestroyed(Actor hostActor)
        {
            SoundEffects.Woodbreak.Play();
            this.DebrisAnim = hostActor.DebrisTop;
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, -256, -384));
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, 256, -384));

            this.DebrisAnim = hostActor.DebrisBottom;
            // Through SpawnDebris, the -256 pieces spin counterclockwise and the 256 pieces spin
            // clockwise.
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, -256, 128));
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, 256, 128));
        }
    }
}
