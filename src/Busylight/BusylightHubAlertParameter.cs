/* 
   parameter:{"color":{"red":47,"green":105,"blue":208},"clip":1,"volume":7}
*/
namespace Busylight
{
	/// <summary>
	/// Property names match the keys of the JSON sample above, so each sample key maps onto one
	/// property by name.
	/// </summary>
	internal class BusylightHubAlertParameter
	{
		public BusylightColor color { get; set; }
		public BusylightSoundClip clip { get; set; }
		public BusylightVolume volume { get; set; }
	}
}
