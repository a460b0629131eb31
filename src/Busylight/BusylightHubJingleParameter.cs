/*
 * Jingle parameters, like the alert ones but with a jingle clip type.
 */
namespace Busylight
{
	internal class BusylightHubJingleParameter
	{
		public BusylightColor color { get; set; }
		public BusylightJingleClip clip { get; set; }
		public BusylightVolume volume { get; set; }
	}
}
