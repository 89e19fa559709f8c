/*
 * Abstract base for asynchronous connection-state handlers: each subclass implements enter/exit
 * hooks plus connect, invoke, cancel and disconnect, sharing one context object.
 */
using System.Threading.Tasks;

using Fabric.JobClock.Commanding;

namespace Fabric.JobClock.Connecting
{
    internal abstract class InternalState
    {
        /// <summary>
        /// Set once by the constructor; subclasses read it through this protected field.
        /// </summary>
        protected Context _context;

        public abstract Task OnEnter();
        public abstract Task OnExit();

        public abstract Task Cancel();
        public abstract Task Connect();

        public abstract Task<ICommandResponse> Invoke(Command command);

        public abstract Task Disconnect();

        protected InternalState(Context context)
        {
            _context = context;
        }
    }
}
