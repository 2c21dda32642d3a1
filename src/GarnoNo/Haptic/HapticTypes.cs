/*
 * Kinds of vibration RubyHapticManager.Haptic takes; every kind plays the same regular vibration.
 */
namespace GarnoNo.Haptic {
	public enum HapticTypes {
		Selection,
		LightImpact,
		MediumImpact,
		HeavyImpact,
		Failure
	}
}
