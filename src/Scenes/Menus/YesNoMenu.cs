using System;
using Microsoft.Xna.Framework;
using AotPC.InputManagement;

namespace AotPC.Scenes.Menus
{
    /// <summary>
    /// A popup window that can be used for yes/no.  The <b>Accepted</b> event gets
    /// raised if the user selects "Yes"
    /// while the <b>Cancelled</b> event gets raised if the user selects "No"
    /// </summary>
    class YesNoMenu : MenuScene
    {
        public event EventHandler<EventArgs> Accepted;
        public event EventHandler<EventArgs> Cancelled;

        MenuEntry yesEntry;
        MenuEntry noEntry;

        public YesNoMenu(string message) : base(message)
        {
            // Half-second fade in and out.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Create our menu entries.
            yesEntry = new MenuEntry("");
            // Entries start with empty text; ChangeLanguage fills in the localised Yes and No.
            noEntry = new MenuEntry("");
            
            // Hook up menu event handlers.
            yesEntry.SelectedFirst += YesEntrySelected;
            noEntry.SelectedFirst += NoEntrySelected;
            
            // Add entries to the menu.
            MenuEntries.Add(yesEntry);
            MenuEntries.Add(noEntry);
        }

        public override void ChangeLanguage()
        {
            yesEntry.Text = Settings.Languages.GameLanguage.Yes;
            noEntry.Text = Settings.Languages.GameLanguage.No;
            base.ChangeLanguage();
        }

        public void YesEntrySelected(object sender, EventArgs e)
        {
            // The handler runs before the menu exits, so it still sees this scene as active.
            if (Accepted != null)
                Accepted(sender, e);

            ExitScene();
        }

        public void NoEntrySelected(object sender, EventArgs e)
        {
            if (Cancelled != null)
                Cancelled(sender, e);

            ExitScene();
        }

        /// <summary>
        /// Always passes false, so the last entry (No) is never moved away from the others,
        /// whatever the caller asks.
        /// </summary>
        protected override void UpdateMenuEntryLocations(bool displaceLastEntry)
        {
            // this is a little lazy but it works, reuse code of original
            // method but don't displace the last entry
            base.UpdateMenuEntryLocations(false);
        }
    }
}
