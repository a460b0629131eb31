/*
 * Two colours for a colorwithflash command: the main colour and the flash colour.
 */
namespace Busylight
{
	internal class BusylightHubColorWithFlashParameter
	{
		public BusylightColor color { get; set; }
		public BusylightColor flash { get; set; }
	}
}
