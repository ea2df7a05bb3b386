/*
 * Plasma material whose empty constructor leaves every inherited Material setting unchanged.
 */
namespace TelraNix.Bastille.Actors {
    class Plasma : Material {
        public Plasma() {
        }
    }
}
