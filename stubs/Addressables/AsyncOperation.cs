// Stand-in for the Addressables resource-manager operations (UnityEngine.ResourceManagement); a plain replacement for an asset load in flight.
using System.Collections;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }
}

namespace UnityEngine.ResourceManagement
{
    /// <summary>
    /// An asset load. It is an IEnumerator (MoveNext is !IsDone), so a coroutine can
    /// `yield return` it and wait for the load.
    /// </summary>
    public interface IAsyncOperation<TObject> : IEnumerator
    {
        TObject Result { get; }
        bool IsDone { get; }
        AsyncOperationStatus Status { get; }
        /// <summary>A handler added after the load finished is called at once.</summary>
        event System.Action<IAsyncOperation<TObject>> Completed;
    }

    internal class LoadOperation<TObject> : IAsyncOperation<TObject>
    {
        private System.Action<IAsyncOperation<TObject>> completed;

        public TObject Result { get; private set; }
        public bool IsDone { get; private set; }
        public AsyncOperationStatus Status { get; private set; }

        public event System.Action<IAsyncOperation<TObject>> Completed
        {
            add
            {
                if (IsDone) value(this);
                else completed += value;
            }
            remove { completed -= value; }
        }

        internal void Finish(TObject result, bool succeeded)
        {
            Result = result;
            Status = succeeded ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            IsDone = true;
            System.Action<IAsyncOperation<TObject>> handlers = completed;
            completed = null;
            if (handlers != null) handlers(this);
        }

        public object Current { get { return null; } }

        public bool MoveNext() { return !IsDone; }

        public void Reset() { }
    }
}
