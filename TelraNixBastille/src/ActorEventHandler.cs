namespace TelraNix.Bastille
{
    /// <summary>
    /// Raised with the actor an event is about, such as a block that was destroyed.
    /// </summary>
    public delegate void ActorEventHandler(object sender, ActorEventArgs e);
}
