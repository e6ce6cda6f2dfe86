// STAND-IN for the 32feet.NET Bluetooth library (InTheHand.Net, .Bluetooth, .Sockets), which no
// package registry serves here, and for the radio and the phones in range, which this machine lacks.
// Only the members the program calls. The radio and the phones are read from the plain text file
// BlueToothRadio.txt in the program's folder, one entry a line, fields separated by commas:
//   radio,<12 hex digit address>,<name>,<stack such as Microsoft>
//   phone,<12 hex digit address>,<name>,<device class such as CellPhone>,<accept|reject|timeout>
// No file, or no radio line, means no radio. A push to a phone that accepts writes the file into
// BlueToothInbox/<phone address>/ beside the program; a phone not in the file is out of range.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        private readonly string address;

        public BluetoothAddress(string address)
        {
            this.address = address.Replace(":", "").ToUpperInvariant();
        }

        public override string ToString()
        {
            return address;
        }
    }

    /// <summary>OBEX response codes (OBEX specification), with the Final bit.</summary>
    public enum ObexStatusCode
    {
        OK = 0x20,
        BadRequest = 0x40,
        Forbidden = 0x43,
        RequestTimeout = 0x48,
        Final = 0x80,
    }

    public class ObexWebRequest : WebRequest
    {
        private readonly Uri uri;
        private byte[] content = new byte[0];

        public ObexWebRequest(Uri requestUri)
        {
            uri = requestUri;
        }

        public void ReadFile(string fileName)
        {
            content = File.ReadAllBytes(fileName);
        }

        /// <summary>Pushes the content to the phone named by the URI's host.</summary>
        public override WebResponse GetResponse()
        {
            string address = uri.Host.ToUpperInvariant();
            BluetoothDeviceInfo phone = BluetoothRadioFile.Phones().FirstOrDefault(p => p.DeviceAddress.ToString() == address);
            if (BluetoothRadio.PrimaryRadio == null || phone == null)
            {
                throw new WebException("The device " + address + " is out of range.", WebExceptionStatus.ConnectFailure);
            }
            switch (phone.Answer)
            {
                case "accept":
                    string inbox = Path.Combine(BluetoothRadioFile.Folder, "BlueToothInbox", address);
                    Directory.CreateDirectory(inbox);
                    File.WriteAllBytes(Path.Combine(inbox, Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/'))), content);
                    return new ObexWebResponse(ObexStatusCode.OK | ObexStatusCode.Final);
                case "reject":
                    return new ObexWebResponse(ObexStatusCode.Forbidden | ObexStatusCode.Final);
                case "timeout":
                    return new ObexWebResponse(ObexStatusCode.RequestTimeout | ObexStatusCode.Final);
                default:
                    return new ObexWebResponse(ObexStatusCode.BadRequest | ObexStatusCode.Final);
            }
        }
    }

    public class ObexWebResponse : WebResponse
    {
        public ObexWebResponse(ObexStatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public ObexStatusCode StatusCode { get; }

        public override void Close()
        {
        }
    }

    /// <summary>Reads the radio file.</summary>
    internal static class BluetoothRadioFile
    {
        public static string Folder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string[][] Lines(string kind)
        {
            string path = Path.Combine(Folder, "BlueToothRadio.txt");
            if (!File.Exists(path))
            {
                return new string[0][];
            }
            return File.ReadAllLines(path)
                .Select(line => line.Split(',').Select(field => field.Trim()).ToArray())
                .Where(fields => fields[0] == kind)
                .ToArray();
        }

        public static BluetoothDeviceInfo[] Phones()
        {
            return Lines("phone").Where(f => f.Length >= 5)
                .Select(f => new BluetoothDeviceInfo(new BluetoothAddress(f[1]), f[2], ParseClass(f[3]), f[4].ToLowerInvariant()))
                .ToArray();
        }

        public static DeviceClass ParseClass(string name)
        {
            DeviceClass device;
            return Enum.TryParse(name, true, out device) ? device : DeviceClass.Uncategorized;
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    /// <summary>Major and minor device classes (Bluetooth assigned numbers).</summary>
    public enum DeviceClass
    {
        Uncategorized = 0x1F00,
        DesktopComputer = 0x104,
        LaptopComputer = 0x10C,
        PdaComputer = 0x114,
        CellPhone = 0x204,
        SmartPhone = 0x20C,
    }

    public enum RadioMode
    {
        PowerOff,
        Connectable,
        Discoverable,
    }

    public enum HardwareStatus
    {
        Unknown,
        Running,
    }

    public enum Manufacturer
    {
        Unknown,
        Microsoft,
        Widcomm,
        Toshiba,
        Bluesoleil,
    }

    public class ClassOfDevice
    {
        public ClassOfDevice(DeviceClass device)
        {
            Device = device;
        }

        public DeviceClass Device { get; }

        public override string ToString()
        {
            return ((int)Device).ToString("X");
        }
    }

    public class BluetoothRadio
    {
        private BluetoothRadio(string[] fields)
        {
            LocalAddress = new BluetoothAddress(fields[1]);
            Name = fields.Length > 2 ? fields[2] : "";
            Manufacturer stack;
            SoftwareManufacturer = fields.Length > 3 && Enum.TryParse(fields[3], true, out stack) ? stack : Manufacturer.Unknown;
        }

        /// <summary>The radio of the file's radio line, or null when there is none.</summary>
        public static BluetoothRadio PrimaryRadio
        {
            get
            {
                string[] fields = BluetoothRadioFile.Lines("radio").FirstOrDefault(f => f.Length >= 2);
                return fields == null ? null : new BluetoothRadio(fields);
            }
        }

        public string Name { get; }
        public int LmpSubversion { get { return 0; } }
        public BluetoothAddress LocalAddress { get; }
        public HardwareStatus HardwareStatus { get { return HardwareStatus.Running; } }
        public Manufacturer SoftwareManufacturer { get; }
        public Manufacturer Manufacturer { get { return Manufacturer.Unknown; } }
        public ClassOfDevice ClassOfDevice { get { return new ClassOfDevice(DeviceClass.DesktopComputer); } }
        public RadioMode Mode { get; set; } = RadioMode.Connectable;
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        internal BluetoothDeviceInfo(BluetoothAddress address, string name, DeviceClass device, string answer)
        {
            DeviceAddress = address;
            DeviceName = name;
            ClassOfDevice = new ClassOfDevice(device);
            Answer = answer;
        }

        public BluetoothAddress DeviceAddress { get; }
        public string DeviceName { get; private set; }
        public ClassOfDevice ClassOfDevice { get; private set; }
        internal string Answer { get; private set; }

        /// <summary>Reads the phone's name and class again.</summary>
        public void Update()
        {
            BluetoothDeviceInfo now = BluetoothRadioFile.Phones().FirstOrDefault(p => p.DeviceAddress.ToString() == DeviceAddress.ToString());
            if (now != null)
            {
                DeviceName = now.DeviceName;
                ClassOfDevice = now.ClassOfDevice;
                Answer = now.Answer;
            }
        }
    }

    public class BluetoothClient
    {
        public TimeSpan InquiryLength { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>An inquiry: lasts InquiryLength and returns at most maxDevices phones in range.</summary>
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            if (BluetoothRadio.PrimaryRadio == null)
            {
                throw new PlatformNotSupportedException("No Bluetooth radio.");
            }
            Thread.Sleep(InquiryLength);
            return BluetoothRadioFile.Phones().Take(maxDevices).ToArray();
        }
    }
}
