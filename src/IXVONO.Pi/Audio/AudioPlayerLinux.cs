/*
 * Plays audio and sets the volume on Linux by starting the amixer and mpg123 command-line tools
 * through the injected process service. Each operation has its own process field. Before starting
 * a new process, it kills and disposes whatever that field still holds, so a call replaces only
 * the previous call of the same kind.
 */
using IXVONO.Pi.Processing;
using System;
using System.Diagnostics;

namespace IXVONO.Pi.Audio
{
    public class AudioPlayerLinux : IAudioPlayer
    {
        private readonly IProcessService _processService;

        private Process _processVolume;
        private Process _processPlay;
        /// <summary>
        /// Holds the non-blocking playback process. The next PlayAsync call kills it, so background
        /// sounds cut each other off rather than overlap, and a blocking Play leaves it running.
        /// </summary>
        private Process _processPlayAsync;

        public AudioPlayerLinux(IProcessService processService)
        {
            _processService = processService;
        }

        public void SetVolume(int percent)
        {
            // Out-of-range input is clamped, e.g. 150 becomes 100 and -5 becomes 0.
            var prct = Math.Clamp(percent, 0, 100);

            if (_processVolume != null)
            {
                _processVolume.Kill();
                _processVolume.Dispose();
                _processVolume = null;
            }
            _processVolume = _processService.StartProcess("amixer", $"set 'PCM' {prct}% unmute");
            _processVolume.WaitForExit();
        }

        public void Play(string file)
        {
            if (_processPlay != null)
            {
                _processPlay.Kill();
                _processPlay.Dispose();
                _processPlay = null;
            }
            _processPlay = _processService.StartProcess("mpg123", "-q " + file);
            // Blocks the caller until mpg123 has finished the whole file.
            _processPlay.WaitForExit();
        }

        public void PlayAsync(string file)
        {
            if (_processPlayAsync != null)
            {
                _processPlayAsync.Kill();
                _processPlayAsync.Dispose();
                _processPlayAsync = null;
            }
            _processPlayAsync = _processService.StartProcess("mpg123", "-q " + file);
        }
    }
}
