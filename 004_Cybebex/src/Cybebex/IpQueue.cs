/*
 * A blocking queue that hands objects from producers to consumers, using the Queue itself as the
 * Monitor lock. AddMessage enqueues and wakes every waiting reader, and GetMessage blocks until an
 * item is present.
 */
using System;
using Cybebex;
using System.Threading;
using System.Collections.Generic;

namespace Cybebex
{
    public class IpQueue
    {
        #region IQUEUE
        /// <summary>
        /// IQUEUE
        /// A simple thread safe queue for an object
        /// </summary>
        public Queue<object> ipqueue;
        public IpQueue()
        {
            ipqueue = new Queue<object>();
        }

        public void AddMessage(object message)
        {
            Monitor.Enter(ipqueue);
            try
            {
                ipqueue.Enqueue(message);
            }
            finally
            {
                // PulseAll runs in finally while the lock is still held, so blocked readers are
                // woken even if Enqueue throws.
                Monitor.PulseAll(ipqueue);
                Monitor.Exit(ipqueue);
            }
        }
        public int NumberInQueue()
        {
            int number = 0;
            if (ipqueue != null)
            { number = ipqueue.Count; }
            return number;

        }

        public object GetMessage()
        {
            object mess = null;
            Monitor.Enter(ipqueue);
            try
            {
                // The loop matters because PulseAll wakes every waiter but only one can take each
                // item, so the rest go back to waiting.
                while (ipqueue.Count == 0)
                    Monitor.Wait(ipqueue);
                mess = ipqueue.Dequeue();
            }
            catch (Exception)
            {

            }
            finally { Monitor.Exit(ipqueue); }

            return mess;


        }
        #endregion
    }
}
