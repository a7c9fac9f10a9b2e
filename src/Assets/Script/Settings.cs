/*
 * Serializable container for language, screen resolution, the fullscreen flag, and music and
 * effects volumes.
 */
using UnityEngine;

[System.Serializable]
public class Settings
{
    public Language language;


 

    public Resolution resolution;
    public bool fullScreen;
    public float music_volume;
    public float sfx_volume;


}
