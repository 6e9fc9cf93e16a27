/*
 * Sets a season's clip on the shared source and plays it. Only two season names have cases, and
 * any other name falls back to the Highsommar clip.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    public AudioClip highsommar;
    public AudioClip aldenfalle;
    public AudioClip wintermourne;
    public AudioClip deepwinter;
    public AudioClip beltaine;
    public AudioClip midsommar;
    public AudioSource source;


    public void StartSeasonMusic(string season)
    {
        switch (season)
        {
            case "Highsommar":
                source.audio.clip = highsommar;
                break;
            case "Aldenfalle":
                source.audio.clip = aldenfalle;
                break;
            default:
                source.audio.clip = highsommar;
                break;
        }
        source.audio.Play();
    }
}
