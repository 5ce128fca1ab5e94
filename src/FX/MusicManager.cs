using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.FX
{

    /// <summary>
    /// Shuffled playlist player that survives scene loads.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class MusicManager : MonoBehaviour
    {

        private delegate void AudioCallback();

        public AudioClip[] playlist;

        public static MusicManager Instance;

        private AudioSource audioSource;

        private List<AudioClip> musicsToPlay;

        private bool loopMusics = true;

        private Coroutine nextMusicTimer;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }

            // Runs even on a duplicate that was just destroyed.
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            audioSource = GetComponent<AudioSource>();

            SetVolume(GamePreferences.MUSIC_VOLUME.GetValue());
        }

        /**
         * Este metodo tera de ser executado apenas uma vez, ou para recriar a playlist do zero
         */
        private void FillMusicsToPlay()
        {
            musicsToPlay = new List<AudioClip>();
            foreach (AudioClip music in playlist)
            {
                musicsToPlay.Add(music);
            }
        }

        /// <summary>
        /// Draws without repeats until every clip has played, then refills; an empty playlist
        /// throws.
        /// </summary>
        private AudioClip GetRandomMusic()
        {
            if (musicsToPlay == null || musicsToPlay.Count == 0)
            {
                FillMusicsToPlay();
            }

            int randomIndex = Random.Range(0, musicsToPlay.Count);
            AudioClip result = musicsToPlay[randomIndex];

            musicsToPlay.Remove(result);

            return result;
        }

        public void PlayNextMusic()
        {
            if(loopMusics) { 
                audioSource.Stop();

                audioSource.clip = GetRandomMusic();
                Debug.Log("Background music playing now: " + audioSource.clip);
                audioSource.Play();

                // The next track is queued by a timer of the clip's length; if loopMusics is off
                // when it fires, nothing plays. A timer still running from an earlier track is
                // stopped, so only one chain of tracks runs.
                if (nextMusicTimer != null)
                {
                    StopCoroutine(nextMusicTimer);
                }
                nextMusicTimer = StartCoroutine(DelayedCallback(audioSource.clip.length, PlayNextMusic));
            }
        }

        public void PlayEspecificMusic(AudioClip music)
        {
            // Stops the shuffle; an already running timer still fires and is ignored because
            // loopMusics is false, or is stopped when the shuffle starts again.
            loopMusics = false;
            audioSource.Stop();
            audioSource.clip = music;
            audioSource.Play();
        }

        public void StopCurrentMusic()
        {
            audioSource.Stop();
        }
        
        public bool IsCurrentMusicIsPlaying() {
            return audioSource.isPlaying;
        }

        public void LoopMusics() {
            loopMusics = true;
            PlayNextMusic();
        }

        private IEnumerator DelayedCallback(float time, AudioCallback callback)
        {
            yield return new WaitForSeconds(time);
            callback();
        }

        /// <summary>
        /// Values outside 0..1 are ignored and not saved.
        /// </summary>
        public void SetVolume(float value)
        {
            if (value >= 0 && value <= 1)
            {
                audioSource.volume = value;
                GamePreferences.MUSIC_VOLUME.SetValue(value);
            }
        }

        public float GetVolume()
        {
            return audioSource.volume;
        }

    }
}
