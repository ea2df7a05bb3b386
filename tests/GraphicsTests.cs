/*
 * Checks sprite animation completion, render-target viewport restoring and rotator settling
 * against the running game's content and graphics device. The xUnit collection attribute groups
 * these tests with others under the same name, and xUnit runs tests of one collection one after
 * another rather than in parallel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille;
using TelraNix.Bastille.Graphics;
using Xunit;

namespace Tests
{
    [Collection("Game content")]
    public class GraphicsTests
    {
        [Fact]
        public void SparklersOneShotAnimCompletesAfterItsAnimationTimeAndRestarts()
        {
            // Sparkler's own anim: four frames, six frames each, played once.
            Anim anim = AnimFactory.CreateMulti(TileSets.Gadgets, new Rectangle(384, 212, 16, 16), 4, 6, AnimationModes.ForwardOneshot);
            // The sprite plays a reversed copy of the animation, yet its completion follows the
            // original's AnimationTimeInFrames.
            var sprite = new Sprite(SpriteLayers.Fire, AnimFactory.CreateReverse(anim), false);

            // Updates one short of the animation time leave it incomplete; the next update
            // completes it.
            for (int i = 1; i < anim.AnimationTimeInFrames; i++)
                sprite.Update();
            Assert.False(sprite.IsAnimationComplete);
            sprite.Update();
            Assert.True(sprite.IsAnimationComplete);

            sprite.RestartAnimation();
            Assert.False(sprite.IsAnimationComplete);

            // An animation built without a one-shot mode never reports completion, not even after
            // 100 updates.
            sprite.Animation = AnimFactory.CreateMulti(TileSets.Gadgets, 0, 0, 4, 6);
            for (int i = 0; i < 100; i++)
                sprite.Update();
            Assert.False(sprite.IsAnimationComplete);
        }

        [Fact]
        public void RestoringARenderTargetRestoresTheViewportInForceBefore()
        {
            var device = BastilleGame.Instance.GraphicsDevice;
            var saved = device.Viewport;
            // A non-default viewport, so the test can tell whether Restore brings back this one or
            // leaves the 64×32 target's size.
            device.Viewport = new Viewport(10, 20, 100, 50);
            using (var target = new RenderTarget2D(device, 64, 32))
                ApplyRenderTarget.Temporarily(device, null, target, null).Restore();
            var restored = device.Viewport.Bounds;
            // The original viewport is put back before asserting, so a failure does not leave the
            // device changed for other tests.
            device.Viewport = saved;

            Assert.Equal(new Rectangle(10, 20, 100, 50), restored);
        }

        [Fact]
        public void SpinningDebrisPassesThroughTheQuarterTurnWindowItSettlesIn()
        {
            // Debris stops its spin only within 0.01 of a quarter or three-quarter turn, so a
            // spin of 4 degrees a frame must land in that window.
            var rotator = new Sprite(SpriteLayers.Debris, null).Rotator;
            rotator.Set(Directions.Left);
            rotator.AutoRotate(RotationDirections.Counterclockwise, 4);
            int frames = 0;
            // Capped at 360 frames so a rotator that never reaches the window ends the loop. 45
            // frames at 4 degrees is 180 degrees, half a turn from Left.
            while (!(rotator.PercentRotation > 0.24f && rotator.PercentRotation < 0.26f) && frames < 360)
            {
                rotator.Update();
                frames++;
            }
            Assert.Equal(45, frames);

            // After Stop and one more update, the rotation is still inside the quarter-turn
            // window.
            rotator.Stop();
            rotator.Update();
            Assert.InRange(rotator.PercentRotation, 0.24f, 0.26f);
        }
    }
}
