// Stand-in for the monitoring host's application context: an in-memory store of the element
// types the add-in registers and the elements its polls report, over the devices of a device file.
using System;
using System.Collections.Generic;
using LANRITOR.PluginManagement.Monitoring.AddInView;

namespace LANRITOR.PluginManagement.Monitoring.Host
{
    public record ManagedElementAttributeType(string Name, int IndexType, int GroupByType, string DataType, int DataTypeSize, string SqlDataType);

    public record ManagedElementType(string Name, int LogicalRelationshipType, Dictionary<Guid, ManagedElementAttributeType> AttributeTypes);

    public class ApplicationContext : IApplicationContext
    {
        private readonly List<Device> _devices;
        private readonly WmiProvider _wmiProvider;

        public ApplicationContext(List<Device> devices)
        {
            _devices = devices;
            _wmiProvider = new WmiProvider(devices);
        }

        public Dictionary<Guid, ManagedElementType> ElementTypes { get; } = new Dictionary<Guid, ManagedElementType>();

        /// <summary>The stored elements, per element type and device.</summary>
        public Dictionary<(Guid TypeGuid, Guid DeviceGuid), List<ManagedElement>> Store { get; } = new Dictionary<(Guid TypeGuid, Guid DeviceGuid), List<ManagedElement>>();

        public void InsertManagedElementType(Guid managedElementTypeGuid, string name, int logicalRelationshipType)
        {
            ElementTypes[managedElementTypeGuid] = new ManagedElementType(name, logicalRelationshipType, new Dictionary<Guid, ManagedElementAttributeType>());
        }

        public void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid, Guid managedElementTypeGuid, string name, int indexType, int groupByType, string dataType, int dataTypeSize, string sqlDataType)
        {
            ElementTypes[managedElementTypeGuid].AttributeTypes[managedElementAttributeTypeGuid] = new ManagedElementAttributeType(name, indexType, groupByType, dataType, dataTypeSize, sqlDataType);
        }

        public bool IsDeviceUp(Guid deviceGuid)
        {
            Device device = _devices.Find(d => d.Guid == deviceGuid);
            return device != null && device.Up;
        }

        public bool IsWmiEnabled(Guid deviceGuid)
        {
            Device device = _devices.Find(d => d.Guid == deviceGuid);
            return device != null && device.WmiEnabled;
        }

        public bool CheckWmi(Guid deviceGuid)
        {
            return IsDeviceUp(deviceGuid) && IsWmiEnabled(deviceGuid);
        }

        public IWmiProvider GetWmiProvider()
        {
            return _wmiProvider;
        }

        /// <summary>
        /// Replaces the stored elements of this type and device. Like a store with no column for
        /// it, it refuses an element of another type or an attribute type not registered for it.
        /// </summary>
        public void SyncronizeManagedElements(Guid managedElementTypeGuid, Guid deviceGuid, List<ManagedElement> managedElements)
        {
            ManagedElementType type = ElementTypes[managedElementTypeGuid];
            foreach (ManagedElement element in managedElements)
            {
                if (element.ManagedElementTypeGuid != managedElementTypeGuid)
                    throw new InvalidOperationException($"Element of type {element.ManagedElementTypeGuid} synced as {type.Name}");
                foreach (ManagedElementAttribute attribute in element.Attributes)
                {
                    if (!type.AttributeTypes.ContainsKey(attribute.ManagedElementAttributeTypeGuid))
                        throw new InvalidOperationException($"{type.Name} has no attribute type {attribute.ManagedElementAttributeTypeGuid} ({attribute.Name})");
                }
            }
            Store[(managedElementTypeGuid, deviceGuid)] = new List<ManagedElement>(managedElements);
        }
    }
}
