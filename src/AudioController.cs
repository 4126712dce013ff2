/*
 * Plays the game's sounds. One source plays the background music, and another fires one-shot
 * effects that other scripts trigger through the static instance, such as hits, shots, deaths and
 * pickups. Two toggles mute the music or the effects on their own.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    [SerializeField] private AudioClip _PlayerGotHit;
    [SerializeField] private AudioClip _shoot;
    [SerializeField] private AudioClip _goldAward;
    [SerializeField] private AudioClip _recoverAward;
    [SerializeField] private AudioClip _EnemyGotHit;
    [SerializeField] private AudioClip _EnemyDie;
    [SerializeField] private AudioClip _BGM;
    [SerializeField] private AudioSource _musicSource;
    [SerializeField] private AudioSource _effectSource;
    public static AudioController instance;


    private void Awake()
    {
        // Only the first controller becomes instance. Later ones still run Awake, but calls from
        // other scripts go to the first.
        if (instance == null)
        {
            instance = this;
        }
        _musicSource.playOnAwake = false;
        // Music starts only when at most one object tagged bgm exists, so an extra copy present
        // after a scene load stays silent.
        if (GameObject.FindGameObjectsWithTag("bgm").Length <= 1)
        {
            _musicSource.Play();
        }
        
    }


    public void PlayerGotHit()
    {
        _effectSource.PlayOneShot(_PlayerGotHit);
    }

    public void Shoot_sound()
    {
        // A volume scale of 0.3 plays the shot at 30% of the source's volume.
        _effectSource.PlayOneShot(_shoot,0.3f);
    }

    public void EnemyGotHit()
    {
        _effectSource.PlayOneShot(_EnemyGotHit);
    }
    public void EnemyDie()
    {
        _effectSource.PlayOneShot(_EnemyDie);
    }

    public void Pick_up_coin()
    {
        _effectSource.PlayOneShot(_goldAward);
    }
    public void Pick_up_potion()
    {
        _effectSource.PlayOneShot(_recoverAward);
    }
    public void ToggleMusic()
    {
        _musicSource.mute = !_musicSource.mute;
    }
    public void ToggleEffect()
    {
        _effectSource.mute = !_effectSource.mute;
    }

}
