using System.Threading;

namespace MediaViewer
{
    /// <summary>
    /// Keeps a second copy of the program from starting, through a named mutex that the first
    /// copy holds until Cleanup.
    /// </summary>
    public static class SingleInstance
    {
        private const string MutexName = "MediaViewer.SingleInstance";

        private static Mutex _Mutex;

        /// <summary>
        /// False while another instance holds the mutex.
        /// </summary>
        public static bool InitializeAsFirstInstance()
        {
            bool createdNew;
            Mutex mutex = new Mutex(true, MutexName, out createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                return false;
            }
            _Mutex = mutex;
            return true;
        }

        /// <summary>
        /// Releases the mutex, on the thread that took it, so a later launch can start.
        /// </summary>
        public static void Cleanup()
        {
            if (_Mutex != null)
            {
                _Mutex.ReleaseMutex();
                _Mutex.Dispose();
                _Mutex = null;
            }
        }
    }
}
