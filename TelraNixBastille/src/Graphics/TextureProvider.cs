/*
 * Loads the game's textures once through the content manager and hands them out by TileSets key.
 * The constructor also fills a static table that maps five of those textures to stained-glass
 * variants. GetAltTexture returns the variant when one exists and otherwise the texture it was
 * given. Because that table is static, a TextureProvider must be constructed before GetAltTexture
 * is called, and each later construction replaces the table.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;





namespace TelraNix.Bastille.Graphics
{
    class TextureProvider
    {
        /// <summary>
        /// Keyed by tile set. The indexer throws KeyNotFoundException for any set the constructor
        /// does not load.
        /// </summary>
        Dictionary<TileSets, Texture2D> TexTable;
        public Texture2D SheepGlow;

        public static bool StainedGlassMode { get; set; }

        public TextureProvider(SpriteBatch spriteBatch, ContentManager content)
        {
            TexTable = new Dictionary<TileSets, Texture2D>();
            TexTable[TileSets.MtbLogo] = content.Load<Texture2D>("Graphics/ALDATO_Logo");
            TexTable[TileSets.Controller] = content.Load<Texture2D>("Graphics/xbox_controller");
            TexTable[TileSets.Particles] = content.Load<Texture2D>("Graphics/Particles");
            TexTable[TileSets.Gadgets] = content.Load<Texture2D>("Graphics/Gadgets");
            TexTable[TileSets.Prison] = content.Load<Texture2D>("Graphics/RegionTileMap_01");
            TexTable[TileSets.Cave] = content.Load<Texture2D>("Graphics/RegionTileMap_02");
            TexTable[TileSets.Forest] = content.Load<Texture2D>("Graphics/RegionTileMap_03");
            TexTable[TileSets.Cathedral] = content.Load<Texture2D>("Graphics/RegionTileMap_04");
            TexTable[TileSets.Desert] = content.Load<Texture2D>("Graphics/RegionTileMap_05");
            TexTable[TileSets.Library] = content.Load<Texture2D>("Graphics/RegionTileMap_06");
            TexTable[TileSets.Egypt] = content.Load<Texture2D>("Graphics/RegionTileMap_07");
            TexTable[TileSets.Hell] = content.Load<Texture2D>("Graphics/RegionTileMap_08");
            TexTable[TileSets.Overgrowth] = content.Load<Texture2D>("Graphics/RegionTileMap_09");
            TexTable[TileSets.StainedGlass] = content.Load<Texture2D>("Graphics/RegionTileMap_10");
            TexTable[TileSets.GUI] = content.Load<Texture2D>("Graphics/GUI");
            TexTable[TileSets.Creatures] = content.Load<Texture2D>("Graphics/Creatures");
            TexTable[TileSets.Goat] = content.Load<Texture2D>("Graphics/Goat");
            TexTable[TileSets.TitleScreen] = content.Load<Texture2D>("Graphics/menu_main_bg");
            TexTable[TileSets.TitleText] = content.Load<Texture2D>("Graphics/menu_main_title");
            TexTable[TileSets.TitleWindow] = content.Load<Texture2D>("Graphics/menu_main_window");
            TexTable[TileSets.Map] = content.Load<Texture2D>("Graphics/Map");
            TexTable[TileSets.Mouse] = content.Load<Texture2D>("Graphics/Mouse");
            TexTable[TileSets.Mouse_Zombie] = content.Load<Texture2D>("Graphics/Mouse_zombie");
            TexTable[TileSets.MenuMapBackground] = content.Load<Texture2D>("Graphics/menu_map_background");
            TexTable[TileSets.GuiElements] = content.Load<Texture2D>("Graphics/gui_elements");
            TexTable[TileSets.SheepGodRay] = content.Load<Texture2D>("Graphics/FX_godray");
            TexTable[TileSets.FinalShot] = content.Load<Texture2D>("Graphics/EndScene");
            // SheepGlow has no TileSets key, so it is reachable only through this field.
            SheepGlow = content.Load<Texture2D>("Graphics/SheepGlow");

            // The keys are the Texture2D objects just stored in TexTable, so a variant is found
            // only when GetAltTexture is handed the same object the indexer returns for Gadgets,
            // Goat, Particles, Mouse or Creatures.
            StainedGlassAltsTable = new Dictionary<Microsoft.Xna.Framework.Graphics.Texture2D, Texture2D>();
            StainedGlassAltsTable[TexTable[TileSets.Gadgets]] = content.Load<Texture2D>("Graphics/Gadgets_stained");
            StainedGlassAltsTable[TexTable[TileSets.Goat]] = content.Load<Texture2D>("Graphics/Goat_stained");
            StainedGlassAltsTable[TexTable[TileSets.Particles]] = content.Load<Texture2D>("Graphics/Particles_stained");
            StainedGlassAltsTable[TexTable[TileSets.Mouse]] = content.Load<Texture2D>("Graphics/Mouse_stained");
            StainedGlassAltsTable[TexTable[TileSets.Creatures]] = content.Load<Texture2D>("Graphics/Creatures_stained");
        }

        /// <summary>
        /// Static, although the textures it maps belong to an instance; it stays null until the
        /// first constructor runs.
        /// </summary>
        static Dictionary<Texture2D, Texture2D> StainedGlassAltsTable;
        /// <summary>
        /// Passthrough lookup: a region tileset such as Prison has no entry and comes back
        /// unchanged, while Goat comes back as the Goat_stained texture. A null t makes ContainsKey
        /// throw ArgumentNullException.
        /// </summary>
        public static Texture2D GetAltTexture(Texture2D t)
        {
            if (StainedGlassAltsTable.ContainsKey(t))
                return StainedGlassAltsTable[t];

            return t;
        }


        public Texture2D this[TileSets set]
        {
            get { return TexTable[set]; }
        }


    }
}
