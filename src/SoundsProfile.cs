/*
 * Asset grouping the game's audio clips: background music with a volume range, car and status
 * sounds, traffic light switches, UI navigation and end-screen results.
 */
using UnityEngine;
using GameHelper;
using static GameHelper.Helper;

[CreateAssetMenu(fileName = "GameSoundProfile",menuName = "TapTraffic/Create Sound Profile")]
public class SoundsProfile : ScriptableObject
{
    public AudioClip BackgroungMusic;
    /// <summary>
    /// Range and MinMax come from GameHelper.Helper through the static import, with MinMax holding
    /// the range to 0..1.
    /// </summary>
    [MinMax(0, 1)]
    public Range BackgroundMusicVolume;

    [Space]
    public AudioClip CarZoom;
    public AudioClip Status_Angry;
    public AudioClip Status_Timer;
    public AudioClip Status_Complete;
    public AudioClip Status_Crash;
    public AudioClip Status_Crash_Clean;

    public AudioClip TrafficLight_Green;
    public AudioClip TrafficLight_Red;

    [Header("UI")]
    public AudioClip UIForward;
    public AudioClip UIBackward;

    [Header("End Screen")]
    public AudioClip Success;
    public AudioClip Failure;
    public AudioClip StarYes,StarNo;

}
