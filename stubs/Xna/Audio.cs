// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Audio, XACT). No sound is
// made: a Cue keeps the state its calls give it (a disposed one refuses them) and a category keeps
// its volume.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored,
        Immediate
    }

    public class AudioEngine : IDisposable
    {
        private Dictionary<string, AudioCategory> Categories = new Dictionary<string, AudioCategory>();

        /// <summary>
        /// The settings file is ignored here, whereas XNA's AudioEngine reads it from disk.
        /// </summary>
        public AudioEngine(string settingsFile)
        {
        }

        public AudioCategory GetCategory(string name)
        {
            if (!Categories.ContainsKey(name))
                Categories[name] = new AudioCategory();
            return Categories[name];
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }

    public class AudioCategory
    {
        internal float Volume = 1.0f;

        public void SetVolume(float volume)
        {
            Volume = volume;
        }
    }

    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }

        public void Dispose()
        {
        }
    }

    public class SoundBank : IDisposable
    {
        /// <summary>
        /// The sound bank file is not read, so GetCue makes a cue for any name.
        /// </summary>
        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }

        public void Dispose()
        {
        }
    }

    public class Cue : IDisposable
    {
        public readonly string Name;
        private Dictionary<string, float> Variables = new Dictionary<string, float>();

        internal Cue(string name)
        {
            Name = name;
        }

        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }
        public bool IsStopped { get; private set; }
        public bool IsDisposed { get; private set; }

        public void Play()
        {
            Refuse();
            IsPlaying = true;
        }

        public void Pause()
        {
            Refuse();
            IsPlaying = false;
            IsPaused = true;
        }

        public void Resume()
        {
            Refuse();
            IsPlaying = true;
            IsPaused = false;
        }

        public void Stop(AudioStopOptions options)
        {
            Refuse();
            IsPlaying = false;
            IsPaused = false;
            IsStopped = true;
        }

        public void SetVariable(string name, float value)
        {
            Variables[name] = value;
        }

        public float GetVariable(string name)
        {
            return Variables[name];
        }

        /// <summary>
        /// Does nothing with listener or emitter, which XNA uses to position the cue's sound.
        /// </summary>
        public void Apply3D(AudioListener listener, AudioEmitter emitter)
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        private void Refuse()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(Name);
        }
    }

    public class AudioListener
    {
        public Vector3 Position;
        public Vector3 Forward;
        public Vector3 Up;
    }

    public class AudioEmitter
    {
        public Vector3 Position;
    }
}
