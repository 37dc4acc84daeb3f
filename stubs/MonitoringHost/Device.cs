// Stand-in for the devices that the monitoring host reaches: one entry of the JSON device file,
// with the registry keys and WMI class rows that the host's WMI provider answers from.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace LANRITOR.PluginManagement.Monitoring.Host
{
    public class Device
    {
        public Guid Guid { get; set; }
        public bool Up { get; set; }
        public bool WmiEnabled { get; set; }
        public List<string> Monitors { get; set; } = new List<string>();

        /// <summary>Full key path, hive name first, to value name to value (number: DWORD, string: SZ).</summary>
        public Dictionary<string, Dictionary<string, JsonElement>> Registry { get; set; } = new Dictionary<string, Dictionary<string, JsonElement>>();

        /// <summary>WMI class name to its rows, each a property name to value map.</summary>
        public Dictionary<string, List<Dictionary<string, JsonElement>>> Wmi { get; set; } = new Dictionary<string, List<Dictionary<string, JsonElement>>>();

        public static List<Device> Load(string json)
        {
            return JsonSerializer.Deserialize<List<Device>>(json);
        }
    }
}
