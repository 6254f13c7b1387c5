using System.Collections.Generic;

namespace Lorvolin.Bus.Asx.Logic.SMRemoteObject
{
    /// <summary>
    /// The progress of a database job that runs without a dialog. In the product the service
    /// manager passes each notice on to its listener; here it runs in-process and keeps the last
    /// notice for a caller to read.
    /// </summary>
    public class RemoteStatus
    {
        private static readonly RemoteStatus _instance = new RemoteStatus();

        private readonly object _lock = new object();
        private int _percent;
        private int _result;
        private List<string> _errorDataList;

        private RemoteStatus()
        {
        }

        public static RemoteStatus Instance
        {
            get { return _instance; }
        }

        /// <summary>The percent of the last notice; 100 ends a job.</summary>
        public int Percent
        {
            get { lock (_lock) { return _percent; } }
        }

        /// <summary>The result code of the last notice.</summary>
        public int Result
        {
            get { lock (_lock) { return _result; } }
        }

        /// <summary>The rows that failed, sent with the last notice; null when it had none.</summary>
        public List<string> ErrorDataList
        {
            get { lock (_lock) { return _errorDataList; } }
        }

        public void NoticeStatusChange(int percent, int result, List<string> errorDataList)
        {
            lock (_lock)
            {
                _percent = percent;
                _result = result;
                _errorDataList = errorDataList;
            }
        }
    }
}
