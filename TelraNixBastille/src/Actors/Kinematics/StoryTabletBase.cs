/*
 * A background tablet that neither moves nor clips, shows one shared tablet frame behind other
 * things, and keeps its text in a provider whose text can still be changed.
 */
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;

namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// A tablet in the background that carries a text.
    /// </summary>
    public class StoryTabletBase : KinematicActor
    {
        private static Anim _tabletAnim;

        public StoryTabletBase(ThingDef thingDef, TileSets tileSet, string text)
            : base(KinematicMovingTypes.Stationary, true, ClippingModes.IntangibleToAll, tileSet)
        {
            MyTextProvider = new TabletTextProvider(text);
            // Built by the first tablet and shared by all later ones, since an Anim holds no play
            // state.
            if (_tabletAnim == null)
                _tabletAnim = AnimFactory.CreateSingle(TileSets.Gadgets, 0, 2);
            Sprite.Animation = _tabletAnim;
            Sprite.Layer = SpriteLayers.EnvironmentBackgroundTablets;
        }

        public TabletTextProvider MyTextProvider { get; private set; }
    }
}
