using UnityEngine;
using UnityEngine.UI;
using Hellmade.Sound;

/// <summary>
/// A class which groups a bunch of audio controls.
/// Only used in the UI audio demo for imposing MVC principles.
/// They are initialized in <see cref="UIAudioDemoView"/>.
/// </summary>
[System.Serializable]
public struct EazySoundDemoAudioControls
{
    /// <summary>
    /// The audio clip associated with these UI controls.
    /// </summary>
    public AudioClip audioclip;

    /// <summary>
    /// The audio associated with these UI controls.
    /// </summary>
    public Audio audio;

    /// <summary>
    /// The play button.
    /// </summary>
    public Button playButton;

    /// <summary>
    /// The pause button.
    /// </summary>
    public Button pauseButton;

    /// <summary>
    /// The stop button.
    /// </summary>
    public Button stopButton;

    /// <summary>
    /// The volume slider.
    /// </summary>
    public Slider volumeSlider;

    /// <summary>
    /// The paused status text.
    /// </summary>
    public Text pausedStatusTxt;
}
