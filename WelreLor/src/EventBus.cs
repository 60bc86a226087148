/*
 * PostEvent hands any object synchronously to every EventPosted subscriber on the calling thread,
 * through the single shared Instance. RxTxEvent is one such payload, carrying bytes received or
 * sent.
 */
using System;

namespace TORLERIOCommon
{
    public class EventBus
    {
        private static readonly EventBus instance = new EventBus();

        public static EventBus Instance
        {
            get { return instance; }
        }

        public event Action<object> EventPosted;

        public void PostEvent(object e)
        {
            // Reading the delegate into a local first means a handler removed on another thread
            // after the null check cannot cause a NullReferenceException.
            Action<object> handler = EventPosted;
            if (handler != null)
                handler(e);
        }
    }
}

namespace TORLERIOCommon.Events
{
    public class RxTxEvent
    {
        public enum TransmitType { RX, TX }

        public TransmitType Type { get; private set; }

        public byte[] Data { get; private set; }

        public RxTxEvent(TransmitType type, byte[] data)
        {
            Type = type;
            Data = data;
        }
    }
}
