using System;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.SettingsMenu
{
    /// <summary>
    /// Asks a question with OK and Cancel. It closes on either answer or on Back; IsOkSelected
    /// tells which.
    /// </summary>
    class ConfirmationMenu : Control
    {
        Menu _menu;
        MenuControl _menuControl;

        public ConfirmationMenu(string question)
        {
            _menu = new Menu();
            _menu.Header = question;

            var miOk = new MenuItem("OK");
            miOk.Selected += (sender, eventArgs) => IsOkSelected = true;
            _menu.Add(miOk);
            _menu.Add(new MenuItem("Cancel"));

            _menuControl = new MenuControl();
            _menuControl.Closed += (sender, eventArgs) => Close();
            AddChildControl(_menuControl);

            Focused += ConfirmationMenu_Focused;
        }

        public bool IsOkSelected { get; private set; }

        void ConfirmationMenu_Focused(object sender, EventArgs e)
        {
            IsOkSelected = false;
            // The cursor starts on Cancel, so a hasty OK changes nothing.
            _menuControl.SetMenu(_menu, true);
            _menuControl.SetCursorPosition(1);
            _menuControl.Focus();
        }
    }
}
