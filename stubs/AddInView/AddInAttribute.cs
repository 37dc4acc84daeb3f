// Stand-in for System.AddIn's AddInAttribute, which .NET 10 does not ship: it only carries the
// name under which the monitoring host lists the add-in.
using System;

namespace System.AddIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInAttribute : Attribute
    {
        public AddInAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
