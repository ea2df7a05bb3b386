/*
 * A scoped switch of the graphics device to another render target. Temporarily ends the caller's
 * sprite batch, records the old targets and viewport, optionally copies the current target into a
 * spare texture, then sets the new target and restarts the batch through the caller's delegate.
 * Restore must be called on the returned value to reverse this: it sets the first old target back,
 * restores the viewport, redraws any saved copy and restarts the batch the same way. Calls are
 * meant to pair, and each pair can nest because the state lives in the returned value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Graphics
{
    /// <summary>
    /// A value type which, when created through Temporarily, applies the given
    /// RenderTarget to the given graphics device.
    /// When the calling code runs Restore, it restores the GraphicsDevice's
    /// RenderTarget to what it was before.
    /// </summary>
    internal struct ApplyRenderTarget
    {
        GraphicsDevice GraphicsDevice;
        SpriteBatch SpriteBatch;
        Rectangle OldViewport;
        RenderTargetBinding[] OldRenderTargets;
        Action<SpriteBatch> BeginSpriteBatch;
        RenderTarget2D SaveCurrentFramebufferContentsTo;

        public static ApplyRenderTarget Temporarily(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch, 
                RenderTarget2D renderTarget, Action<SpriteBatch> beginSpriteBatch, RenderTarget2D saveCurrentFramebufferContentsTo = null)
        {
            // Read before the target changes so OldViewport records the caller's viewport.
            Viewport viewport = graphicsDevice.Viewport;
            var retVal = new ApplyRenderTarget
            {
                GraphicsDevice = graphicsDevice,
                SpriteBatch = spriteBatch,
                OldViewport = viewport.Bounds,
                OldRenderTargets = graphicsDevice.GetRenderTargets(),
                BeginSpriteBatch = beginSpriteBatch,
                SaveCurrentFramebufferContentsTo = saveCurrentFramebufferContentsTo,
            };

            if (spriteBatch != null)
                spriteBatch.End();
            // Saving needs a non-null sprite batch and a current render target, since it draws the
            // first old target into the spare one opaquely at the origin.
            if (saveCurrentFramebufferContentsTo != null)
            {
                graphicsDevice.SetRenderTarget(saveCurrentFramebufferContentsTo);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
                spriteBatch.Draw(retVal.OldRenderTargets[0].RenderTarget as RenderTarget2D, Vector2.Zero, Color.White);
                spriteBatch.End();
            }

            graphicsDevice.SetRenderTarget(renderTarget);
            viewport.X = viewport.Y = 0;
            viewport.Width = renderTarget.Width;
            viewport.Height = renderTarget.Height;
            // The caller's delegate decides the sort and blend state for drawing into the new
            // target.
            if (spriteBatch != null)
                beginSpriteBatch(spriteBatch);

            return retVal;
        }

        public void Restore()
        {
            if (SpriteBatch != null)
                SpriteBatch.End();

            // With no earlier target recorded, drawing goes back to the back buffer.
            if (OldRenderTargets != null && OldRenderTargets.Length > 0)
                GraphicsDevice.SetRenderTarget(OldRenderTargets[0].RenderTarget as RenderTarget2D);
            else
                GraphicsDevice.SetRenderTarget(null);
            Viewport viewport = GraphicsDevice.Viewport;
            viewport.X = OldViewport.X;
            viewport.Y = OldViewport.Y;
            viewport.Width = OldViewport.Width;
            viewport.Height = OldViewport.Height;
            GraphicsDevice.Viewport = viewport;

            // Draws the copy taken in Temporarily back onto the restored target, so what was drawn
            // there before the switch shows again.
            if (SaveCurrentFramebufferContentsTo != null)
            {
                SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
                SpriteBatch.Draw(SaveCurrentFramebufferContentsTo, Vector2.Zero, Color.White);
                SpriteBatch.End();
            }

            // Uses the same delegate as Temporarily, so the caller continues with the batch
            // settings it had given.
            if (SpriteBatch != null)
                BeginSpriteBatch(SpriteBatch);
        }
    }
}
