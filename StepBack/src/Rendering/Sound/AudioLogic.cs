/*
 * Runs actions on one background loop, marked per thread by IsSoundThread, so callers can hand it
 * work and block until that work finishes. ThreadSafeExecute runs the action inline when already
 * on that loop. Otherwise ExecuteAudioThreadWait starts the loop on first use, enqueues a
 * WaitableAction under pipeLock, and polls its executed flag. The loop takes at most one action
 * per 8 ms pass.
 */
using StepBack.Rendering.Sound;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace StepBack.Rendering.Sound
{
    public class WaitableAction
    {
        public Action act = null;
        /// <summary>
        /// Set by the pipeline loop after the action returns or throws; volatile so the polling
        /// caller sees the write.
        /// </summary>
        public volatile bool executed = false;
        public WaitableAction(Action a)
        {
            act = a;
        }
    }

    public static class AudioLogic
    {
        static bool pipelineEnabled = false;

        private static void Init()
        {
            if (pipelineEnabled)
                return;

            pipelineEnabled = true;

            pipelineThread = new Task(() =>
            {
                Thread.CurrentThread.Name = "AUDIOPIPELINE";
                IsSoundThread = true;
                while (pipelineEnabled)
                {
                    if (pipeline.Count > 0)
                    {
                        WaitableAction action;
                        lock (pipeLock)
                        {
                            action = pipeline.Dequeue();
                        }

                        try
                        {
                            action.act.Invoke();
                        }
                        catch (Exception ex)
                        {
                            _ = new object();
                        }

                        // Marked even when the action threw, so the waiting caller is released
                        // either way.
                        action.executed = true;
                    }

                    Thread.Sleep(8);
                }
            }, TaskCreationOptions.LongRunning);
            pipelineThread.Start();
        }
        static Queue<WaitableAction> pipeline = new Queue<WaitableAction>();
        static Task pipelineThread = null;
        static object pipeLock = new();
        [ThreadStatic]
        public static bool IsSoundThread = false;
        public static void ExecuteAudioThreadWait(Action act)
        {
            if (!pipelineEnabled)
                Init();
            if (act != null)
            {
                WaitableAction wAct = new WaitableAction(act);
                lock (pipeLock)
                {
                    pipeline.Enqueue(wAct);
                }

                timeWaited = 0;
                while (wAct.executed == false)
                {
                    timeWaited += waitTime;
                    Thread.Sleep(waitTime);
                    // With waitTime 10 and maxWaitTime 14490, the wait gives up after 1450 sleeps
                    // (timeWaited 14500) and returns whether or not the action ran.
                    if (timeWaited > maxWaitTime)
                    {
                        break;
                    }
                }
            }
        }
        static int maxWaitTime = 14490;
        static int timeWaited = 0;
        static int waitTime = 10;
        internal static void ThreadSafeExecute(Action a)
        {
            if (IsSoundThread)
                a.Invoke();
            else
                ExecuteAudioThreadWait(a);
        }
    }
}
