using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// A fixed mechanism with a relay carrying its power. In the editor it draws an overlay
    /// sprite over itself.
    /// </summary>
    public class Gadget : KinematicActor
    {
        /// <summary>
        /// One editor arrow per move speed above DoesNotMove, slowest first.
        /// </summary>
        protected static readonly Anim[] ArrowAnims = new Anim[]
        {
            AnimFactory.CreateSingle(TileSets.Gadgets, 0, 4),
            AnimFactory.CreateSingle(TileSets.Gadgets, 1, 4),
            AnimFactory.CreateSingle(TileSets.Gadgets, 2, 4),
            AnimFactory.CreateSingle(TileSets.Gadgets, 3, 4),
            AnimFactory.CreateSingle(TileSets.Gadgets, 4, 4),
        };

        public Gadget()
        {
            Relay = new Relay();
            EditorOverlaySprite = new Sprite(SpriteLayers.EditorOverlay, null);
            Sprite.Layer = SpriteLayers.EnvironmentButtons;
        }

        public Relay Relay { get; private set; }
        public Sprite EditorOverlaySprite { get; private set; }

        public override void Draw(RenderGroup renderGroup)
        {
            base.Draw(renderGroup);
            if (MyRoom.IsEditorMode)
                EditorOverlaySprite.Draw(renderGroup, ScreenPositionPx);
        }
    }
}
