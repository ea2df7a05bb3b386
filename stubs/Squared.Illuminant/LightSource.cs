// Stand-in for the Squared.Illuminant lighting library's LightSource, named only by the game's
// ILightProvider interface; nothing of it is used.

namespace Squared.Illuminant
{
    public class LightSource
    {
    }
}
