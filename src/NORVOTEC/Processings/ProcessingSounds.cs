/*
 * Handles audio playback. On the SignalGlobalInit Setup signal it finds the audio sources on the
 * SoundManager and SfxManager objects and the mixers of the Music, Ambient and SFX groups. It then
 * applies the saved volumes and reports its loading step as ready. The volume properties work in
 * 0..1 and map linearly onto the -60..0 mixer parameter range. SignalSoundFX plays or stops
 * effects by name from DataSoundsList, and plays music and ambient from the current stage's cached
 * location data.
 */
using DG.Tweening;
using NORVOTEC.Data;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace NORVOTEC.Processings
{
    public class ProcessingSounds : ProcessingBase, IReceive<SignalGlobalInit>, IRecieve, IReceive<SignalSoundFX>
    {
        /// <summary>
        /// Mixer parameter range; a 0..1 volume maps linearly onto it, so 0.5 becomes -30.
        /// </summary>
        private const float LowerVolumeBound = -60f;
        private const float UpperVolumeBound = 0.0f;

        private AudioSource m_AmbientAudioSource;
        private AudioSource m_MusicAudioSource;
        private AudioSource m_SfxAudioSource;
        private AudioMixer m_masterMixer;
        private AudioMixer m_musicMixer;
        private AudioMixer m_sfxMixer;
        private AudioMixer m_ambientMixer;
        /// <summary>
        /// These must match the exposed parameter names in the mixers, spelled exactly as written.
        /// </summary>
        private string musicVolumeParameterName = "musicVolume";
        private string sfxVolumeParameterName = "sfxVolume";
        private string ambientVolumeParameterName = "ambientValume";

        /// <summary>
        /// Whether music should be playing; Update applies it with Play or Stop.
        /// </summary>
        private Boolean m_Play;
        private bool muted;
        private float music_volumeBeforeMute;
        private float sound_volumeBeforeMute;
        private float ambient_volumeBeforeMute;

        private DataSoundsList _dataSounds;

        public ProcessingSounds() : base()
        {
            Debug.Log("ProcessingSounds Constructor");
               }



        /// <summary>
        /// AudioSource.Play restarts a clip that is already playing, so callers run this only when
        /// the on/off state changes.
        /// </summary>
        void Update()
        {
            if (m_Play)
            {
                m_MusicAudioSource.Play();
            }
            if (!m_Play)
            {
                m_MusicAudioSource.Stop();
            }



        }

        public void HandleSignal(SignalGlobalInit arg)
        {
            switch (arg.tag)
            {
                case SignalGlobalInit.Tag.Setup:
                    Setup();
                    break;
            }
        }


        private void Setup()
        {
            // Announces a new stage, which ProcessingLoad appends to its stage labels.
            ProcessingSignals.Send(new SignalInitingChange() { tag = SignalInitingChange.Tag.InitSequenceStart, Next = ProcessingLocalization.Default.GetLocalStringByName("loading_stage_05") });

            // Component order matters: SoundManager's first AudioSource is used for music and its
            // second for ambient.
            m_MusicAudioSource = GameObject.Find("SoundManager").GetComponents<AudioSource>()[0];
            m_masterMixer = m_MusicAudioSource.outputAudioMixerGroup.audioMixer;

            AudioMixerGroup[] groups = m_masterMixer.FindMatchingGroups("Music");

            // A mixer is taken only when exactly one group matches. Otherwise the field stays null
            // and the volume properties skip it.
            if (groups.Length == 1)
            {
                m_musicMixer = groups[0].audioMixer;
            }

            m_AmbientAudioSource = GameObject.Find("SoundManager").GetComponents<AudioSource>()[1];

            groups = m_masterMixer.FindMatchingGroups("Ambient");

            if (groups.Length == 1)
            {
                m_ambientMixer = groups[0].audioMixer;
            }


            m_SfxAudioSource = GameObject.Find("SfxManager").GetComponent<AudioSource>();

            groups = m_masterMixer.FindMatchingGroups("SFX");

            if (groups.Length == 1)
            {
                m_sfxMixer = groups[0].audioMixer;
            }

            // m_Play first comes from the volumeMUSIC preference, default 1. The MusicVolume
            // setter below then recomputes it from settings.
            float musics = PlayerPrefs.GetFloat("volumeMUSIC", 1f);

            if (musics > 0) m_Play = true;
            else m_Play = false;

            DataGameSettings settings = Toolbox.Get<DataGameSettings>();
            _dataSounds = Toolbox.Get<DataSoundsList>();

            Update();
            MusicVolume = settings.VolumeMUSIC;
            SoundVolume = settings.VolumeFX;

            // Always reports OK; Setup has no failure path.
            SetupFinish();
        }

        private void SetupFinish()
        {
            ProcessingSignals.Send(new SignalInitingReady() { tag = SignalInitingReady.Tag.StepReady, state = SignalState.OK });
        }

        public float SoundVolume
        {
            get
            {
                if (muted)
                {
                    return sound_volumeBeforeMute;
                }
                return SoundVolumeNoMutedGuards;
            }
            set
            {
                // Clamped to 0..1 first; while muted the value is only remembered, not sent to a
                // mixer.
                float soundvolume = Mathf.Clamp01(value);
                if (muted)
                {
                    sound_volumeBeforeMute = soundvolume;
                }
                else
                {
                    SoundVolumeNoMutedGuards = soundvolume;
                }
            }
        }
        private float SoundVolumeNoMutedGuards {
            get
            {
                float soundvolume = 0.0f;

                if (m_sfxMixer)
                {
                    m_sfxMixer.GetFloat(sfxVolumeParameterName, out soundvolume);
                }

                // Without an SFX mixer the raw value stays 0, and InverseLerp(-60, 0, 0) = 1, so
                // full volume is reported.
                soundvolume = Mathf.InverseLerp(LowerVolumeBound, UpperVolumeBound, soundvolume);
                return soundvolume;
            }
            set
            {
                if (m_sfxMixer)
                {
                    m_sfxMixer.SetFloat(sfxVolumeParameterName, Mathf.Lerp(LowerVolumeBound, UpperVolumeBound, value));
                }
                // The sound volume drives the ambient mixer too; no separate ambient volume
                // property exists.
                if (m_ambientMixer)
                {
                 
                    m_ambientMixer.SetFloat(ambientVolumeParameterName, Mathf.Lerp(LowerVolumeBound, UpperVolumeBound, value));
                }
            }
        }

        public float MusicVolume {
            get
            {

                if (muted)
                {
                    return music_volumeBeforeMute;
                }
                return MusicVolumeNoMutedGuards;
            }
            set
            {
                bool wasvolon = m_Play;
                // m_Play uses the raw value before clamping, so any positive value counts as on.
                m_Play = value > 0f;
                float volume = Mathf.Clamp01(value);
                if (muted)
                {
                    music_volumeBeforeMute = volume;
                }
                else
                {
                    MusicVolumeNoMutedGuards = volume;
                }
                // Update runs only on an on/off change, so adjusting a nonzero volume does not
                // restart the music.
                if (wasvolon != m_Play)
                {
                    Update();
                }
            }
        }

        private float MusicVolumeNoMutedGuards {
            get
            {
                float musicvolume = 0.0f;

                if (m_musicMixer)
                {
                     m_musicMixer.GetFloat(musicVolumeParameterName, out musicvolume);
                }
                // Same mapping as the SFX getter; without a music mixer it reports 1.
                musicvolume = Mathf.InverseLerp(LowerVolumeBound, UpperVolumeBound,  musicvolume);
                return musicvolume;
            }
            set
            {
                if (m_musicMixer)
                {
                    m_musicMixer.SetFloat(musicVolumeParameterName, Mathf.Lerp(LowerVolumeBound, UpperVolumeBound, value));
                }
            }
        }




        public void HandleSignal(SignalSoundFX arg)
        {
            switch (arg.tag)
            {
                case SignalSoundFX.Tag.PlaySFXStop:

                    AudioSFX stopEffect = _dataSounds.SFX.Find(item => item.Name == arg.Name);
                    // Stops only when the named clip is the one loaded in the SFX source, so a
                    // stop for another effect leaves the current one playing.
                    if (stopEffect.sfx != null && m_SfxAudioSource.clip == stopEffect.sfx)
                    {
                        m_SfxAudioSource.Stop();
                    }
                    break;

                case SignalSoundFX.Tag.PlaySFX:

                    AudioSFX playEffect = _dataSounds.SFX.Find(item => item.Name == arg.Name);
                    if (playEffect.sfx != null)
                    {
                        // There is one SFX source, so a new effect replaces whatever clip was
                        // playing. Value 1 makes it loop.
                        m_SfxAudioSource.clip = playEffect.sfx;
                        m_SfxAudioSource.Play();

                        if (arg.Value == 1)
                        {
                            m_SfxAudioSource.loop = true;
                        }
                        else {
                            m_SfxAudioSource.loop = false;
                        }
                    }


                    break;


                case SignalSoundFX.Tag.PlayMusic:

                        int musicStage = Toolbox.Get<DataGameSession>().stage;
                    // Needs dataLocations[stage] to be filled; ProcessingResourcesLoad sends
                    // PlayMusic only after filling it.
                    AudioClip music = Toolbox.Get<DataGameLocations>().dataLocations[musicStage].location.locationMusic;

                    if (music != null)
                        {
                            m_MusicAudioSource.clip = music;
                            m_MusicAudioSource.Play();
                            m_MusicAudioSource.loop = true;
                        }

                    break;

                case SignalSoundFX.Tag.PlayMusicStop:

                    m_MusicAudioSource.Stop();
                    // The music clip is cleared on stop, while the ambient stop below keeps its
                    // clip.
                    m_MusicAudioSource.clip = null;
                    break;


                case SignalSoundFX.Tag.PlayAmbient:

                        int ambientStage = Toolbox.Get<DataGameSession>().stage;
                    AudioClip ambient = Toolbox.Get<DataGameLocations>().dataLocations[ambientStage].location.locationAmbient;

                    if (ambient != null)
                    {
                        m_AmbientAudioSource.clip = ambient;
                        m_AmbientAudioSource.Play();
                        m_AmbientAudioSource.loop = true;
                    }


                    break;

                case SignalSoundFX.Tag.PlayAmbientStop:

                    m_AmbientAudioSource.Stop();
                    break;


            }
        }


    }



}
