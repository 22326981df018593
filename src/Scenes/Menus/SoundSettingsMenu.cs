/*
 * A menu scene for changing the master, music and sound-effect volume. Each of the three volume
 * entries has two handlers, one raising and one lowering the matching SoundManager volume. Each
 * handler then rebuilds all three labels from SoundManager's current values, so the numbers shown
 * follow every change. The back entry's first selection cancels the menu. A language change
 * rebuilds the labels too and also sets the back entry's text.
 */
using AotPC.Settings.Languages;
using System;
using AotPC.SoundManagement;

namespace AotPC.Scenes.Menus
{
    class SoundSettingsMenu : MenuScene
    {
        MenuEntry masterVolumeEntry;
        MenuEntry musicVolumeEntry;
        MenuEntry sfxVolumeEntry;
        MenuEntry backEntry;

        /// <summary>
        /// Multiplier that turns a SoundManager volume into the number shown, so 0.75 shows as
        /// 75/100.
        /// </summary>
        private int volumeScale = 100;

        public SoundSettingsMenu() : base(GameLanguage.SoundSettings)
        {
            masterVolumeEntry = new MenuEntry(string.Empty);
            musicVolumeEntry = new MenuEntry(string.Empty);
            sfxVolumeEntry = new MenuEntry(string.Empty);
            // Entries start blank. SetMenuText fills in the three volume labels, and the back
            // label is set only in ChangeLanguage.
            backEntry = new MenuEntry(string.Empty);

            masterVolumeEntry.SelectedFirst += MasterVolumeSelectedFirst;
            masterVolumeEntry.SelectedSecond += MasterVolumeSelectedSecond;

            musicVolumeEntry.SelectedFirst += MusicVolumeSelectedFirst;
            musicVolumeEntry.SelectedSecond += MusicVolumeSelectedSecond;

            sfxVolumeEntry.SelectedFirst += SfxVolumeSelectedFirst;
            sfxVolumeEntry.SelectedSecond += SfxVolumeSelectedSecond;

            backEntry.SelectedFirst += OnCancel;

            MenuEntries.Add(masterVolumeEntry);
            MenuEntries.Add(musicVolumeEntry);
            MenuEntries.Add(sfxVolumeEntry);
            MenuEntries.Add(backEntry);

            SetMenuText();
        }

        public override void ChangeLanguage()
        {
            MenuTitle = GameLanguage.SoundSettings;
            SetMenuText();

            backEntry.Text = GameLanguage.Back;

            base.ChangeLanguage();
        }

        /// <summary>
        /// The first selection raises the volume and the second lowers it; the music and sfx
        /// entries keep the same pairing.
        /// </summary>
        void MasterVolumeSelectedFirst(object sender, EventArgs e)
        {
            SoundManager.IncreaseMasterVolume();
            SetMenuText();
        }

        void MasterVolumeSelectedSecond(object sender, EventArgs e)
        {
            SoundManager.DecreaseMasterVolume();
            SetMenuText();
        }

        void MusicVolumeSelectedFirst(object sender, EventArgs e)
        {
            SoundManager.IncreaseMusicVolume();
            SetMenuText();
        }

        void MusicVolumeSelectedSecond(object sender, EventArgs e)
        {
            SoundManager.DecreaseMusicVolume();
            SetMenuText();
        }

        void SfxVolumeSelectedFirst(object sender, EventArgs e)
        {
            SoundManager.IncreaseSfxVolume();
            SetMenuText();
        }

        void SfxVolumeSelectedSecond(object sender, EventArgs e)
        {
            SoundManager.DecreaseSfxVolume();
            SetMenuText();
        }

        void SetMenuText()
        {
            // Rounding before the cast picks the nearest whole step, so 0.699 shows as 70 rather
            // than 69.
            masterVolumeEntry.Text = GameLanguage.MasterVolume + ": " + (int)Math.Round(SoundManager.MasterVolume * volumeScale) + "/" + volumeScale;
            musicVolumeEntry.Text = GameLanguage.MusicVolume + ": " + (int)Math.Round(SoundManager.MusicVolume * volumeScale) + "/" + volumeScale;
            sfxVolumeEntry.Text = GameLanguage.SfxVolume + ": " + (int)Math.Round(SoundManager.SfxVolume * volumeScale) + "/" + volumeScale;
        }
    }
}
