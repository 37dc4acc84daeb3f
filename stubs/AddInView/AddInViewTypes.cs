// Stand-in for the monitoring host's add-in view data types: plain carriers of what the add-in
// hands to the host, with no logic of their own.
using System;
using System.Collections.Generic;
using System.Data;

namespace LANRITOR.PluginManagement.Monitoring.AddInView
{
    public class ManagedElement
    {
        public Guid ManagedElementTypeGuid { get; set; }
        public Guid ManagedElementGuid { get; set; }
        public DateTime DateDiscovered { get; set; }
        public List<ManagedElementAttribute> Attributes { get; } = new List<ManagedElementAttribute>();
    }

    public class ManagedElementAttribute
    {
        public Guid ManagedElementGuid { get; set; }
        public Guid ManagedElementAttributeTypeGuid { get; set; }
        public string Name { get; set; }
        public object Value { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }

    public class LANRITORDataSet
    {
        public DataSet DataSetData { get; set; }
    }

    public enum LogicalRelationshipType { Normal }

    public enum IndexType { None, Unique }

    public enum GroupByType { None }

    public enum DataTypeSize { Unlimited }
}
