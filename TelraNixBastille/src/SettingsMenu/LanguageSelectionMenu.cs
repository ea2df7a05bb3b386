using System;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.SettingsMenu
{
    /// <summary>
    /// Lists the languages the game has text for. Choosing one closes the menu with its code in
    /// SelectedLanguageCode.
    /// </summary>
    class LanguageSelectionMenu : Control
    {
        Menu _menu;
        MenuControl _menuControl;

        public LanguageSelectionMenu()
        {
            _menu = new Menu();
            _menu.Header = MenuStrings.Language;
            _menu.Add(new MenuItem("English") { Tag = "en" });

            _menuControl = new MenuControl();
            _menuControl.Closed += (sender, eventArgs) => Close();
            AddChildControl(_menuControl);

            Focused += (sender, eventArgs) =>
            {
                _menuControl.SetMenu(_menu, true);
                _menuControl.Focus();
            };
        }

        public string SelectedLanguageCode
        {
            get { return (string)_menuControl.CurrentMenuItem.Tag; }
        }
    }
}
