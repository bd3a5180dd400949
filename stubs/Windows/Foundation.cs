// Stand-in for the Windows runtime's Windows.Foundation async operation, as far as the program's
// AsTask adapter uses it: an operation that is already finished when it is handed out.
using System;

namespace Windows.Foundation
{
    /// <summary>State of an async operation.</summary>
    public enum AsyncStatus
    {
        Started,
        Completed,
        Canceled,
        Error,
    }

    /// <summary>Called when an async operation ends.</summary>
    public delegate void AsyncOperationCompletedHandler<TResult>(IAsyncOperation<TResult> asyncInfo, AsyncStatus asyncStatus);

    /// <summary>An async operation with a result.</summary>
    public interface IAsyncOperation<TResult>
    {
        AsyncOperationCompletedHandler<TResult> Completed { get; set; }

        AsyncStatus Status { get; }

        Exception ErrorCode { get; }

        TResult GetResults();
    }

    /// <summary>An operation whose result is known when it is made; Completed is called as soon as it is set.</summary>
    internal sealed class CompletedOperation<TResult> : IAsyncOperation<TResult>
    {
        private readonly TResult result;
        private AsyncOperationCompletedHandler<TResult> completed;

        internal CompletedOperation(TResult result)
        {
            this.result = result;
        }

        public AsyncOperationCompletedHandler<TResult> Completed
        {
            get { return completed; }
            set
            {
                completed = value;
                value?.Invoke(this, Status);
            }
        }

        public AsyncStatus Status
        {
            get { return AsyncStatus.Completed; }
        }

        public Exception ErrorCode
        {
            get { return null; }
        }

        public TResult GetResults()
        {
            return result;
        }
    }
}
