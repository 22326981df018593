/*
 * Shows a display settings menu with a single entry that cancels the menu when selected. The title
 * and entry text are refreshed when the language changes.
 */
using AotPC.Entities;
using AotPC.Utils;
using AotPC.Settings;
using AotPC.Settings.Languages;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace AotPC.Scenes.Menus {
	class DisplaySettingsMenu : MenuScene {
		private MenuEntry backEntry;
		public DisplaySettingsMenu()
			: base(GameLanguage.DisplaySettings) {
		    
			// Create our menu entries.
			this.backEntry = new MenuEntry("");

			// Hook up menu event handlers.
			this.backEntry.SelectedFirst += OnCancel;

			// Add entries to the menu.
			MenuEntries.Add(this.backEntry);
        }
        public override void ChangeLanguage() {
            this.MenuTitle = GameLanguage.DisplaySettings;
            this.backEntry.Text = GameLanguage.Back;
            base.ChangeLanguage();
        }
	}
}
