namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// Holds the text a tablet shows; the tablet may change it after it is built.
    /// </summary>
    public class TabletTextProvider
    {
        public TabletTextProvider(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
