/*
 * Restores the music, sound and language toggles from PlayerPrefs at start and writes them back on
 * change. Saved 0 or 1 values double as audio source volumes, so off means silent and on means
 * full volume.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class UIManager : MonoBehaviour
    {
        public AudioSource MusicSource;
        public AudioSource SoundSource;

        public UIToggle Sound;
        public UIToggle Music;

        public UIToggle[] Lang;

        public void Start()
        {
            int toggle = PlayerPrefs.GetInt("music", 1);

            MusicSource.volume = toggle;
            Music.value = (toggle == 1);

            toggle = PlayerPrefs.GetInt("sound", 1);
            Sound.value = (toggle == 1);
            SoundSource.volume = toggle;

            toggle = PlayerPrefs.GetInt("lang", 0);
            // The saved index picks the toggle directly, so it must lie within the Lang array. The
            // default 0 selects the first toggle.
            Lang[toggle].value = true;
        }

        private void SoundUpdate()
        {
            var toggle = (Sound.value ? 1 : 0);
            SoundSource.volume = toggle;
            PlayerPrefs.SetInt("sound", toggle);
        }

        private void MusicUpdate()
        {
            var toggle = (Music.value ? 1 : 0);
            MusicSource.volume = toggle;
            PlayerPrefs.SetInt("music", toggle);
        }

        private void LangUpdate()
        {
            // Saves the index of the first checked toggle. If none is checked, nothing is written.
            for (var i = 0; i < Lang.Length; i++)
            {
                if (Lang[i].value)
                {
                    PlayerPrefs.SetInt("lang", i);
                    return;
                }
            }
        }
    }
}
