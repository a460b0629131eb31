/*
 * Parameters for an alert2 command: colour, sound clip, volume and repeat steps.
 */
namespace Busylight
{
	internal class BusylightHubAlert2Parameter
	{
		public byte repeatsteps { get; set; }
		public BusylightColor color { get; set; }
		public BusylightSoundClip clip { get; set; }
		public BusylightVolume volume { get; set; }
	}
}
