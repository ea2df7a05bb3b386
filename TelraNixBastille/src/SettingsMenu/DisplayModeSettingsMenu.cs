/*
 * Presents the four resolution modes as a one-column menu and keeps SelectedResolutionMode equal
 * to the highlighted one. Each menu item carries its ResolutionModes value in Tag, and the cursor
 * handler and SetResolutionMode both match on that tag. The menu is handed to the inner
 * MenuControl only when this control gains focus, and closing the inner control closes this one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.UI;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.SettingsMenu
{
	class DisplayModeSettingsMenu : Control
	{
		/// <summary>
		/// CreateMenuItemForResolution looks modes up here, so a mode missing from this table
		/// throws KeyNotFoundException when its item is built.
		/// </summary>
		public static readonly Dictionary<ResolutionModes, string> ResolutionDisplayNames = new Dictionary<ResolutionModes, string>()
		{
			{ ResolutionModes.FullscreenFramed, MenuStrings.Fullscreen },
			{ ResolutionModes.FullscreenExpanded, MenuStrings.FullscreenExpanded },
			{ ResolutionModes.Windowed, MenuStrings.Windowed },
			{ ResolutionModes.WindowedReduced, MenuStrings.WindowedReduced }
		};


		Menu _displayModesMenu;
		MenuControl _displayModesMenuControl;

		public ResolutionModes SelectedResolutionMode
		{
			get;
			private set;
		}

		/// <summary>
		/// Moves the cursor to the item whose Tag equals mode. If no item matches, the cursor stays
		/// where it was, but SelectedResolutionMode still becomes mode.
		/// </summary>
		public void SetResolutionMode(ResolutionModes mode)
		{
			for (int i = 0; i < _displayModesMenu.Length; i++)
			{
				if (mode == (ResolutionModes)_displayModesMenu[i].Tag)
					_displayModesMenuControl.SetCursorPosition(i);
			}
			SelectedResolutionMode = mode;
			_displayModesMenuControl.Focus();
		}

		public DisplayModeSettingsMenu()
		{
			// set up display modes submenu
			_displayModesMenu = new Menu();
			_displayModesMenu.Header = MenuStrings.DisplayMode;

			_displayModesMenu.Add(CreateMenuItemForResolution(ResolutionModes.FullscreenFramed));
			_displayModesMenu.Add(CreateMenuItemForResolution(ResolutionModes.FullscreenExpanded));
			_displayModesMenu.Add(CreateMenuItemForResolution(ResolutionModes.Windowed));
			_displayModesMenu.Add(CreateMenuItemForResolution(ResolutionModes.WindowedReduced));
			
			_displayModesMenuControl = new MenuControl();
			_displayModesMenuControl.Closed += (sender, eventArgs) => Close();
			// Keeps SelectedResolutionMode following the cursor. When the current item is null,
			// the previous selection is kept.
			_displayModesMenuControl.CursorMoved += (sender, eventArgs) => 
			{
				var mic = (sender as MenuControl).CurrentMenuItem;
				if (mic != null)
					SelectedResolutionMode = (ResolutionModes)mic.Tag;
			};
			AddChildControl(_displayModesMenuControl);

			Focused += DisplayModeSettingsMenu_Focused;
		}

		void DisplayModeSettingsMenu_Focused(object sender, EventArgs e)
		{
			_displayModesMenuControl.SetMenu(_displayModesMenu, true);
		}

		private static MenuItem CreateMenuItemForResolution(ResolutionModes r)
		{
			return new MenuItem(ResolutionDisplayNames[r])
			{
				Tag = r
			};
		}
	}
}
