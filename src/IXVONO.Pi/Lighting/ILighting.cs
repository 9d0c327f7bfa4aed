/*
 * Lighting contract: brightness level, off, on for a capture countdown or for a whole session,
 * shutdown, and settings updates.
 */
namespace IXVONO.Pi.Lighting
{
    public interface ILighting
    {
        void SetBrightness(double amount);

        void TurnOff();

        void TurnOnForCapture(int countDownSecond);

        void TurnOnForSession();

        void Shutdown();

        void UpdateLightingSettings(LightingSettings settings);

    }
}
