namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// Something a chain turns: it is told the chain's rotation rate.
    /// </summary>
    public interface IChainNode
    {
        void SetRotationRate(int rate);
    }
}
