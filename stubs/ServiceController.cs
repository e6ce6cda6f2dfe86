// STAND-IN for the Windows Service Control Manager as System.ServiceProcess.ServiceController shows
// it: Mono's ServiceController is not implemented. Its source is compiled into each project that
// uses it, where it takes the place of the framework's type (warning CS0436). A service runs under
// Debian's mono-service from the calling program's folder: DorlerexBlueTooth is PelveRix.exe there,
// with the lock file <name>.lock beside it. The service runs while the lock file's process lives.
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController
    {
        private readonly string name;

        public ServiceController(string name)
        {
            this.name = name;
        }

        private static string Folder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        private string LockFile
        {
            get { return Path.Combine(Folder, name + ".lock"); }
        }

        public ServiceControllerStatus Status
        {
            get { return ProcessId() > 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        /// <summary>The live process of the lock file, else 0.</summary>
        private int ProcessId()
        {
            try
            {
                int pid = int.Parse(File.ReadAllText(LockFile).Trim());
                string[] stat = File.ReadAllText("/proc/" + pid + "/stat").Split(')');
                return stat[stat.Length - 1].Trim().StartsWith("Z") ? 0 : pid;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>Runs the service, passing the arguments to OnStart, and returns once it runs.</summary>
        public void Start(string[] args)
        {
            if (Status == ServiceControllerStatus.Running)
            {
                throw new InvalidOperationException("An instance of the service " + name + " is already running.");
            }
            // A lock file left by a service process that died keeps mono-service from starting.
            File.Delete(LockFile);
            string program = name == "DorlerexBlueTooth" ? "PelveRix.exe" : name + ".exe";
            ProcessStartInfo start = new ProcessStartInfo("mono-service",
                "-l:\"" + LockFile + "\" -d:\"" + Folder + "\" -n:" + name + " \"" + Path.Combine(Folder, program) + "\" " + string.Join(" ", args));
            start.UseShellExecute = false;
            Process.Start(start).WaitForExit();
            try
            {
                WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
            }
            catch (TimeoutException)
            {
                throw new InvalidOperationException("Cannot start service " + name + ".");
            }
        }

        /// <summary>Asks the service to stop (SIGTERM, which runs OnStop).</summary>
        public void Stop()
        {
            int pid = ProcessId();
            if (pid == 0)
            {
                throw new InvalidOperationException("Cannot stop service " + name + ": it is not running.");
            }
            Process.Start(new ProcessStartInfo("kill", "-TERM " + pid) { UseShellExecute = false }).WaitForExit();
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("Service " + name + " did not reach " + desiredStatus + ".");
                }
                Thread.Sleep(100);
            }
        }
    }
}
