/*
 * Defines the command kinds a light can run and the per-request light state that goes with them.
 * BusylightStatus holds colour strings, sound, timing and the data source and event that asked for
 * the state. Clear resets most of that state and notifies WebSocket clients in the background.
 * ExecuteBusylightCommand reports this status's event next to the event of the highest running
 * priority by broadcasting both as JSON.
 */
using System;
using System.Windows.Media;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using melsaTor.BusylightManager;
using melsaTor.HttpServer;

namespace melsaTor
{
    public enum BusylightCommand
    {
        Light,
        Alert,
        Jingle,
        Pulse,
        Alert2,
        AlertAndReturn,
        ColorWithFlash,
        Blink,
        AlertSpecificTime,
        JingleAndColor
    }
}

namespace melsaTor.BusylightManager
{
    public class BusylightStatus
	{

		/// <summary>
		/// Nullable so that null can mean no command is set; Clear puts it back to null.
		/// </summary>
		public BusylightCommand? ActualBusylightCommand
        {
            get { return _actualBusylightCommand; }
            set
            {
                _actualBusylightCommand = value;
            }
        }

		/// <summary>
		/// Only Clear writes this in the code here, and it sets it to false.
		/// </summary>
		public bool status_set
		{
			get
			{
				return _status_set;
			}
			set
			{
				_status_set = value;
			}
		}

		/// <summary>
		/// Resets colour, sounds, command, event and parameter, but leaves volume, sound length,
		/// repeat steps, flash colour, on and off times, data source and GUI colour as they were.
		/// The WebSocket notification runs on the thread pool and is not awaited, so Clear returns
		/// before clients are told, and an exception there never reaches the caller.
		/// </summary>
		public void Clear()
		{
			status_set = false;
			binarycommand = null;
			ActualBusylightColor = "#000000";
			ActualBusylightSound = 0;
            ActualBusylightJingleSound = 0;
			ActualBusylightCommand = null;
			ActualEventType = String.Empty;
			ActualEventName = String.Empty;
			ActualParameter = String.Empty;
            Task.Run(()=> HttpServer.HttpServer.NotifyWebSocketClient_PriorityChanged());
        }

        public byte[] binarycommand { get; set; } = null;
        public String ActualGUIColor { get; set; } = String.Empty;
        /// <summary>
        /// Colour is kept as text such as "#000000" and is turned into RGB values only by
        /// string2blcolor.
        /// </summary>
        public String ActualBusylightColor { get; set; } = "#000000";
        public Int32 ActualBusylightVolume { get; set; } = 0;
        public Int32 ActualBusylightSound { get; set; } = 0;
        public Int32 ActualBusylightSoundLength { get; set; } = 0;
        public Int32 ActualBusylightJingleSound { get; set; } = 0;
        private BusylightCommand? _actualBusylightCommand = null;
        public byte ActualRepeatSteps { get; set; } = 0;
        public String ActualBusylightFlashColor { get; set; } = "#000000";
        public Int32 ActualBusylightOntime { get; set; } = 0;
        public Int32 ActualBusylightOfftime { get; set; } = 0;
        public String ActualEventType { get; set; } = String.Empty;
        public String ActualEventName { get; set; } = String.Empty;
        public String ActualDataSource { get; set; } = String.Empty;
        public String ActualParameter { get; set; } = String.Empty;

        private Boolean _status_set = false;

        /// <summary>
        /// Parses the string with WPF's ColorConverter, which throws on text it cannot parse, then
        /// takes red, green and blue from the tuple that BusyLight.ConvertFromColorCode returns, in
        /// that order.
        /// </summary>
        internal static Busylight.BusylightColor string2blcolor(string colorstring)
        {
            Busylight.BusylightColor _blcolor = new Busylight.BusylightColor();
            Color _color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(colorstring);
            Tuple<int, int, int> rgbValues = BusyLight.ConvertFromColorCode(_color);
            _blcolor.RedRgbValue = rgbValues.Item1;
            _blcolor.GreenRgbValue = rgbValues.Item2;
            _blcolor.BlueRgbValue = rgbValues.Item3;

            return _blcolor;
        }
        /// <summary>
        /// Fills mycommand from this status and runningcommand from the sender and status of the
        /// highest running priority, serializes both with JavaScriptSerializer, and hands the text
        /// to Win32Helper for broadcast. Command fields left unset, such as action, parameter and
        /// path, go out as null, and deviceindex goes out as -1.
        /// </summary>
        public void ExecuteBusylightCommand()
        {
            // The converted colour is not used; the call is kept because it throws on a colour
            // string that cannot be parsed.
            string2blcolor(ActualBusylightColor);
            Busylight.BusylightHubPresenceResponse status = new  Busylight.BusylightHubPresenceResponse();
            Model.Priority priority = BusylightManager.FindHighestRunningPriority();

            // The sender comes from ActualDataSource here, but from priority.sender for the
            // running command.
            status.mycommand.sender = ActualDataSource;
            status.mycommand.eventtype = ActualEventType;
            status.mycommand.eventname = ActualEventName;

            status.runningcommand.sender = priority.sender;
            status.runningcommand.eventtype = priority.blstatus.ActualEventType;
            status.runningcommand.eventname = priority.blstatus.ActualEventName;
            var returnMsg = new JavaScriptSerializer().Serialize(status);

            Win32Helper.BroadCastTokuandoSDK(returnMsg);
        }
	}
}
