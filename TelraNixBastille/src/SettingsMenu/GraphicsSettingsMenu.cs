using System;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.SettingsMenu
{
    /// <summary>
    /// Hosts DisplayModeSettingsMenu. Focusing it shows the display modes with the cursor on the
    /// mode in Settings; when they close, Settings holds the chosen mode and this menu closes.
    /// </summary>
    class GraphicsSettingsMenu : Control
    {
        DisplayModeSettingsMenu _displayModeMenu;

        public GraphicsSettingsMenu()
        {
            Settings = new GraphicsSettings();

            _displayModeMenu = new DisplayModeSettingsMenu();
            _displayModeMenu.Visible = false;
            _displayModeMenu.Enabled = false;
            _displayModeMenu.Closed += (sender, eventArgs) =>
            {
                Settings = new GraphicsSettings() { ResolutionMode = _displayModeMenu.SelectedResolutionMode };
                Close();
            };
            AddChildControl(_displayModeMenu);

            Focused += GraphicsSettingsMenu_Focused;
        }

        public GraphicsSettings Settings { get; set; }

        void GraphicsSettingsMenu_Focused(object sender, EventArgs e)
        {
            _displayModeMenu.Focus();
            _displayModeMenu.SetResolutionMode(Settings.ResolutionMode);
        }
    }
}
