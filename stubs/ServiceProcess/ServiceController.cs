// Stand-in for System.ServiceProcess.ServiceController (the Windows service manager), which
// throws NotImplementedException under Mono. It is not the framework's class: it keeps one
// status per service name for the whole process. Every service starts as Running; Stop makes
// it Stopped and Start makes it Running. Only the members the library calls are here, and
// SetFailing, by which a test makes a service refuse Stop and Start.
using System.Collections.Generic;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StopPending = 3,
        Running = 4,
    }

    public class ServiceController : IDisposable
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, ServiceControllerStatus> _statuses = new Dictionary<string, ServiceControllerStatus>();
        private static readonly HashSet<string> _failing = new HashSet<string>();

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        public bool CanStop
        {
            get { return Status == ServiceControllerStatus.Running; }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                lock (_lock)
                {
                    ServiceControllerStatus status;
                    return _statuses.TryGetValue(ServiceName, out status) ? status : ServiceControllerStatus.Running;
                }
            }
        }

        public void Stop()
        {
            SetStatus(ServiceControllerStatus.Stopped);
        }

        public void Start()
        {
            SetStatus(ServiceControllerStatus.Running);
        }

        /// <summary>Blocks until the service has the status.</summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            lock (_lock)
            {
                while (Status != desiredStatus)
                {
                    Monitor.Wait(_lock);
                }
            }
        }

        /// <summary>Makes Stop and Start of the service throw, as the service manager does when the
        /// service does not answer (failing true), or work again (false).</summary>
        public static void SetFailing(string name, bool failing)
        {
            lock (_lock)
            {
                if (failing)
                {
                    _failing.Add(name);
                }
                else
                {
                    _failing.Remove(name);
                }
            }
        }

        public void Dispose()
        {
        }

        private void SetStatus(ServiceControllerStatus status)
        {
            lock (_lock)
            {
                if (_failing.Contains(ServiceName))
                {
                    throw new InvalidOperationException("The service " + ServiceName + " does not answer.");
                }
                _statuses[ServiceName] = status;
                Monitor.PulseAll(_lock);
            }
        }
    }
}
