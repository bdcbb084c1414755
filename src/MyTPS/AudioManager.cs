using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Singleton for sounds at a point, action sounds, and the music of the town and of the club.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager inst;

        public AudioClip leafs;
        public AudioClip cityMusic, clubMusic;
        public AudioSource music;
        public AudioSource actions;

        void Awake()
        {
            inst = this;
        }

        /// <summary>
        /// Plays the clip from a short-lived source at the point.
        /// </summary>
        public void InstSource(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("Sound");
            go.transform.position = position;
            go.AddComponent<AudioSource>().PlayOneShot(clip);
            Destroy(go, 3f);
        }

        public void ActionSound(AudioClip clip, float volume)
        {
            actions.PlayOneShot(clip, volume);
        }

        public void InClubMusic()
        {
            music.clip = clubMusic;
            music.Play();
        }

        public void OutClubMusic()
        {
            music.clip = cityMusic;
            music.Play();
        }
    }
}
