/*
 * Blink parameters: a colour plus on and off times, each a byte from 0 to 255.
 */
namespace Busylight
{
	internal class BusylightHubBlinkParameter
	{
		public BusylightColor color { get; set; }
		public byte ontime { get; set; }
		public byte offtime { get; set; }
	}
}
