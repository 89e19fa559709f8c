/*
 * Synchronous counterpart of IAsyncRequest: Execute takes the same three handlers but returns an
 * IDisposable.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data
{
  public interface IRequest<TDataObject>
  {
    IDisposable Execute(Action<IEnumerable<TDataObject>> onNext, Action<Exception> onError, Action onCompleted);
  }
}
