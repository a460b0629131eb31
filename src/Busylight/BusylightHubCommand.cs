/*
 * Request or reply record naming an action, the sender, the event type and name, and a JSON
 * parameter string whose shape depends on the action.
 */
using System;

namespace Busylight
{
    /*
      parameter:
           alert: {"color":{"red":47,"green":105,"blue":208},"clip":1,"volume":7}
           jingle: {"color":{"red":255,"green":255,"blue":255},"clip":2,"volume":3}
           pulse: {"color":{"red":47,"green":105,"blue":208}}
           alert2: {"color":{"red":255,"green":255,"blue":255},"clip":2,"repeatsteps":255,"volume":3}
           alertandreturn: {"clip":1,"repeatsteps":255,"volume":3}
           colorwithflash: {"color":{"red":0,"green":0,"blue":255},"flash":{"red":2,"green":181,"blue":226}}
           blink: {"color":{"red":250,"green":80,"blue":0},"ontime":150,"offtime":100}
    */
    internal class BusylightHubCommand
    {
        /// <summary>
        /// Starts at -1, a value no array index can take, until a device index is set.
        /// </summary>
        public int deviceindex { get; set; } = -1;
		public String action { get; set; }
        public String sender { get; set; }
        public String eventtype { get; set; }
        public String eventname { get; set; }
        /// <summary>
        /// Raw JSON text; the Busylight*Parameter classes mirror its shape for each action.
        /// </summary>
        public String parameter { get; set; }

        public String path { get; set; }
    }
}
