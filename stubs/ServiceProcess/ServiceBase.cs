// Stand-in for System.ServiceProcess.ServiceBase on Linux, where there is no Windows Service Control Manager,
// written from icenotify's (016) Service1: Run starts each service (OnStart) and runs them as a console program
// until Ctrl+C, SIGTERM or Stop(); then each running service gets OnStop and is disposed.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceBase : Component
    {
        static readonly List<ServiceBase> s_running = new List<ServiceBase>();
        static readonly ManualResetEventSlim s_stopped = new ManualResetEventSlim(false);

        public string ServiceName { get; set; }

        protected virtual void OnStart(string[] args) { }

        protected virtual void OnStop() { }

        /// <summary>Stops this service (OnStop); Run returns when no service runs any more.</summary>
        public void Stop()
        {
            lock (s_running)
            {
                if (!s_running.Remove(this)) return;
                OnStop();
                if (s_running.Count == 0) s_stopped.Set();
            }
        }

        public static void Run(ServiceBase service) => Run(new[] { service });

        public static void Run(ServiceBase[] services)
        {
            s_stopped.Reset();
            lock (s_running)
            {
                foreach (ServiceBase service in services)
                {
                    service.OnStart(new string[0]);
                    s_running.Add(service);
                }
            }
            Action<PosixSignalContext> stopAll = context =>
            {
                context.Cancel = true;
                foreach (ServiceBase service in services) service.Stop();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, stopAll))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, stopAll))
                s_stopped.Wait();
            foreach (ServiceBase service in services) service.Dispose();
        }
    }
}
