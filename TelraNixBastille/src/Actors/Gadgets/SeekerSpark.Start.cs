namespace TelraNix.Bastille.Actors.Gadgets
{
    internal partial class SeekerSpark
    {
        /// <summary>
        /// Puts the spark back at its start beside the machine, at rest.
        /// </summary>
        private void GoToStartPosition()
        {
            WarpToWorldPosition(StartPosition);
            DynamicBody.SetVelocityVector(0, 0);
        }
    }
}
