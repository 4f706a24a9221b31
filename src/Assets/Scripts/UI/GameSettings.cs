/*
 * Settings window that loads music, sound and language choices from PlayerPrefs, applies them to
 * two audio sources and to Localization, and writes changes back. Init subscribes to language
 * changes and seeds the toggles from saved values. OnEnable resyncs the language toggles each time
 * the window opens.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class GameSettings : BaseWindow
    {
        public UIToggle Music;
        public UIToggle Sound;

        public UIToggle Eng;
        public UIToggle Rus;

        public AudioSource MusicSource;
        public AudioSource SoundSource;

        public override void Init()
        {
            base.Init();
            Localization.onLocalize += OnLocalize;
            // A missing key falls back to English, and music and sound default to on (1).
            Localization.language = PlayerPrefs.GetString("lng", "English");
            Music.value = PlayerPrefs.GetInt("music", 1) == 1;
            Sound.value = PlayerPrefs.GetInt("sound", 1) == 1;

            // Applies the loaded values at once. This also re-saves them and logs an analytics
            // event for each one that is off.
            OnSourceControl();
        }

        public void OnEnable()
        {
            OnLocalize();
        }

        public void OnSourceControl()
        {
            MusicSource.mute = !Music.value;
            SoundSource.mute = !Sound.value;

            PlayerPrefs.SetInt("music", Music.value ? 1 : 0);
            PlayerPrefs.SetInt("sound", Sound.value ? 1 : 0);
            PlayerPrefs.Save();

            if (!Music.value)
            {
                GoogleAnalyticsV4.instance.LogEvent("Settings", "MusicOff", string.Empty, 0);
            }

            if (!Sound.value)
            {
                GoogleAnalyticsV4.instance.LogEvent("Settings", "SoundOff", string.Empty, 0);
            }
        }

        public void OnChangeLang()
        {
            // If both toggles are checked, Russian wins because it is tested last. If neither is
            // checked, the language stays as it was but is still saved.
            if (Eng.value)
            {
                Localization.language = "English";
            }

            if (Rus.value)
            {
                Localization.language = "Russian";
            }

            PlayerPrefs.SetString("lng", Localization.language);
            PlayerPrefs.Save();
        }

        private void OnLocalize()
        {
            // Any language other than these two leaves both toggles unchecked.
            Eng.value = Localization.language == "English";
            Rus.value = Localization.language == "Russian";
        }
    }
}
