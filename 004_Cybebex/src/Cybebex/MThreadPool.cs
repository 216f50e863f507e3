/*
 * Runs delegates as tasks and tracks each run under a fresh GUID in three dictionaries (stopwatch,
 * one-shot timer and thread), all guarded by stopwatchsync. Start registers the entries and arms
 * the timer. Stop or Error removes them and logs the elapsed seconds. If neither happens before
 * the timeout, doTimeOut disposes the timer, aborts the registered thread and drops the stopwatch.
 * QueueUserWorkItem runs the work on TaskScheduler.Current and QueueUserWorkItem2 on the caller's
 * synchronization context; in both, every run ends with Stop, even after Error.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Diagnostics;

namespace Cybebex
{
    public static class MThreadPool
    {
        /// <summary>
        /// Entries for one run share a uid key across all three dictionaries; a run counts as live
        /// while its stopwatch entry exists.
        /// </summary>
        static Dictionary<string, Stopwatch> stopwatches = new Dictionary<string, Stopwatch>();
        static Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
        static Dictionary<string, Thread> threads = new Dictionary<string, Thread>();
        /// <summary>
        /// Single lock guarding all three dictionaries; each helper below takes it on its own
        /// rather than relying on the caller.
        /// </summary>
        static object stopwatchsync = new object();

        /// <summary>
        /// Timer callback, run on a thread-pool thread once the timeout elapses; state is the uid
        /// given to the Timer in Start. Each cleanup step has its own try, so a failure in one does
        /// not skip the others.
        /// </summary>
        private static void doTimeOut(object state)
        {
            var uid = (string)state;

            Logging.WriteLogEntry("MThreadPool doTimeOut for " + uid);
            try
            {
                disposeTimer(uid);
            }
            catch (Exception)
            {
            }
            try
            {
                // abortThread removes the thread entry before aborting, so a later Stop finds no
                // thread to remove.
                abortThread(uid);
            }
            catch (Exception)
            {
            }
            try
            {
                disposeStopWatch(uid);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Drops only the dictionary entry and leaves the thread running. Dictionary.Remove returns
        /// false for a missing uid, so a second call has no further effect, while a null uid throws
        /// ArgumentNullException, which is logged.
        /// </summary>
        private static void disposeThreadItem(string uid)
        {
            lock (stopwatchsync)
            {
                try
                {
                    threads.Remove(uid);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "disposeThreadItem");
                }
            }
        }
        /// <summary>
        /// Stopwatch counterpart of disposeThreadItem; the stopwatch itself is not stopped here.
        /// </summary>
        private static void disposeStopWatch(string uid)
        {
            lock (stopwatchsync)
            {
                try
                {
                    stopwatches.Remove(uid);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "disposeStopWatch");
                }
            }
        }
        /// <summary>
        /// Removes the entry before disposing, so the timer cannot be found again; disposing stops
        /// any callback not yet started. A missing uid changes nothing.
        /// </summary>
        private static void disposeTimer(string uid)
        {
            lock (stopwatchsync)
            {
                Timer timer = null;
                if (timers.TryGetValue(uid, out timer))
                {
                    timers.Remove(uid);
                    if (timer != null)
                    {
                        timer.Dispose();
                    }
                }
                else
                {
                    string notfound = uid + " Not found";
                }
            }
        }
        /// <summary>
        /// Removes and aborts the thread registered under uid; entries registered with a null
        /// thread are only removed. Exceptions, including any from Abort, are logged rather than
        /// thrown.
        /// </summary>
        private static void abortThread(string uid)
        {
            lock (stopwatchsync)
            {
                Thread thread = null;
                try
                {
                    if (threads.TryGetValue(uid, out thread))
                    {
                        threads.Remove(uid);
                        if (thread != null)
                        {
                            thread.Abort();
                        }
                    }
                    else
                    {
                        string notfound = uid + " Not found";
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "abortThread");
                }
            }
        }
        /// <summary>
        /// Registers a run under uid and arms a one-shot timer: dueTime is timeout milliseconds and
        /// the period is Timeout.Infinite, so doTimeOut fires once, after 50 seconds by default.
        /// Dictionary.Add throws ArgumentException if uid is already present, so each run needs a
        /// fresh uid.
        /// </summary>
        public static void Start(Thread thread, string threadname, string uid, string fromwho, int timeout = 50000)
        {
            Logging.WriteLogEntry("MThreadPool Start " + threadname + " " + uid + " " + fromwho);
            // All three entries are added under one lock, so a timer that fires at once still
            // waits here and then finds every entry.
            lock (stopwatchsync)
            {
                // Counts stopwatches, that is, runs started and not yet stopped.
                Logging.WriteLogEntry("MThreadPool Start Current MThreadPool workers: " + stopwatches.Count.ToString());
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                stopwatches.Add(uid, stopwatch);

                Timer timer = new Timer(new TimerCallback(doTimeOut), uid, timeout, Timeout.Infinite);
                timers.Add(uid, timer);

                threads.Add(uid, thread);
            }
        }
        /// <summary>
        /// Ends a run: reads and removes the stopwatch under the lock, then cancels the timeout and
        /// drops the thread entry, each under its own lock. If doTimeOut or an earlier Error
        /// already removed the stopwatch, the log shows "uid Not found" in place of a time.
        /// </summary>
        public static void Stop(string threadname, string uid, string fromwho)
        {
            string elapsed = string.Empty;
            lock (stopwatchsync)
            {
                Stopwatch stopwatch = null;
                if (stopwatches.TryGetValue(uid, out stopwatch))
                {
                    // Elapsed seconds as a double, formatted in the current culture; a run of one
                    // and a half seconds logs 1.5.
                    elapsed = stopwatch.Elapsed.TotalSeconds.ToString();
                    stopwatch.Stop();
                    stopwatches.Remove(uid);
                }
                else
                {
                    elapsed = uid + " Not found";
                }
            }

            // Disposing the timer here keeps a late timeout from aborting a thread that has
            // finished its work, unless the callback is already running.
            disposeTimer(uid);
            disposeThreadItem(uid);

            Logging.WriteLogEntry("MThreadPool Stop " + threadname + " " + uid + " " + fromwho + " time:" + elapsed);
        }
        /// <summary>
        /// Same cleanup as Stop, but logs the exception with the timing. In both task bodies Stop
        /// follows Error, so that second call logs "Not found".
        /// </summary>
        public static void Error(Exception ex, string threadname, string uid, string fromwho)
        {
            string elapsed = string.Empty;
            lock (stopwatchsync)
            {
                Stopwatch stopwatch = null;
                if (stopwatches.TryGetValue(uid, out stopwatch))
                {
                    elapsed = stopwatch.Elapsed.TotalSeconds.ToString();
                    stopwatch.Stop();
                    stopwatches.Remove(uid);
                }
                else
                {
                    elapsed = uid + " Not found";
                }
            }
            disposeTimer(uid);
            disposeThreadItem(uid);

            Logging.WriteLogEntry(ex, "MThreadPool Error " + threadname + " " + uid + " " + fromwho + " time:" + elapsed);
        }
        /// <summary>
        /// AsyncCallback for a delegate started with BeginInvoke. AsyncState must be the Action
        /// itself, otherwise the cast throws before the try. EndInvoke rethrows any exception from
        /// the work, which is logged here rather than passed on.
        /// </summary>
        public static void WorkItemFinished(IAsyncResult result)
        {
            Action delegat = (Action)result.AsyncState;

            Logging.WriteLogEntry("MThreadPool. WorkItemFinished CompletedSynchronously " + result.CompletedSynchronously.ToString());
            Logging.WriteLogEntry("MThreadPool. WorkItemFinished IsCompleted " + result.IsCompleted.ToString());

            // This second log line appears only when the result is not completed.
            if (!result.IsCompleted)
            {
                Logging.WriteLogEntry("MThreadPool. WorkItemFinished IsCompleted " + result.IsCompleted.ToString());
            }
            try
            {
                delegat.EndInvoke(result);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "MThreadPool. WorkItemFinished Exception");
            }
        }
        /// <summary>
        /// Logs the caller's thread state, then starts a Task on TaskScheduler.Current and returns
        /// true at once without waiting. Any exception from deleg is caught inside the task.
        /// </summary>
        public static bool QueueUserWorkItem(Action deleg, string fromwho, int Timeout = 50000)
        {
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem " + fromwho);
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem " + fromwho + " CurrentThread IsAlive: " + Thread.CurrentThread.IsAlive.ToString());
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem " + fromwho + " CurrentThread IsBackground: " + Thread.CurrentThread.IsBackground.ToString());
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem " + fromwho + " CurrentThread threadname: " + Thread.CurrentThread.Name + "(" + Thread.CurrentThread.ManagedThreadId + ")");
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem " + fromwho + " CurrentThread ThreadState: " + Thread.CurrentThread.ThreadState);

            // Inside the task, the worker thread registers itself under a new GUID so that a
            // timeout can abort it. Thread.Name is often null on pool threads, which gives names
            // such as "(12)".
            var task = new Task(() =>
            {
                int threadid = Thread.CurrentThread.ManagedThreadId;
                string threadname = Thread.CurrentThread.Name + "(" + threadid.ToString() + ")";
                string uid = Guid.NewGuid().ToString();

                // Timeout here is the int parameter, which hides the System.Threading.Timeout
                // class inside this method.
                MThreadPool.Start(Thread.CurrentThread, threadname, uid, fromwho, Timeout);

                Logging.WriteLogEntry("MThreadPool.Task " + fromwho + " CurrentThread IsAlive: " + Thread.CurrentThread.IsAlive.ToString());
                Logging.WriteLogEntry("MThreadPool.Task " + fromwho + " CurrentThread IsBackground: " + Thread.CurrentThread.IsBackground.ToString());
                Logging.WriteLogEntry("MThreadPool.Task " + fromwho + " CurrentThread threadname: " + Thread.CurrentThread.Name + "(" + Thread.CurrentThread.ManagedThreadId + ")");
                Logging.WriteLogEntry("MThreadPool.Task " + fromwho + " CurrentThread ThreadState: " + Thread.CurrentThread.ThreadState);
                Logging.WriteLogEntry("MThreadPool.Task " + fromwho + " Task.CurrentId: " + Task.CurrentId);

                try
                {
                    deleg.Invoke();
                }
                catch (Exception ex)
                {
                    MThreadPool.Error(ex, threadname, uid, fromwho);
                }
                // Runs after the catch, so Stop follows both success and failure.
                MThreadPool.Stop(threadname, uid, fromwho);
            });
            task.Start();

            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem " + fromwho + " task.Start() Done");
            return true;
        }
        /// <summary>
        /// Like QueueUserWorkItem, but the work is scheduled on the caller's synchronization
        /// context and the Task is returned. FromCurrentSynchronizationContext throws if the
        /// calling thread has no context. When called from the UI thread, deleg runs on that
        /// thread, so no thread is registered and a timeout only cleans up the entries.
        /// </summary>
        public static Task QueueUserWorkItem2(Action deleg, string fromwho, int Timeout = 50000)
        {
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem2 " + fromwho);
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem2 " + fromwho + " CurrentThread IsAlive: " + Thread.CurrentThread.IsAlive.ToString());
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem2 " + fromwho + " CurrentThread IsBackground: " + Thread.CurrentThread.IsBackground.ToString());
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem2 " + fromwho + " CurrentThread threadname: " + Thread.CurrentThread.Name + "(" + Thread.CurrentThread.ManagedThreadId + ")");
            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem2 " + fromwho + " CurrentThread ThreadState: " + Thread.CurrentThread.ThreadState);

            var task = Task.Factory.StartNew(() =>
            {
                int threadid = Thread.CurrentThread.ManagedThreadId;
                string threadname = Thread.CurrentThread.Name + "(" + threadid.ToString() + ")";
                // A new GUID per run keeps Start's Dictionary.Add calls from colliding with runs
                // still registered.
                string uid = Guid.NewGuid().ToString();

                MThreadPool.Start(null, threadname, uid, fromwho, Timeout);

                Logging.WriteLogEntry("MThreadPool QueueUserWorkItem2.Task " + fromwho + " CurrentThread IsAlive: " + Thread.CurrentThread.IsAlive.ToString());
                Logging.WriteLogEntry("MThreadPool QueueUserWorkItem2.Task " + fromwho + " CurrentThread IsBackground: " + Thread.CurrentThread.IsBackground.ToString());
                Logging.WriteLogEntry("MThreadPool QueueUserWorkItem2.Task " + fromwho + " CurrentThread threadname: " + Thread.CurrentThread.Name + "(" + Thread.CurrentThread.ManagedThreadId + ")");
                Logging.WriteLogEntry("MThreadPool QueueUserWorkItem2.Task " + fromwho + " CurrentThread ThreadState: " + Thread.CurrentThread.ThreadState);
                Logging.WriteLogEntry("MThreadPool QueueUserWorkItem2.Task " + fromwho + " Task.CurrentId: " + Task.CurrentId);

                try
                {
                    deleg.Invoke();
                }
                catch (Exception ex)
                {
                    MThreadPool.Error(ex, threadname, uid, fromwho);
                }
                MThreadPool.Stop(threadname, uid, fromwho);
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());

            Logging.WriteLogEntry("MThreadPool.QueueUserWorkItem2 " + fromwho + " task.Start() Done");
            // The Task is already scheduled. Waiting on it returns after deleg and Stop, and
            // deleg's exceptions do not fault it because they are caught inside.
            return task;
        }
    }
}
