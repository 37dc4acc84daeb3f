// Stand-in for the monitoring host's add-in view contracts: the host program defines these and
// hands an IApplicationContext to the add-in. Only the members the add-in calls are here.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace LANRITOR.PluginManagement.Monitoring
{
    public interface IMonitoringAddIn
    {
        void Initialize(IApplicationContext context);
        IPollingMonitor CreatePollingMonitor(Guid monitoredObjectGuid, string monitorType);
        Version GetVersion();
        string GetPluginTypeName();
        List<string> GetSupportedMonitorTypes();
    }

    public interface IPollingMonitor
    {
        void Poll();
        void Update(Dictionary<string, object> keyValuePairs);
    }

    public interface IApplicationContext
    {
        void InsertManagedElementType(Guid managedElementTypeGuid, string name, int logicalRelationshipType);
        void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid, Guid managedElementTypeGuid, string name, int indexType, int groupByType, string dataType, int dataTypeSize, string sqlDataType);
        bool IsDeviceUp(Guid deviceGuid);
        bool IsWmiEnabled(Guid deviceGuid);
        bool CheckWmi(Guid deviceGuid);
        IWmiProvider GetWmiProvider();
        void SyncronizeManagedElements(Guid managedElementTypeGuid, Guid deviceGuid, List<AddInView.ManagedElement> managedElements);
    }

    public interface IWmiProvider
    {
        string[] EnumRegistryKeys(Guid deviceGuid, RegistryHive hive, string keyPath);
        uint GetDWORDRegistryValue(Guid deviceGuid, RegistryHive hive, string keyPath, string valueName);
        string GetSZRegistryValue(Guid deviceGuid, RegistryHive hive, string keyPath, string valueName);
        AddInView.LANRITORDataSet ExecuteWmiQuery(Guid deviceGuid, string query);
    }
}
