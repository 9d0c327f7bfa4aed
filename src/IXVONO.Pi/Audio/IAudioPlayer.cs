/*
 * Audio contract: blocking playback, non-blocking playback of a file, and volume in percent.
 */
namespace IXVONO.Pi.Audio
{
    public interface IAudioPlayer
    {
        void Play(string file);

        void PlayAsync(string file);

        void SetVolume(int percent);
    }
}
