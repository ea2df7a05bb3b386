namespace TelraNix.Bastille.Input
{
    /// <summary>
    /// Represents the method that will handle player actions.
    /// </summary>
    /// <param name="sender">The sender of the message.  Possibly the action handler.</param>
    /// <param name="action">The action.  Can be queried by the receiver to use only if it needs the action information.</param>
    public delegate void PlayerActionEventHandler(object sender, PlayerActions action);
}
