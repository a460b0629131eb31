/*
 * Reply wrapper carrying the connected devices as an array of IBusylightDevice values.
 */
namespace Busylight
{
	internal class BusylightHubDeviceResponse
	{
		public IBusylightDevice[] busylightDevices { get; set; }
	}
}
