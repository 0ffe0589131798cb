/*
 * Buffers items in a bounded concurrent queue and hands them out one at a time from a background
 * thread, which raises ItemReadyEvent for each dequeued item. An optional minimum gap makes the
 * thread wait before each item, and NextItemReadyNow can end that wait early. Adds beyond the size
 * limit are dropped, and a queue that stays full for more than three seconds is emptied by the
 * thread. Dispose stops the thread by setting the abort flag, emptying the queue and waking any
 * wait.
 */
using MelroVel.Diagnostic;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace MelroVel.Component
{
    public class DosingQueue<ItemType>
    {
        public delegate void ItemReady(ItemType frame);
        public event ItemReady ItemReadyEvent;

        /// <summary>
        /// Signalled by NextItemReadyNow so the controller's wait before the next item ends before
        /// the minimum gap has passed.
        /// </summary>
        private ManualResetEvent busBusy;
        private ConcurrentQueue<ItemType> itemQueue;
        /// <summary>
        /// Read by the controller thread on every pass; volatile so a set from Dispose is seen
        /// without locking.
        /// </summary>
        private volatile bool queueControllerThreadAbort;
        private Thread queueControllerThread;
        /// <summary>
        /// Start time for measuring a full queue. Each non-full pass of the controller moves it to
        /// now, so fullness is timed from the last pass that saw room; an accepted add resets it to
        /// MinValue, and the next full pass restarts the count from that moment.
        /// </summary>
        private DateTime lastOverflowTimestamp;
        private int _queueTimeout;
        private int _maxSize;

        /// <summary>
        /// The controller thread starts at once. minimumTimeBetweenItems is in milliseconds, and 0
        /// sends items with no wait. Until ItemReadyEvent has a subscriber, items stay in the queue
        /// instead of being dequeued.
        /// </summary>
        public DosingQueue(int maxSize, int minimumTimeBetweenItems = 0)
        {
            itemQueue = new ConcurrentQueue<ItemType>();
            _queueTimeout = minimumTimeBetweenItems;
            _maxSize = maxSize;
            busBusy = new ManualResetEvent(false);
            queueControllerThreadAbort = false;
            queueControllerThread = new Thread(QueueControllerThreadLoop);
            queueControllerThread.Name = "DosingQueueControllerThread";
            queueControllerThread.IsBackground = true;
            queueControllerThread.Start();
        }

        public void Dispose()
        {
            // The flag is set before the queue is emptied and the event signalled, so the woken
            // loop sees it and exits instead of carrying on.
            queueControllerThreadAbort = true;
            DiscardQueue();
            NextItemReadyNow();

            try
            {
                // Not interrupted: NextItemReadyNow wakes its wait and the idle loop sleeps 1 ms,
                // and under Mono an interrupt that reaches a thread as it ends kills the process.
                if (!queueControllerThread.Join(100))
                    queueControllerThread.Abort();
            }
            catch { }
        }

        public void AddItemToQueue(ItemType item)
        {
            // An item arriving while Count is already at _maxSize is dropped with only a console
            // message; the caller is not told.
            if (itemQueue.Count < _maxSize)
            {
                try
                {
                    itemQueue.Enqueue(item);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Failed to enqueue item: " + ex.Message);                      
                }
                lastOverflowTimestamp = DateTime.MinValue;
            }
            else
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " !OVERFLOW - QUEUE FULL!");
        }
        public void DiscardQueue()
        {
            ItemType result;

            // Drains by dequeuing until the queue reports empty.
            while (itemQueue.TryDequeue(out result)) { }

            Console.WriteLine("Queue Discard/Flush");

        }
        public void NextItemReadyNow()
        {
            busBusy.Set();
        }
        public void QueueControllerThreadLoop()
        {
            try
            {
                while (!queueControllerThreadAbort)
                {
                    // The discard below runs once the queue has stayed at _maxSize for over three
                    // seconds, and it removes every item, not just the oldest.
                    if (itemQueue.Count >= _maxSize)
                    {
                        if (lastOverflowTimestamp == DateTime.MinValue)
                            lastOverflowTimestamp = DateTime.Now;

                        //full for 3s? discard queue
                        if ((DateTime.Now - lastOverflowTimestamp).TotalSeconds > 3)
                        {
                            DiscardQueue();
                        }
                    }
                    else
                    {
                        lastOverflowTimestamp = DateTime.Now;
                    }

                    if (itemQueue.Count > 0)
                    {
                        try
                        {
                            // Reset before each wait so that only a signal arriving during this
                            // wait shortens it.
                            busBusy.Reset();

                            if (_queueTimeout > 0)
                                busBusy.WaitOne(_queueTimeout); //Wait for bus to be come available OR periodic wakeup                         

                            ItemType frame;

                            // Count and subscribers are checked again after the wait, because
                            // Dispose or a discard may have emptied the queue meanwhile. Each pass
                            // sends at most one item.
                            if (itemQueue.Count > 0 && ItemReadyEvent != null && itemQueue.TryDequeue(out frame))
                            {
                                //Send out event to single or multi cast destination
                                foreach (ItemReady eventDelegate in ItemReadyEvent.GetInvocationList())
                                {
                                    // Subscribers run in turn on the controller thread. If one
                                    // throws, the rest are skipped for this item, the exception is
                                    // swallowed below, and the item is not put back.
                                    eventDelegate(frame);
                                }

                            }
                        }
                        catch
                        { }
                    }
                    else
                    {
                        //Throttle no-queue loop to prevent tight timing OS lockout situations
                        try
                        {
                            Thread.Sleep(1);
                        }
                        catch { }
                    }
                }
            }
            catch (ThreadAbortException ex)
            { }
        }
    }
}
