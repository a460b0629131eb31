// Stand-in for the busy light's SDK: the light is a device and is not rebuilt here.
namespace Busylight
{
	public interface IBusylightDevice
	{
	}

	/// <summary>
	/// The attached light. It drives no hardware: it keeps the colour it was last given.
	/// </summary>
	public class BusylightDevice : IBusylightDevice
	{
		public BusylightColor Color { get; private set; }

		public void Light(BusylightColor color)
		{
			Color = color;
		}
	}
}
