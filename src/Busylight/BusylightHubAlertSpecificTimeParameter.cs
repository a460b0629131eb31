/*
 * Holds repeat steps, colour, clip and volume, the same fields as the alert2 parameters.
 */
namespace Busylight
{
	internal class BusylightHubAlertSpecificTimeParameter
	{
		public byte repeatsteps { get; set; }
		public BusylightColor color { get; set; }
		public BusylightSoundClip clip  { get; set; }  
		public BusylightVolume volume  { get; set; }  
	}
}
