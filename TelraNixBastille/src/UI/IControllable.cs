namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// Marks a control that reads the player's input itself.
    /// </summary>
    interface IControllable
    {
    }
}
