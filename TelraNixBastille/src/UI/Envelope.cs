namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// Timing of a fade, in frames: Attack to fade in, Hold before the fade-in counts as done,
    /// Release to fade out.
    /// </summary>
    public class Envelope
    {
        public int Attack { get; set; }
        public int Hold { get; set; }
        public int Release { get; set; }
    }
}
