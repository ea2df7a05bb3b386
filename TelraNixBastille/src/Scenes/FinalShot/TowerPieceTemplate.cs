/*
 * Plain data from which TowerPiece takes its position, animation, fall style and draw-order layer.
 */
using TelraNix.Bastille;

namespace TelraNix.Bastille.Scenes.FinalShot
{
    class TowerPieceTemplate
    {
        public PointPx Position;
        public Anim Anim;
        public FallStyle FallStyle;
        public float StartProgress;
        public int DrawOrder;
        public int DelayFrames;
    }
}
