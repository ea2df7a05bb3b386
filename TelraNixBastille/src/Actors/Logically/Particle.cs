namespace TelraNix.Bastille.Actors.Logically
{
    /// <summary>
    /// A short-lived effect: it passes through everything, touches nothing, and is destroyed when
    /// its life runs out.
    /// </summary>
    public class Particle : DynamicActor
    {
        public Particle(Anim anim)
            : base(true, true)
        {
            Sprite.Animation = anim;
            Sprite.Layer = SpriteLayers.Particles;
            SetStartingLife(60);
        }

        public override void SetIntention()
        {
            if (TickDownLife())
                BeginDestroy();
        }
    }
}
