/*
 * Enumerates the world map editor's tool states, from None through RoomSelected, with no explicit
 * values, so a default-initialized field of this type reads as None.
 */
using TelraNix.Bastille.WorldMap;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using TelraNix;
using Microsoft.Xna.Framework.Content;
using TelraNix.Bastille;
using TelraNix.Bastille.Input;
using TelraNix.Bastille.LevelData;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace TelraNix.Bastille.Editor.WorldMap
{
    enum WorldMapTools
    {
        None,
        AddRoom,
        CourseMapEdit,
        ZoneEdit,
        RoomSelected
    }
}
