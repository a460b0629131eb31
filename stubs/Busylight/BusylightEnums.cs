// Stand-in for the busy light's SDK: the light is a device and is not rebuilt here.
// The hub messages only carry these types; their values travel as plain numbers.
namespace Busylight
{
	public enum BusylightSoundClip
	{
	}

	public enum BusylightVolume
	{
	}

	public enum BusylightJingleClip
	{
	}
}
