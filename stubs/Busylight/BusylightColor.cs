// Stand-in for the busy light's SDK: the light is a device and is not rebuilt here.
namespace Busylight
{
	/// <summary>
	/// A colour as the light takes it: each channel from 0 to 100.
	/// </summary>
	public class BusylightColor
	{
		public int RedRgbValue { get; set; }
		public int GreenRgbValue { get; set; }
		public int BlueRgbValue { get; set; }
	}
}
