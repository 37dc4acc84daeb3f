// Stand-in for the monitoring host's WMI provider: answers registry reads and WQL queries from
// each device's entry in the device file instead of reaching the Windows device.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace LANRITOR.PluginManagement.Monitoring.Host
{
    public class WmiProvider : IWmiProvider
    {
        private readonly List<Device> _devices;

        public WmiProvider(List<Device> devices)
        {
            _devices = devices;
        }

        /// <summary>The direct subkeys of the key, as written in the device file, or null when there are none.</summary>
        public string[] EnumRegistryKeys(Guid deviceGuid, RegistryHive hive, string keyPath)
        {
            string prefix = hive + @"\" + keyPath + @"\";
            List<string> names = new List<string>();
            foreach (string path in Registry(deviceGuid).Keys)
            {
                if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    continue;
                string name = path.Substring(prefix.Length).Split('\\')[0];
                if (!names.Contains(name, StringComparer.OrdinalIgnoreCase))
                    names.Add(name);
            }
            return names.Count > 0 ? names.ToArray() : null;
        }

        public uint GetDWORDRegistryValue(Guid deviceGuid, RegistryHive hive, string keyPath, string valueName)
        {
            JsonElement value = FindValue(deviceGuid, hive, keyPath, valueName);
            return value.ValueKind == JsonValueKind.Number ? value.GetUInt32() : uint.MaxValue;
        }

        public string GetSZRegistryValue(Guid deviceGuid, RegistryHive hive, string keyPath, string valueName)
        {
            JsonElement value = FindValue(deviceGuid, hive, keyPath, valueName);
            return value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        /// <summary>Runs "SELECT columns FROM class [WHERE condition]" over the device's rows of that class.</summary>
        public AddInView.LANRITORDataSet ExecuteWmiQuery(Guid deviceGuid, string query)
        {
            Match wql = Regex.Match(query, @"^\s*select\s+(.+?)\s+from\s+(\w+)(?:\s+where\s+(.+?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!wql.Success)
                throw new ArgumentException("Not a WQL SELECT query: " + query);
            string[] columns = wql.Groups[1].Value.Split(',').Select(c => c.Trim()).ToArray();
            string className = wql.Groups[2].Value;

            Device device = _devices.Find(d => d.Guid == deviceGuid);
            List<Dictionary<string, JsonElement>> rows = device?.Wmi
                .Where(c => string.Equals(c.Key, className, StringComparison.OrdinalIgnoreCase))
                .SelectMany(c => c.Value).ToList() ?? new List<Dictionary<string, JsonElement>>();

            DataTable instances = new DataTable(className);
            foreach (string property in rows.SelectMany(r => r.Keys))
            {
                if (!instances.Columns.Contains(property))
                    instances.Columns.Add(property);
            }
            foreach (Dictionary<string, JsonElement> row in rows)
            {
                DataRow instance = instances.NewRow();
                foreach (KeyValuePair<string, JsonElement> property in row)
                    instance[property.Key] = property.Value.ToString();
                instances.Rows.Add(instance);
            }

            DataTable result = new DataTable(className);
            foreach (string column in columns)
                result.Columns.Add(column);
            if (rows.Count > 0)
            {
                foreach (DataRow match in instances.Select(wql.Groups[3].Value))
                    result.Rows.Add(columns.Select(c => match[c]).ToArray());
            }
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(result);
            return new AddInView.LANRITORDataSet { DataSetData = dataSet };
        }

        private Dictionary<string, Dictionary<string, JsonElement>> Registry(Guid deviceGuid)
        {
            Device device = _devices.Find(d => d.Guid == deviceGuid);
            return device != null ? device.Registry : new Dictionary<string, Dictionary<string, JsonElement>>();
        }

        /// <summary>Key path and value name match without regard to case, as in the Windows registry.</summary>
        private JsonElement FindValue(Guid deviceGuid, RegistryHive hive, string keyPath, string valueName)
        {
            string path = hive + @"\" + keyPath;
            return Registry(deviceGuid)
                .Where(k => string.Equals(k.Key, path, StringComparison.OrdinalIgnoreCase))
                .SelectMany(k => k.Value)
                .FirstOrDefault(v => string.Equals(v.Key, valueName, StringComparison.OrdinalIgnoreCase)).Value;
        }
    }
}
