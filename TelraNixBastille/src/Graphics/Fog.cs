using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Graphics
{
    /// <summary>
    /// The fog and dust cloud drawn over scenes.
    /// </summary>
    static class Fog
    {
        private static Anim _bigAnim;

        /// <summary>
        /// The large cloud from the end scene's sheet, built on first use (after AnimFactory.Load).
        /// </summary>
        public static Anim BigAnim
        {
            get
            {
                if (_bigAnim == null)
                    _bigAnim = AnimFactory.CreateSingle(TileSets.FinalShot, new Rectangle(1024, 0, 1024, 512));
                return _bigAnim;
            }
        }
    }
}
