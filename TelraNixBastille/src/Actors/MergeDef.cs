/*
 * Groups five Anim fields and one SpriteLayers field into a public struct, which is copied on
 * assignment.
 */
namespace TelraNix.Bastille.Actors
{
    public struct MergeDef
    {
        public Anim DownAnim;
        public Anim RightAnim;
        public Anim ShearRightAnim;
        public Anim ShearDownAnim;
        public Anim PebbleAnim;
        public SpriteLayers Layer;
    }
}
