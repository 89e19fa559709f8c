/*
 * Callback-style request: Execute takes handlers for batches of results, for errors and for
 * completion, and returns a Task to await.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data
{
    public interface IAsyncRequest<TDataObject>
    {
        Task Execute(Action<IEnumerable<TDataObject>> onNext, Action<Exception> onError, Action onCompleted);
    }
}
