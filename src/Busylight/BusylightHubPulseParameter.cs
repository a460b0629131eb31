/*
 * Pulse parameters, holding only the colour to pulse.
 */
namespace Busylight
{
	internal class BusylightHubPulseParameter
	{
		public BusylightColor color { get; set; }
	}
}
