using TelraNix.Bastille.Physics;

namespace TelraNix.Bastille.Actors
{
    /// <summary>
    /// An actor whose body is a dynamic: it moves with its velocity and is clipped by walls.
    /// </summary>
    public class DynamicActor : Actor
    {
        public DynamicActor(bool alwaysIgnoreClipping, bool alwaysIgnoreIntersections)
        {
            DynamicBody = new DynamicBody(alwaysIgnoreClipping, alwaysIgnoreIntersections);
            SetBody(DynamicBody);
            Sprite.Layer = SpriteLayers.GENERIC_DYNAMICS;
        }

        public DynamicBody DynamicBody { get; private set; }
    }
}
