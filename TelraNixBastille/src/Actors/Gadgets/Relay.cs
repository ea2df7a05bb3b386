namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// The power state a gadget holds; a relay that is On has power.
    /// </summary>
    public class Relay
    {
        private ConnectionStates _state;

        public bool HasPower { get { return _state == ConnectionStates.On; } }

        public void SetStateLocally(ConnectionStates state)
        {
            _state = state;
        }
    }
}
