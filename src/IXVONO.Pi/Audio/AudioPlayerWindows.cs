/*
 * Implements the audio player with empty methods, so volume and playback calls return at once and
 * play nothing. The process service is stored but not used.
 */
using IXVONO.Pi.Processing;

namespace IXVONO.Pi.Audio
{
    public class AudioPlayerWindows : IAudioPlayer
    {
        private readonly IProcessService _processService;

        public AudioPlayerWindows(IProcessService processService)
        {
            _processService = processService;
        }

        public void SetVolume(int percent)
        {
        }

        public void Play(string file)
        {
        }

        public void PlayAsync(string file)
        {
        }
    }
}
