/*
 * A gadget that drives an attached chain. Each SetIntention it decides whether it is powered,
 * inverting that when the mechanism's chain driver SwitchMode is Off. It then picks a torque sign
 * from whether the chain section runs in the driver's own direction, and passes MoveSpeed in
 * subpixels times that sign to the chain through SetTorque. Attach and Detach set the driven
 * section, and with none attached no torque is set. It reports looping machinery sound while
 * RotationRate, set through SetRotationRate, is non-zero.
 */
using System;
using TelraNix.Bastille.Action;
using TelraNix.Bastille.Audio;
using TelraNix.Bastille;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Actors.Gadgets
{
    class ChainDriver : Gadget, IChainNode, ILoopingSoundEmitter
    {
        private static readonly float GearRotScale = 24f;

        public bool BackwardsWhenUnpowered;
        private ChainSection? Attached;
        private readonly MoveSpeeds MoveSpeed;
        private readonly Directions Direction;
        private readonly Sprite Gear1;
        private readonly Sprite Gear2;
        private PointPx Gear1Position;
        private PointPx Gear2Position;
        private int RotationRate;

        /// <summary>
        /// Speed, direction and the reverse flag come from the mechanism's chain driver settings.
        /// </summary>
        public ChainDriver(MechanismDef def)
        {
            MoveSpeed = def.ChainDriver.MoveSpeed;
            Direction = def.ChainDriver.Direction;
            BackwardsWhenUnpowered = def.ChainDriver.ReverseWhenUnpowered;
            Gear1 = new Sprite(SpriteLayers.EnvironmentBackgroundChainGears, AnimFactory.CreateSingle(TileSets.Gadgets, 11, 2));
            Gear2 = new Sprite(SpriteLayers.EnvironmentBackgroundChainGears, AnimFactory.CreateSingle(TileSets.Gadgets, 11, 2));
        }

        internal override void OnAfterAddToRoom()
        {
            base.OnAfterAddToRoom();
            #region Editor only

            if (MyRoom.IsEditorMode)
            {
                Sprite.Animation = AnimFactory.CreateSingle(TileSets.Gadgets, 10, 2);
                Sprite.Layer = SpriteLayers.EnvironmentBackgroundAboveRails;
                Sprite.DrawColor = Microsoft.Xna.Framework.Color.Cyan;
                Sprite.DrawAlpha = 0.25f;
            }
            #endregion

            Gear1.Scale = 0.5f;
            // The gear positions are fixed once here from the screen position: one 16 px right and
            // down, the other 16 px left and up.
            Gear1Position = ScreenPositionPx + new PointPx(16, 16);
            Gear2.Scale = 0.5f;
            Gear2Position = ScreenPositionPx + new PointPx(-16, -16);
        }

        public override void SetIntention()
        {
            // The driver body is hidden each frame, leaving only the gears drawn in Draw visible.
            Sprite.Invisible = true;

            bool isPowered = Relay.HasPower;
            if (SourceDef.Mechanism.ChainDriver.SwitchMode == SwitchModes.Off)
            {
                isPowered = !isPowered;
            }

            if (Attached.HasValue)
            {
                ChainSection section = Attached.Value;
                int torqueDir = section.Direction == Direction ? 1 : -1;
                // With BackwardsWhenUnpowered, losing power reverses the chain instead of stopping
                // it. For example, a section matching Direction gives torqueDir 1, and when
                // unpowered this flips to -1, so torque becomes negative MoveSpeed subpixels.
                if (BackwardsWhenUnpowered && !isPowered)
                {
                    isPowered = true;
                    torqueDir = -torqueDir;
                }
                int torque = isPowered ? MoveSpeed.ValueInSubpixels() * torqueDir : 0;
                section.Chain.SetTorque(this, torque);
            }
            base.SetIntention();
        }

        public void SetRotationRate(int rate)
        {
            RotationRate = rate;
        }

        public override void Draw(RenderGroup rg)
        {
            Gear1.Draw(rg, Gear1Position);
            Gear2.Draw(rg, Gear2Position);
            base.Draw(rg);
        }

        public override void MimicSprite(Sprite s)
        {
            // Copies only the gear animation at half scale, so a mimicking sprite looks like a
            // gear rather than the driver body.
            s.Animation = Gear1.Animation;
            s.Scale = 0.5f;
        }

        public void Attach(ChainSection chainSection)
        {
            Attached = chainSection;
        }

        public void Detach()
        {
            Attached = default(ChainSection?);
        }

        internal override void UpdateEditorOverlay()
        {
            base.UpdateEditorOverlay();

            if (Direction != Directions.None && MoveSpeed != MoveSpeeds.DoesNotMove)
            {
                // Arrow animations start at the first moving speed, so the enum value is shifted
                // down by one and clamped at 0.
                int arrowIndex = (int)MoveSpeed - 1;
                EditorOverlaySprite.Animation = ArrowAnims[Math.Max(arrowIndex, 0)];
                EditorOverlaySprite.Rotator.Set(Direction);
            }
        }

        public bool IsMakingSound
        {
            get { return RotationRate != 0; }
        }

        public Sfx EmitterSound
        {
            get { return AudioManager.GetSoundEffect(SoundEffects.Machinery_LP); }
        }
    }
}
