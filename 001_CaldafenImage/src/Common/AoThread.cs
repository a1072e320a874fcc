using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Caldafen.Common
{
    /// <summary>
    /// The callback that a worker runs on its owner's thread.
    /// </summary>
    public delegate void AoThreadEventHandler();

    /// <summary>
    /// A worker thread driven by a form. The form starts and stops runs; the worker waits for each
    /// start, reports to the form through the callback and calls Complete at the end of every run.
    /// </summary>
    public class AoThread
    {
        readonly object lock_ = new object();

        Thread thread_;

        AoThreadEventHandler callback_;

        Control owner_;

        int interval_;

        bool startRequested_;

        bool stopRequested_;

        bool terminated_;

        bool isRunning_;

        bool isError_;

        AoException error_;

        // The message from the form to the worker, and the one that goes with the current callback.
        object workerMsg_;

        object mainMsg_;

        /// <param name="interval">How long, in milliseconds, TerminateThread waits for the worker
        /// to end.</param>
        public AoThread([In] string name, [In] ThreadStart body, [In] ThreadPriority priority, [In] int interval,
            [In] AoThreadEventHandler callback, [In] Control owner)
        {
            thread_ = new Thread(body);
            thread_.Name = name;
            thread_.Priority = priority;
            thread_.IsBackground = true;
            interval_ = interval;
            callback_ = callback;
            owner_ = owner;
        }

        public bool IsRunning
        {
            get { lock (lock_) { return isRunning_; } }
        }

        public bool IsError
        {
            get { lock (lock_) { return isError_; } }
        }

        public void Activate()
        {
            thread_.Start();
        }

        /// <summary>
        /// Ends the worker: WaitStart returns false and every wait is released.
        /// </summary>
        public void TerminateThread()
        {
            lock (lock_)
            {
                terminated_ = true;
                Monitor.PulseAll(lock_);
            }
            thread_.Join(interval_);
        }

        public void SetMsg([In] object msg)
        {
            workerMsg_ = msg;
        }

        /// <summary>
        /// On the worker, the message the form set; on the form, the one handed with the callback.
        /// </summary>
        public object GetMsg()
        {
            return Thread.CurrentThread == thread_ ? workerMsg_ : mainMsg_;
        }

        /// <summary>
        /// Starts one run.
        /// </summary>
        public void Start()
        {
            lock (lock_)
            {
                isRunning_ = true;
                isError_ = false;
                error_ = null;
                stopRequested_ = false;
                startRequested_ = true;
                Monitor.PulseAll(lock_);
            }
        }

        /// <summary>
        /// Stops the run and waits until the worker has completed it; the error the worker handed
        /// over is thrown here.
        /// </summary>
        public void Stop()
        {
            AoException error;
            lock (lock_)
            {
                stopRequested_ = true;
                Monitor.PulseAll(lock_);
                while (isRunning_ && !terminated_)
                    Monitor.Wait(lock_);
                error = error_;
                error_ = null;
            }
            if (error != null)
                throw error;
        }

        /// <summary>
        /// Worker side: waits for a start; false once the thread is terminated.
        /// </summary>
        public bool WaitStart()
        {
            lock (lock_)
            {
                while (!startRequested_ && !terminated_)
                    Monitor.Wait(lock_);
                startRequested_ = false;
                return !terminated_;
            }
        }

        /// <summary>
        /// Worker side: whether a stop was asked for, without waiting.
        /// </summary>
        public bool WaitStop()
        {
            lock (lock_)
            {
                return stopRequested_ || terminated_;
            }
        }

        /// <summary>
        /// Worker side: waits until the form stops the run.
        /// </summary>
        public void WaitStopInfinite()
        {
            lock (lock_)
            {
                while (!stopRequested_ && !terminated_)
                    Monitor.Wait(lock_);
            }
        }

        /// <summary>
        /// Worker side: runs the callback on the owner's thread with the message, without waiting.
        /// </summary>
        public void InvokeMain([In] object msg)
        {
            owner_.BeginInvoke((MethodInvoker)delegate
            {
                mainMsg_ = msg;
                callback_();
            });
        }

        /// <summary>
        /// Worker side: hands the error to the form, which gets it from Stop, and waits for that stop.
        /// </summary>
        public void InvokeMainAndWaitInfinite([In] AoException e)
        {
            lock (lock_)
            {
                error_ = e;
                isError_ = true;
            }
            InvokeMain(null);
            WaitStopInfinite();
        }

        /// <summary>
        /// Worker side: the run is over.
        /// </summary>
        public void Complete()
        {
            lock (lock_)
            {
                isRunning_ = false;
                Monitor.PulseAll(lock_);
            }
        }
    }
}
