using System.Xml.Serialization;
using TelraNix;
using TelraNix.Bastille.Physics.Dynamics;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Physics
{
    public partial class DynamicBody : Body
    {
        #region Properties

        /// <summary>
        /// Plain public flags with no logic in DynamicBody itself; they default to false.
        /// </summary>
        public bool HasZeroMass;

        #region Orientation Mode

        /// <summary>
        /// Get or set whether or not this surface will notify things of their orientation relative to it.
        /// </summary>
        public bool IsUsingOrientationCollisionMode;

        #endregion

        #endregion Properties
    }




}
