/*
 * Builds one row per listed action, with the spaced action name in column 0 and the current
 * binding in column 1. The chosen row is remembered in _itemBeingMapped so the dialog's Closed
 * handler knows which action to bind. The binding column is read back from MyController's KeyMap
 * and MouseMap, not from the dialog, both after each mapping and on every focus. It therefore
 * shows what MyController actually holds.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Input;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.SettingsMenu
{
    /// <summary>
    /// Lists the player's actions with their keys. Choosing one opens KeyMapperDialog, and the
    /// key or mouse button it captures becomes the action's binding at once. OK and Back, which
    /// the dialog keeps for itself, and the debug and retired actions are not listed.
    /// </summary>
    class KeyboardSettingsMenu : Control
    {
        /// <summary>
        /// Skipped by Array.IndexOf while the menu is built; any other enum value gets a row.
        /// </summary>
        static readonly PlayerActions[] UnlistedActions =
        {
            PlayerActions.Nothing, PlayerActions.Back, PlayerActions.OK, PlayerActions.Cheat, PlayerActions.CheatAlt, PlayerActions.EditName_OLD, PlayerActions.COUNT
        };

        Menu _menu;
        MenuControl _menuControl;
        KeyMapperDialog _keyMapperDialog;
        MultiColumnMenuItem _itemBeingMapped;

        public KeyboardSettingsMenu()
        {
            _menu = new Menu();
            _menu.Header = MenuStrings.KeyboardControls;
            foreach (PlayerActions action in Enum.GetValues(typeof(PlayerActions)))
            {
                if (Array.IndexOf(UnlistedActions, action) >= 0)
                    continue;

                var item = new MultiColumnMenuItem(2);
                // "CursorUp" is listed as "Cursor Up".
                item[0] = Regex.Replace(action.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
                item.Tag = action;
                // Keeps the list open when a row is chosen, so focus can return to it after the
                // dialog closes.
                item.DoesNotCloseMenu = true;
                item.Selected += ActionItem_Selected;
                _menu.Add(item);
            }
            _menu.Add(new MenuItem(MenuStrings.MenuBack));

            _menuControl = new MenuControl();
            _menuControl.Closed += (sender, eventArgs) => Close();
            AddChildControl(_menuControl);

            _keyMapperDialog = new KeyMapperDialog();
            // Hidden and disabled until an action row focuses it.
            _keyMapperDialog.Visible = false;
            _keyMapperDialog.Enabled = false;
            _keyMapperDialog.Closed += KeyMapperDialog_Closed;
            AddChildControl(_keyMapperDialog);

            Focused += KeyboardSettingsMenu_Focused;
        }

        void KeyboardSettingsMenu_Focused(object sender, EventArgs e)
        {
            RefreshKeyColumn();
            _menuControl.SetMenu(_menu, true);
            _menuControl.Focus();
        }

        void ActionItem_Selected(object sender, EventArgs e)
        {
            _itemBeingMapped = (MultiColumnMenuItem)sender;
            _keyMapperDialog.Focus();
        }

        /// <summary>
        /// Takes what the dialog captured, if anything (Escape captures nothing), and returns to
        /// the list.
        /// </summary>
        void KeyMapperDialog_Closed(object sender, EventArgs e)
        {
            // _itemBeingMapped is set only in ActionItem_Selected. A captured key takes precedence
            // over a mouse button, and when neither was captured, as with Escape, the existing
            // binding is left unchanged.
            var action = (PlayerActions)_itemBeingMapped.Tag;
            if (_keyMapperDialog.CapturedKey != default(Keys))
                MyController.MapKey(action, _keyMapperDialog.CapturedKey);
            else if (_keyMapperDialog.CapturedMouseButton != MouseButtons.None)
                MyController.MapMouseButton(action, _keyMapperDialog.CapturedMouseButton);

            RefreshKeyColumn();
            _menuControl.Focus();
        }

        void RefreshKeyColumn()
        {
            // Rows that are not MultiColumnMenuItem, such as the Back item, are skipped.
            for (int i = 0; i < _menu.Length; i++)
            {
                var item = _menu[i] as MultiColumnMenuItem;
                if (item != null)
                    item[1] = GetBindingName((PlayerActions)item.Tag);
            }
        }

        /// <summary>
        /// KeyMap is checked first, so an action bound in both maps shows its key, and an action
        /// bound in neither gets an empty column.
        /// </summary>
        string GetBindingName(PlayerActions action)
        {
            Keys key;
            if (MyController.KeyMap.TryGetValue(action, out key))
                return key.GetShortName();

            MouseButtons button;
            if (MyController.MouseMap.TryGetValue(action, out button))
                return button.ToString();

            return string.Empty;
        }
    }
}
