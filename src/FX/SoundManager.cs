/*
 * Plays sound effects through two AudioSources on one persistent singleton. The first source plays
 * clips at normal pitch, and the second takes a pitch value for the speed overloads. The overloads
 * that take a position scale volume by distance from the player. SetVolume sets both sources and
 * saves the preference, ignoring values outside 0 to 1.
 */
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.FX {
    [RequireComponent(typeof(AudioSource))]
    public class SoundManager : MonoBehaviour {

        public static SoundManager Instance;

        private AudioSource audioSource;
        private AudioSource audioSourceSpeed;

        private const float MIN_DISTANCE = 25;

        void Awake() {
            if (Instance == null) {
                Instance = this;
            } else {
                Destroy(this.gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        void Start() {
            AudioSource[] audioSources = GetComponents<AudioSource>();
            audioSource = audioSources[0];
            // Needs a second AudioSource on the object; RequireComponent adds only one.
            audioSourceSpeed = audioSources[1];

            SetVolume(GamePreferences.SOUND_VOLUME.GetValue());
        }

        public void PlayAudio(AudioClip clip) {
            audioSource.PlayOneShot(clip);
        }

        public void PlayAudio(AudioClip clip, float speed) {
            audioSourceSpeed.pitch = speed;
            audioSourceSpeed.PlayOneShot(clip);
        }

        public void PlayAudio(AudioClip clip, Vector2 position) {
            audioSource.PlayOneShot(clip, CalculateVolumeByPosition(position));
        }

        public void PlayAudio(AudioClip clip, Vector2 position, float speed) {
            
            audioSourceSpeed.pitch = speed;
            audioSourceSpeed.PlayOneShot(clip, CalculateVolumeByPosition(position));
            
        }

        private float CalculateVolumeByPosition(Vector2 position) {
            float valueDistance = Vector2.Distance(Player.Instance.transform.position, position);

            // Linear falloff: 0.9 at distance 0, 0 at 25 and beyond, e.g. 12.5 gives 0.45.
            float scaleValue = ((valueDistance / MIN_DISTANCE) - 1) * -0.9f;

            // Clamps the negative results beyond 25 units to silence.
            return Mathf.Max(scaleValue, 0);
        }

        public void SetVolume(float value) {
            // Out-of-range values change neither the sources nor the saved preference.
            if(value>=0 && value <= 1) { 
                audioSource.volume = value;
                audioSourceSpeed.volume = value;
                GamePreferences.SOUND_VOLUME.SetValue(value);
            }
        }

        public float GetVolume() {
            return audioSource.volume;
        }
    }
}
