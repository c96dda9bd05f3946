// Stand-in for WMI (Windows Management Instrumentation), a host service that is not rebuilt here.
// A query "Select P from C" returns one object whose property P is the environment variable C_P,
// and no object when that variable is unset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> objects = new List<ManagementObject>();
            // Other WQL, such as several properties or a WHERE clause, yields no object here,
            // whereas real WMI evaluates it.
            Match match = Regex.Match(query, @"^\s*select\s+(\w+)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                string property = match.Groups[1].Value;
                string value = Environment.GetEnvironmentVariable(match.Groups[2].Value + "_" + property);
                if (value != null)
                {
                    objects.Add(new ManagementObject(property, value));
                }
            }
            return new ManagementObjectCollection(objects);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject(string property, object value)
        {
            properties[property] = value;
        }

        public object this[string propertyName]
        {
            // An unknown property name throws KeyNotFoundException here; the real indexer throws
            // ManagementException.
            get { return properties[propertyName]; }
        }
    }
}
