/*
 * Adapts a broadcast receiver to a plain callback: every received broadcast runs the handler, and
 * the context and intent are ignored.
 */
using Android.Content;
using System;

namespace Fabric.AndroidOS
{
    public class SimpleBroadcastReceiver : BroadcastReceiver
    {
        private readonly Action _handler;

        public SimpleBroadcastReceiver(Action handler)
        {
            _handler = handler;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            _handler();
        }
    }
}
