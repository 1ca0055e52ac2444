// Stand-in for the ATV212 drive and the host's parameter model and drive services: the drive's values are
// loaded from a text file of "MDL#..|CFG#..|PRM#..|ATB#.. = value" lines and read and written in memory.
using System.Collections.Generic;
using System.IO;
using ATV212ParameterManager;
using DD.SysDev.Architecture;
using DD.SysDev.Device;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Attributes
{
    public interface IAttribute
    {
        bool AsBoolean();
        string AsString();
        string AsHexString();
        void ChangeFromString(object sender, string text);
    }

    /// <summary>
    /// Holds its value as the text of the drive file.
    /// </summary>
    public class StringAttribute : IAttribute
    {
        private string value;

        public bool AsBoolean()
        {
            return bool.Parse(value);
        }

        public string AsString()
        {
            return value;
        }

        public string AsHexString()
        {
            return int.Parse(value).ToString("X");
        }

        public void ChangeFromString(object sender, string text)
        {
            value = text;
        }
    }

    public class BooleanAttribute : StringAttribute
    {
    }

    public class Int16Attribute : StringAttribute
    {
    }
}

namespace ParametersManager.Valorizations.Parameters
{
    public interface IParameter
    {
        IAttribute GetAttribute(string name);
    }

    /// <summary>
    /// A model, configuration or parameter: its items are keyed by their path segment, such as
    /// "CFG#RAM", "PRM#F400" or "ATB#Value".
    /// </summary>
    public class ParameterNode : IParameter
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public ParameterNode GetConfiguration(string name)
        {
            return Item("CFG#" + name) as ParameterNode;
        }

        public ParameterNode GetSubConfiguration(string name)
        {
            return GetConfiguration(name);
        }

        public IParameter GetParameter(string name)
        {
            return Item("PRM#" + name) as ParameterNode;
        }

        public IAttribute GetAttribute(string name)
        {
            return Item("ATB#" + name) as IAttribute;
        }

        internal object Item(string segment)
        {
            object item;
            items.TryGetValue(segment, out item);
            return item;
        }

        internal object Add(string segment, object item)
        {
            if (!items.ContainsKey(segment))
            {
                items[segment] = item;
            }
            return items[segment];
        }
    }
}

namespace ParametersManager.Architecture
{
    public class ParametersManagerBrick
    {
        private readonly ParameterNode root = new ParameterNode();

        public ParametersManagerBrick(IEnumerable<string> lines)
        {
            foreach (string line in lines)
            {
                int equals = line.IndexOf('=');
                if (equals < 0)
                {
                    continue;
                }
                string[] segments = line.Substring(0, equals).Trim().Split('|');
                ParameterNode node = root;
                for (int i = 0; i < segments.Length - 1; i++)
                {
                    node = (ParameterNode)node.Add(segments[i], new ParameterNode());
                }
                StringAttribute attribute = new StringAttribute();
                attribute.ChangeFromString(this, line.Substring(equals + 1).Trim());
                node.Add(segments[segments.Length - 1], attribute);
            }
        }

        public ParameterNode GetModel(string name)
        {
            return root.Item("MDL#" + name) as ParameterNode;
        }

        /// <summary>
        /// Resolves a "MDL#..|CFG#..|PRM#..|ATB#.." path; null when any part of it is missing.
        /// </summary>
        public IAttribute GetAttribute(string path)
        {
            object item = root;
            foreach (string segment in path.Split('|'))
            {
                ParameterNode node = item as ParameterNode;
                item = node == null ? null : node.Item(segment);
            }
            return item as IAttribute;
        }
    }
}

namespace ATV212ParameterManager
{
    public interface IATV212ParameterManagerPort
    {
        object GetElementByMnemo(string mnemo);
    }
}

namespace DD.SysDev.Architecture
{
    public interface IDeviceBrick
    {
        IDeviceBrick ParentDevice { get; }
        ParametersManagerBrick ParametersManager { get; }
        ProtocolsManager ProtocolsManager { get; }
    }

    public class ProtocolsManager
    {
        /// <summary>
        /// The stand-in drive is reached through no physical protocol.
        /// </summary>
        public string GetWorkingPhysicalProtocol()
        {
            return null;
        }
    }
}

namespace DD.SysDev.Device
{
    /// <summary>
    /// A drive on its own, with no parent device. Its parameters and its extra data (the
    /// Environment model) are the one model loaded from the drive file.
    /// </summary>
    public class DeviceBrick : IDeviceBrick, IATV212ParameterManagerPort
    {
        public DeviceBrick(string driveFile)
        {
            ParametersManager = new ParametersManagerBrick(File.ReadAllLines(driveFile));
            ProtocolsManager = new ProtocolsManager();
        }

        public IDeviceBrick ParentDevice
        {
            get { return null; }
        }

        public ParametersManagerBrick ParametersManager { get; private set; }
        public ProtocolsManager ProtocolsManager { get; private set; }

        public ParametersManagerBrick ExtraDataParametersManager
        {
            get { return ParametersManager; }
        }

        internal bool Online
        {
            get
            {
                IAttribute status = ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value");
                return status != null && status.AsString() == "ONLINE";
            }
        }

        /// <summary>
        /// The drive's parameters by mnemonic, from the RAM configuration.
        /// </summary>
        public object GetElementByMnemo(string mnemo)
        {
            return ParametersManager.GetModel("DeviceParameters").GetConfiguration("RAM").GetParameter(mnemo);
        }
    }
}

namespace ATV212DriveV1Services.Common
{
    /// <summary>
    /// Reads drive parameters; it reaches the drive only through a communication service, which
    /// exists only while the drive is online.
    /// </summary>
    public class TransfertTool
    {
        private readonly DeviceBrick device;

        public TransfertTool(DeviceBrick device)
        {
            this.device = device;
        }

        public DeviceBrick CommunicationService { get; private set; }

        public DeviceBrick GetCommunicationServiceInstance()
        {
            CommunicationService = device.Online ? device : null;
            return CommunicationService;
        }

        public bool ReadParameter(string mnemo, ref ushort value)
        {
            if (CommunicationService == null)
            {
                return false;
            }
            value = ushort.Parse(((IParameter)device.GetElementByMnemo(mnemo)).GetAttribute("Value").AsString());
            return true;
        }

        public void Disconnect()
        {
            CommunicationService = null;
        }
    }
}

namespace ATV212DriveV1Services.Command
{
    /// <summary>
    /// Writes drive parameters over a connection that opens only while the drive is online.
    /// </summary>
    public class ServiceTool
    {
        private readonly DeviceBrick device;
        private bool connected;

        public ServiceTool(DeviceBrick device)
        {
            this.device = device;
        }

        public void Connect()
        {
            connected = device.Online;
        }

        public bool WriteParameter(IParameter parameter, ushort value)
        {
            if (!connected)
            {
                return false;
            }
            parameter.GetAttribute("Value").ChangeFromString(this, value.ToString());
            return true;
        }

        public void Disconnect()
        {
            connected = false;
        }
    }
}
