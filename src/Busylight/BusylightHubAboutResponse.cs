/*
 * Reply shape describing the program: its name, version, data source names and two feature flags
 * that default to true.
 */
using System;

namespace Busylight
{
	internal class BusylightHubAboutResponse
	{
        public bool WebSocketSupported { get; set; } = true;
        public bool PrioritiesSupported { get; set; } = true;
        public String programname { get; set; }
        public String version { get; set; }
        public String[] datasources { get; set; }
    }

}
