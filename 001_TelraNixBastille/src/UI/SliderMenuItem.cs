using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using TelraNix.Bastille.Input;
using XnaVector = Microsoft.Xna.Framework.Vector2;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// Represents an event handler method for slider menu item events.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="value">The newly selected value of the slider.</param>
    public delegate void SliderMenuItemValueChangedHandler(Object sender, int value);
}
