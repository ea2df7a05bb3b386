/*
 * Static helper that cuts Anim objects out of tile sheets. Load must run first, because it builds
 * the texture provider that every other method indexes by TileSets and also fills the table of
 * gamepad button icons. Calling a factory method before Load meets a null table. Grid-based
 * methods treat a sheet as 64-pixel cells addressed by column and row, while rectangle-based
 * methods take pixel areas directly. Multi-frame builders step a rectangle across the sheet and
 * wrap the frames in an Anim with a frame delay and a play mode.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille
{
    /// <summary>
    /// Contains methods for creating Anims from the tile sheets
    /// </summary>
    internal static class AnimFactory
    {
        /// <summary>
        /// Assigned by Load and null until then; every texture lookup goes through it.
        /// </summary>
        private static Graphics.TextureProvider TileSheetsTable;
        /// <summary>
        /// Built once per Load, and CreateButtonIcon hands the same instances to every caller.
        /// </summary>
        private static Dictionary<Buttons, Anim> ButtonTilesXbox;

        /// <summary>
        /// Creates FrameCount animations starting at StartingRect and stepping down with
        /// the respective width and height of the rectangle.
        /// This assumes all the frames are exactly the same size.
        /// </summary>
        /// <param name="tileSet"></param>
        /// <param name="startingRect">The source rectangle of the first frame of the animation.</param>
        /// <param name="step">The increment to multiply per frame.</param>
        /// <param name="frameCount">The amount of frames in this anim.</param>
        /// <param name="defaultFrameDelay"></param>
        /// <returns></returns>
        public static Anim CreateScrollingAnim(TileSets tileSet, Rectangle startingRect, PointPx step, int frameCount, int defaultFrameDelay = 5)
        {
            // Frame i is startingRect moved by i times step. For example, a start of (0,0,32,32)
            // with step (0,32) gives frames at y 0, 32 and 64, and every frame keeps the first
            // frame's size and a zero offset.
            Graphics.SingleFrame[] frameList = new Graphics.SingleFrame[frameCount];
            for (int i = 0; i < frameCount; i++)
            {
                var r = new Rectangle(startingRect.X + i * step.X, startingRect.Y + i * step.Y, startingRect.Width, startingRect.Height);
                frameList[i] = new Graphics.SingleFrame(TileSheetsTable[tileSet], r, default(PointPx));
            }

            // This overload always loops forward, since it takes no mode parameter.
            return new Anim(frameList, defaultFrameDelay, AnimationModes.ForwardLoop);
        }

        private static Texture2D GetRealTileset(TileSets set)
        {
            return TileSheetsTable[set];
        }

        public static Anim CreateMulti(TileSets tileSet, int x, int y, int frameCount, int defaultFrameDelay = 10, int frameWidth = 64, int frameHeight = 64, AnimationModes mode = AnimationModes.ForwardLoop, PointPx offset = default(PointPx), bool addBufferPixels = false)
        {
            Graphics.SingleFrame[] frameList = new Graphics.SingleFrame[frameCount];
            var tilesheet = GetRealTileset(tileSet);
            for (int i = 0; i < frameCount; i++)
            {
                // Frame i is the cell at column x+i, row y. With addBufferPixels, each rectangle
                // is shrunk by one pixel on every side, so x=2, y=1, i=1 with 64-pixel frames
                // gives (193, 65, 62, 62).
                frameList[i] = new Graphics.SingleFrame(tilesheet, new Rectangle((x + i) * frameWidth + (addBufferPixels ? 1 : 0), y * frameHeight + (addBufferPixels ? 1 : 0), frameWidth - (addBufferPixels ? 2 : 0), frameHeight - (addBufferPixels ? 2 : 0)), offset);
            }
            return new Anim(frameList, defaultFrameDelay, mode);
        }

        /// <summary>
        /// Creates frameCount animations from a first frame, and generates the df
        /// </summary>
        /// <param name="tileSet"></param>
        /// <param name="firstFrame"></param>
        /// <param name="frameCount">Additional amount of sequential frames to add, horizontally to the right.</param>
        /// <param name="defaultFrameDelay"></param>
        /// <returns></returns>
        public static Anim CreateMulti(TileSets tileSet, Rectangle firstFrameRect, int frameCount, int defaultFrameDelay, AnimationModes mode = AnimationModes.ForwardLoop, PointPx offset = default(PointPx), int firstFrame = 0, int loopStartFrame = 0)
        {
            Rectangle r = firstFrameRect;
            var frames = new Graphics.SingleFrame[frameCount];
            int x = firstFrameRect.X;
            for (int i = 0; i < frameCount; i++)
            {
                // Frames step right by the rectangle's own width from the original X, so a 16-wide
                // rect at X 384 yields 384, 400, 416 and so on. Y never changes, so the strip must
                // fit on one row of the sheet.
                r.X = x + (i * r.Width);
                frames[i] = new Graphics.SingleFrame(TileSheetsTable[tileSet], r, offset);
            }
            // firstFrame and loopStartFrame are handed straight to the Anim, so they index into
            // the frames built above.
            return new Anim(frames, defaultFrameDelay, mode, firstFrame, loopStartFrame);
        }

        /// <summary>
        /// Creates an anim based on the coordinates given, with a top-left offset applied.
        /// </summary>
        public static Anim CreateTopLeftOffset(TileSets tileSet, Rectangle area)
        {
            // The offset is half the area's size, so a 40x20 area gets an offset of (20,10).
            PointPx offset = new PointPx(area.Width / 2, area.Height / 2);
            return new Anim(TileSheetsTable[tileSet], area, offset);
        }

        public static Anim CreateSingle(TileSets tileSet, int x, int y, PointPx offset = default)
        {
            // The 64 and 64 arguments give a 64-pixel square; x and y go to Anim as given.
            return new Anim(x, y, 64, 64, TileSheetsTable[tileSet], offset);
        }

        public static Anim CreateSingle(TileSets tileSet, Rectangle area, PointPx offset = default)
        {
            return new Anim(TileSheetsTable[tileSet], area, offset);
        }

        public static void Load(SpriteBatch spriteBatch, ContentManager content)
        {
            TileSheetsTable = new Graphics.TextureProvider(spriteBatch, content);
            ButtonTilesXbox = new Dictionary<Buttons, Anim>();

            // Each Load builds a fresh dictionary, so a repeated Load does not hit Add's
            // duplicate-key exception.
            ButtonTilesXbox.Add(Buttons.A, new Anim(7, 0, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.B, new Anim(8, 0, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.X, new Anim(9, 0, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            // Only the Y icon comes from the GUI sheet; every other icon here comes from
            // Particles.
            ButtonTilesXbox.Add(Buttons.Y, new Anim(3, 7, 64, 64, TileSheetsTable[TileSets.GUI], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.LeftStick, new Anim(11, 3, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.RightStick, new Anim(11, 4, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.LeftTrigger, new Anim(9, 4, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.RightTrigger, new Anim(13, 0, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.LeftShoulder, new Anim(11, 5, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.RightShoulder, new Anim(11, 6, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.Back, new Anim(10, 0, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.Start, new Anim(9, 6, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
            ButtonTilesXbox.Add(Buttons.DPadUp, new Anim(11, 0, 64, 64, TileSheetsTable[TileSets.Particles], new PointPx(), 0));
        }

        public static Texture2D GetTileSheet(TileSets tileSet)
        {
            return TileSheetsTable[tileSet];
        }

        public static Anim CreateButtonIcon(Buttons button)
        {
            // A button with no entry, such as DPadDown, returns null, so callers must check the
            // result.
            if (ButtonTilesXbox.ContainsKey(button))
                return ButtonTilesXbox[button];
            else
                return null;
        }

        /// <summary>
        /// Creates a reverse version of an anim
        /// </summary>
        /// <param name="inputAnim"></param>
        /// <returns></returns>
        internal static Anim CreateReverse(Anim inputAnim)
        {
            int frameCount = inputAnim.FrameCount;
            var frames = new Graphics.SingleFrame[frameCount];

            for (int i = 0; i < frameCount; ++i)
            {
                // Frame i goes to slot frameCount-1-i, so four frames 0,1,2,3 become 3,2,1,0.
                // Delay, mode, first frame and loop start are copied unchanged, which means they
                // now index the reversed order.
                frames[frameCount - i - 1] = inputAnim[i];
            }

            return new Anim(frames, inputAnim.DefaultFrameDelay, inputAnim.Mode, inputAnim.FirstFrame, inputAnim.LoopStartFrame);
        }

        #region Properties

        public static Texture2D SheepGlow
        {
            // This forwards to the texture provider, so it is usable only after Load.
            get { return TileSheetsTable.SheepGlow; }
        }

        public static bool StainedGlassMode { get; set; }

        #endregion
    }
}
