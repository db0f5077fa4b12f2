/*
 * Wraps an XACT audio engine, wave bank and sound bank, held in static fields shared by every
 * instance, and plays cues from numbered slots, positional 3D slots and one background music cue.
 * SetSoundSystemStartValues loads the three files and sizes the slot arrays. RegisterSound then
 * names a slot's cue, and each play fetches a new cue and keeps it as the slot's LastPlayedCue so
 * later stop, pause and query calls act on it. Update must run every frame to apply 3D positions,
 * dispose finished cues and pump the engine.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace UILibrary
{
    public class UISoundSystem
    {
        /// <summary>
        /// Set true only once the banks are loaded, and false after Initialize and Shutdown; most
        /// public methods return early while it is false.
        /// </summary>
        private bool SoundSystemReady = false;
        /// <summary>
        /// Number of regular slots walked by Update and the bulk pause, resume and stop loops.
        /// </summary>
        private int MaxCues = 0;
        private int Max3DCues = 0;
        private AudioListener listener = new AudioListener();
        /// <summary>
        /// When true, Update re-applies the listener and each 3D slot's emitter to its cue every
        /// frame.
        /// </summary>
        public bool Enabled3D = false;
        private Cue BackgroundMusic = null;

        private SoundData[] Sounds;
        private SoundData3D[] Sounds3D;
        /// <summary>
        /// Slot that holds the music cue; the bulk loops skip it so music is only touched when
        /// IncludeMusic is true.
        /// </summary>
        private int BackgroundMusicNumber;

        static AudioEngine engine;
        static WaveBank wavebank;
        static SoundBank soundbank;

        /// <summary>
        /// Sets BackgroundMusicNumber to -1 so no slot is skipped by the bulk loops before music
        /// has played; without this call the field starts at 0 and slot 0 would be skipped.
        /// </summary>
        public void Initialize()
        {
            SoundSystemReady = false;
            MaxCues = 0;
            BackgroundMusic = null;
            BackgroundMusicNumber = -1;
        }
        public void Shutdown()
        {
            SoundSystemReady = false;
            MaxCues = 0;
            // The banks are disposed before the engine they were created from; guarded methods
            // become no-ops once SoundSystemReady is false.
            soundbank.Dispose();
            wavebank.Dispose();
            engine.Dispose();
        }

        /// <summary>
        /// SoundPath has no extension. For example "Audio\Game" loads Audio\Game.xgs, .xwb and
        /// .xsb. Valid slot numbers run from 0 to MaxSounds - 1. This overload creates no 3D slots.
        /// </summary>
        public void SetSoundSystemStartValues(int MaxSounds, string SoundPath)
        {
            engine = new AudioEngine(SoundPath + ".xgs");
            wavebank = new WaveBank(engine, SoundPath + ".xwb");
            soundbank = new SoundBank(engine, SoundPath + ".xsb");
            SoundSystemReady = true;
            MaxCues = MaxSounds;

            Sounds = new SoundData[MaxSounds];
            Sounds3D = new SoundData3D[0];
            listener.Up = Vector3.Up;
        }
        public void SetSoundSystemStartValues(int MaxSounds, string SoundPath, int Max3DSounds)
        {
            engine = new AudioEngine(SoundPath + ".xgs");
            wavebank = new WaveBank(engine, SoundPath + ".xwb");
            soundbank = new SoundBank(engine, SoundPath + ".xsb");
            SoundSystemReady = true;
            MaxCues = MaxSounds;
            Max3DCues = Max3DSounds;

            Sounds = new SoundData[MaxSounds];
            // Each 3D slot keeps its own cue and emitter, indexed from 0 to Max3DSounds - 1.
            Sounds3D = new SoundData3D[Max3DSounds];
            listener.Up = Vector3.Up;
        }

        /// <summary>
        /// Needs the Sounds array created by SetSoundSystemStartValues, and Name should match a cue
        /// in the loaded sound bank, since the play methods look it up there.
        /// </summary>
        public void RegisterSound(int Number, string Name)
        {
            Sounds[Number].CueName = Name;
            Sounds[Number].LastPlayedCue = null;
        }

        public Cue PlaySound(int Which)
        {
            if (!SoundSystemReady) return null;
            
            // Each call fetches a new cue, so repeated plays can overlap, but only the newest one
            // is tracked for stop, pause and query calls.
            Sounds[Which].LastPlayedCue = soundbank.GetCue(Sounds[Which].CueName);
            if (Sounds[Which].LastPlayedCue == null)
                return null;
            
            Sounds[Which].LastPlayedCue.Play();
            return Sounds[Which].LastPlayedCue;
        }

        public Cue PlaySoundWithPitch(int Which, float Pitch)
        {
            if (!SoundSystemReady) return null;
            
            Sounds[Which].LastPlayedCue =soundbank.GetCue(Sounds[Which].CueName);
            if (Sounds[Which].LastPlayedCue == null)
                return null;

            Sounds[Which].LastPlayedCue.Play();

            // Set after Play has started the cue; the cue must expose a variable named Pitch.
            Sounds[Which].LastPlayedCue.SetVariable("Pitch", Pitch);

            return Sounds[Which].LastPlayedCue;
        }

        public bool IsMusicPlaying()
        {
            if (!SoundSystemReady) return false;
            if (BackgroundMusic == null) return false;

            // Any exception from reading IsPlaying is reported as not playing.
            try
            {
                return BackgroundMusic.IsPlaying;
            }
            catch
            {
                return false;
            }

        }

        public void PlayBackgroundMusic(int Which)
        {
            if (!SoundSystemReady) return;

            // A live, playing music cue is left alone; a finished or disposed one is replaced by a
            // new cue from slot Which.
            if (BackgroundMusic!=null)
            {
                if(!BackgroundMusic.IsDisposed)
                if (BackgroundMusic.IsPlaying) return;
            }

            // An unregistered slot has no name, so nothing plays.
            if (Sounds[Which].CueName == null)
                return;

            Sounds[Which].LastPlayedCue = soundbank.GetCue(Sounds[Which].CueName);

            // The music cue is also the slot's LastPlayedCue, so Update's cleanup, StopSound and
            // the per-slot queries on that slot reach it too.
            BackgroundMusic = Sounds[Which].LastPlayedCue;
            BackgroundMusicNumber = Which;

            BackgroundMusic.Play();
        }

        public void StopSound(int Which)
        {
            if (!SoundSystemReady) return;
            
                if (Sounds[Which].LastPlayedCue != null)
                {
                    // AsAuthored lets the cue end as its authored release settings define; the cue
                    // is then disposed and the slot cleared.
                    Sounds[Which].LastPlayedCue.Stop(AudioStopOptions.AsAuthored);
                    Sounds[Which].LastPlayedCue.Dispose();
                }

                Sounds[Which].LastPlayedCue = null;
        }

        public bool IsSoundPlaying(int Which)
        {
            if (!SoundSystemReady) return false;
            if (Sounds[Which].LastPlayedCue == null) return false;

                if (Sounds[Which].LastPlayedCue != null)
                    return Sounds[Which].LastPlayedCue.IsPlaying;

            return false;
        }

        public void StopBackgroundMusic()
        {
            if (!SoundSystemReady) return;
            if (BackgroundMusic == null) return;
            
            // Errors from stopping or disposing are swallowed so both references are still
            // cleared.
            try
            {
                BackgroundMusic.Stop(AudioStopOptions.AsAuthored);
                BackgroundMusic.Dispose();
            }
            catch
            {
            }
            BackgroundMusic = null;
            Sounds[BackgroundMusicNumber].LastPlayedCue = null;            
        }

        public void StopBackgroundMusic(int EndSoundNumber)
        {
            if (!SoundSystemReady) return;
            if (BackgroundMusic == null) return;

            // Music that has ended may already have been disposed by Update.
            if (!BackgroundMusic.IsDisposed)
                BackgroundMusic.Stop(AudioStopOptions.AsAuthored);
            BackgroundMusic.Dispose();
            BackgroundMusic = null;
            Sounds[BackgroundMusicNumber].LastPlayedCue = null;

            PlaySound(EndSoundNumber);
        }

        public void Update(TimeSpan time, TimeSpan elapsedTime)
        {
            if (!SoundSystemReady) return;

            // 3D cues are repositioned every frame only while Enabled3D is set; finished 3D cues
            // are not disposed here.
            if (Enabled3D)
            for (int i = 0; i < Sounds3D.Length; i++)
            {
                if (Sounds3D[i].PlayCue != null)
                    Sounds3D[i].PlayCue.Apply3D(listener, Sounds3D[i].Emitter);
            }


            for (int i = 0; i < MaxCues; i++)
            {
                try
                {
                    if (Sounds[i].LastPlayedCue != null)
                        if (!Sounds[i].LastPlayedCue.IsPaused && !Sounds[i].LastPlayedCue.IsPlaying)
                        {
                            Sounds[i].LastPlayedCue.Dispose();
                            Sounds[i].LastPlayedCue = null;
                        }
                }
                catch (Exception)
                {
                }
            }
            // Called last, after the cue changes above, on every frame that gets past the ready
            // check.
            engine.Update();
        }

        public void SetVolume(string Category, float Amount)
        {
            // No ready check: the engine must already exist, and Category names a category in the
            // loaded global settings.
            AudioCategory category = engine.GetCategory(Category);
            category.SetVolume(Amount);
        }

        public void PauseSound(int Which)
        {
            // Pause is only issued to a cue that is playing and not already paused.
            if (!SoundSystemReady) return;
            if (Sounds[Which].LastPlayedCue == null) return;
            if (Sounds[Which].LastPlayedCue.IsPaused) return;
            if (Sounds[Which].LastPlayedCue.IsPlaying == false) return;

                Sounds[Which].LastPlayedCue.Pause();
        }

        public bool IsPaused(int Which)
        {
            if (!SoundSystemReady) return false;
            if (Sounds[Which].LastPlayedCue == null) return false;

                return Sounds[Which].LastPlayedCue.IsPaused;
        }

        public void ContinueSound(int Which)
        {
            if (!SoundSystemReady) return;
            if (Sounds[Which].LastPlayedCue == null) return;
            // Only a paused cue is resumed; an empty or unpaused slot is left alone.
            if (Sounds[Which].LastPlayedCue.IsPaused == false) return;

                Sounds[Which].LastPlayedCue.Resume();
        }

        public void PauseAllSounds(bool IncludeMusic)
        {
            if (!SoundSystemReady) return;

            // Order: 3D slots, then music if IncludeMusic, then every other regular slot. With
            // BackgroundMusicNumber 2 and IncludeMusic false, slots 0, 1, 3 and up are paused
            // while the music keeps playing.
            PauseAll3DSounds();

            if (IncludeMusic)
            {
                if (BackgroundMusic != null && !BackgroundMusic.IsDisposed)
                {
                    if (BackgroundMusic.IsPlaying)
                        BackgroundMusic.Pause();
                }
            }

            for (int i = 0; i < MaxCues; i++)
            {
                if (i == BackgroundMusicNumber) continue;

                    if (Sounds[i].LastPlayedCue != null)
                    {
                        if (Sounds[i].LastPlayedCue.IsPlaying)
                            if (!Sounds[i].LastPlayedCue.IsStopped)
                            {
                                Sounds[i].LastPlayedCue.Pause();
                            }
                    }
            }
        }

        public void ContinueAllSounds(bool IncludeMusic)
        {
            if (!SoundSystemReady) return;

            // Mirrors PauseAllSounds: 3D slots, music only with IncludeMusic, then every regular
            // slot except the music slot.
            ResumeAll3DSounds();

            if (IncludeMusic)
            {
                if (BackgroundMusic != null && !BackgroundMusic.IsDisposed)
                {
                    if (BackgroundMusic.IsPaused)
                        BackgroundMusic.Resume();
                }
            }

            for (int i = 0; i < MaxCues; i++)
            {
                if (i == BackgroundMusicNumber) continue;

                if (Sounds[i].LastPlayedCue != null)
                {
                    if (Sounds[i].LastPlayedCue.IsPaused)
                    {
                        Sounds[i].LastPlayedCue.Resume();
                    }
                }
            }
        }

        public void StopAllSounds(bool IncludeMusic)
        {
            if (!SoundSystemReady) return;

            if (IncludeMusic)
            {
                // Music is stopped and released only while it is live and playing.
                if (BackgroundMusic != null)
                {
                    if (BackgroundMusic.IsDisposed == false)
                        if (BackgroundMusic.IsPlaying)
                        {
                            BackgroundMusic.Stop(AudioStopOptions.AsAuthored);
                            BackgroundMusic.Dispose();
                            BackgroundMusic = null;
                            Sounds[BackgroundMusicNumber].LastPlayedCue = null;
                        }
                }
            }

            // Every 3D slot is stopped immediately before the regular slots are handled.
            StopAll3DSounds();

            for (int i = 0; i < MaxCues; i++)
            {
                if (i == BackgroundMusicNumber) continue;

                if (Sounds[i].LastPlayedCue != null)
                {
                        if (Sounds[i].LastPlayedCue.IsPlaying)
                        {
                            Sounds[i].LastPlayedCue.Stop(AudioStopOptions.AsAuthored);
                            Sounds[i].LastPlayedCue.Dispose();
                        }

                    Sounds[i].LastPlayedCue = null;
                }
            }
        }

        /// <summary>
        /// Up stays at Vector3.Up as set when the banks were loaded; only position and facing
        /// change here.
        /// </summary>
        public void Set3DListenerPosition(ref Vector3 Position, ref Vector3 Forward)
        {
            listener.Position = Position;
            listener.Forward = Forward;
        }

        public void Create3DSound(int Which, int CueNumber, Vector3 Position)
        {
            // Forwards to the ref overload with a local copy of Position.
            Create3DSound(Which, CueNumber, ref Position);
        }

        /// <summary>
        /// Which selects a 3D slot. CueNumber selects the regular slot whose registered name is
        /// played. Any cue already in the 3D slot is stopped immediately and disposed.
        /// </summary>
        public void Create3DSound(int Which, int CueNumber, ref Vector3 Position)
        {

            if (Sounds3D[Which].PlayCue != null)
            {
                    if (Sounds3D[Which].PlayCue.IsPlaying)
                    Sounds3D[Which].PlayCue.Stop(AudioStopOptions.Immediate);
                Sounds3D[Which].PlayCue.Dispose();

                Sounds3D[Which].PlayCue = null;
            }
            // The cue name comes from regular slot CueNumber, so that slot must be registered
            // first.
            Sounds3D[Which].PlayCue = soundbank.GetCue(Sounds[CueNumber].CueName);


            // The emitter is created once per 3D slot and reused by later plays and by
            // Set3DSoundPosition.
            if (Sounds3D[Which].Emitter == null)
                Sounds3D[Which].Emitter = new AudioEmitter();

            Sounds3D[Which].Emitter.Position = Position;
            // Apply3D runs before Play so the cue starts at the emitter's position.
            Sounds3D[Which].PlayCue.Apply3D(listener, Sounds3D[Which].Emitter);


            Sounds3D[Which].PlayCue.Play();            
        }

        public void Stop3DSound(int Which)
        {
            // Stops immediately, without authored release, then disposes and clears the slot; an
            // empty slot is a no-op.
            if (Sounds3D[Which].PlayCue != null)
            {
                    if (Sounds3D[Which].PlayCue.IsPlaying)
                    Sounds3D[Which].PlayCue.Stop(AudioStopOptions.Immediate);
                Sounds3D[Which].PlayCue.Dispose();

                Sounds3D[Which].PlayCue = null;
            }
        }

        public void StopAll3DSounds()
        {
            for (int i = 0; i < Sounds3D.Length; i++)
                Stop3DSound(i);
        }

        public void PauseAll3DSounds()
        {
            for (int i = 0; i < Sounds3D.Length; i++)
            {
                if (Sounds3D[i].PlayCue != null)
                {
                    if (Sounds3D[i].PlayCue.IsPlaying)
                    {
                        Sounds3D[i].PlayCue.Pause();
                    }
                }
            }
        }

        public void ResumeAll3DSounds()
        {
            for (int i = 0; i < Sounds3D.Length; i++)
            {
                if (Sounds3D[i].PlayCue != null)
                {
                    if (Sounds3D[i].PlayCue.IsPaused)
                    {
                        Sounds3D[i].PlayCue.Resume();
                    }
                }
            }
        }

        public void Set3DSoundPosition(int Which, ref Vector3 Position)
        {
            // The emitter exists only after Create3DSound has used this slot; the new position
            // reaches the cue on the next Update while Enabled3D is set.
            Sounds3D[Which].Emitter.Position = Position;
        }

        public void Set3DPitch(int Which, float Pitch)
        {
            // Pitch is set only on a cue that is currently playing.
            if (Sounds3D[Which].PlayCue != null)
            {
                if (Sounds3D[Which].PlayCue.IsPlaying)
                    Sounds3D[Which].PlayCue.SetVariable("Pitch", Pitch);
            }
        }

    }

}
