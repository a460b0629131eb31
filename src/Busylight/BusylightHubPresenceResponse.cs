/*
 * Pairs the caller's command with the running one; the constructor creates both so callers can set
 * their fields straight away.
 */
namespace Busylight
{
	internal class BusylightHubPresenceResponse
	{
		public BusylightHubCommand mycommand { get; set; }
		public BusylightHubCommand runningcommand { get; set; }

		internal BusylightHubPresenceResponse()
		{
			mycommand = new BusylightHubCommand();
			runningcommand = new BusylightHubCommand();
		}
	}
}
