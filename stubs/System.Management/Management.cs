// Stand-in for WMI (System.Management), which Mono does not implement: only the members that
// SovereignDLL's clsFunctions calls. It answers Win32_Processor and Win32_PhysicalMemory from this
// machine's /proc/cpuinfo and /proc/meminfo. On x86 the processor's signature comes from the cpu family,
// model, stepping and flags lines; on Arm, from the CPU implementer, architecture, variant, part and
// revision lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    /// <summary>
    /// A WMI class, by name.
    /// </summary>
    public class ManagementClass
    {
        private string ClassName;

        public ManagementClass(string path)
        {
            ClassName = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(ClassName);
        }
    }

    /// <summary>
    /// A query of the form "select * from ClassName".
    /// </summary>
    public class ObjectQuery
    {
        internal string QueryString;

        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    /// <summary>
    /// Runs an ObjectQuery.
    /// </summary>
    public class ManagementObjectSearcher
    {
        private ObjectQuery Query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            Query = query;
        }

        public ManagementObjectCollection Get()
        {
            string[] words = Query.QueryString.Split(' ');
            return new ManagementObjectCollection(words[words.Length - 1]);
        }
    }

    /// <summary>
    /// The instances of one class, read from this machine.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        /// <summary>
        /// CPUID leaf 1's EDX bits, by their /proc/cpuinfo flag names; "" marks a reserved bit.
        /// </summary>
        private static readonly string[] EdxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov", "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        private List<ManagementObject> Objects = new List<ManagementObject>();

        internal ManagementObjectCollection(string className)
        {
            ManagementObject mo = new ManagementObject();
            if (className == "Win32_Processor")
            {
                mo.Properties.Values["ProcessorId"] = GetProcessorId();
                Objects.Add(mo);
            }
            else if (className == "Win32_PhysicalMemory")
            {
                mo.Properties.Values["Capacity"] = Convert.ToUInt64(ReadField("/proc/meminfo", "MemTotal").Split(' ')[0]) * 1024;
                Objects.Add(mo);
            }
        }

        /// <summary>
        /// The first processor's signature in hex: on x86 as CPUID leaf 1 gives it (EDX features, then EAX),
        /// on Arm as its main ID register (MIDR) holds it.
        /// </summary>
        private static string GetProcessorId()
        {
            if (ReadField("/proc/cpuinfo", "CPU implementer") != "")
            {
                ulong midr = (ReadNumber("CPU implementer") << 24) | (ReadNumber("CPU variant") << 20) | (ReadNumber("CPU architecture") << 16) | (ReadNumber("CPU part") << 4) | ReadNumber("CPU revision");
                return midr.ToString("X16");
            }
            int family = Convert.ToInt32(ReadField("/proc/cpuinfo", "cpu family"));
            int model = Convert.ToInt32(ReadField("/proc/cpuinfo", "model"));
            int stepping = Convert.ToInt32(ReadField("/proc/cpuinfo", "stepping"));
            uint eax = (uint)(stepping | ((model & 0xF) << 4) | ((model >> 4) << 16));
            eax |= family > 15 ? (uint)((15 << 8) | ((family - 15) << 20)) : (uint)(family << 8);
            List<string> flags = new List<string>(ReadField("/proc/cpuinfo", "flags").Split(' '));
            uint edx = 0;
            for (int i = 0; i < EdxFlags.Length; i++)
            {
                if (EdxFlags[i] != "" && flags.Contains(EdxFlags[i]))
                {
                    edx |= 1u << i;
                }
            }
            return edx.ToString("X8") + eax.ToString("X8");
        }

        /// <summary>
        /// A number from /proc/cpuinfo: hex where it begins with "0x", else decimal.
        /// </summary>
        private static ulong ReadNumber(string name)
        {
            string value = ReadField("/proc/cpuinfo", name);
            return value.StartsWith("0x") ? Convert.ToUInt64(value.Substring(2), 16) : Convert.ToUInt64(value);
        }

        /// <summary>
        /// The value of the first "name : value" line with that name.
        /// </summary>
        private static string ReadField(string file, string name)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split(new char[] { ':' }, 2);
                if (parts.Length == 2 && parts[0].Trim() == name)
                {
                    return parts[1].Trim();
                }
            }
            return "";
        }

        public IEnumerator GetEnumerator()
        {
            return Objects.GetEnumerator();
        }
    }

    /// <summary>
    /// One instance and its properties.
    /// </summary>
    public class ManagementObject
    {
        public PropertyDataCollection Properties = new PropertyDataCollection();

        public object GetPropertyValue(string propertyName)
        {
            return Properties[propertyName].Value;
        }
    }

    /// <summary>
    /// An instance's properties, by name.
    /// </summary>
    public class PropertyDataCollection
    {
        internal Dictionary<string, object> Values = new Dictionary<string, object>();

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(Values[propertyName]); }
        }
    }

    /// <summary>
    /// One property's value.
    /// </summary>
    public class PropertyData
    {
        public object Value;

        internal PropertyData(object value)
        {
            Value = value;
        }
    }
}
