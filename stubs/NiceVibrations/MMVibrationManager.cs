// Stand-in for MoreMountains NiceVibrations: records the last haptic asked for.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { HeavyImpact }

    public static class MMVibrationManager
    {
        public static HapticTypes? LastHaptic;
        public static void Haptic(HapticTypes type) => LastHaptic = type;
    }
}
