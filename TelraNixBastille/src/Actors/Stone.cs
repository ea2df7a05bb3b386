/*
 * Stone material; its constructor turns on the Indestructible flag.
 */
namespace TelraNix.Bastille.Actors {
    class Stone : Material {
        public Stone() {
            Indestructible = true;
        }
    }
}
