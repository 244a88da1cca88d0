/*
 * Runs an action on a new thread and, if asked, blocks until it ends.
 */
using System;
using System.Threading;

public class Background
{
    public static void DoTask(Action task, bool joinThread = false)
    {
        Thread thread = new Thread(task.Invoke);
        thread.Start();
        if (joinThread)
        {
            thread.Join();
        }
    }
}
