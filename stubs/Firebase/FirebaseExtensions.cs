// Stand-in for the Firebase SDK's task extensions (Firebase.Extensions): a continuation given to
// ContinueWithOnMainThread runs on the main thread, in a later frame.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            return task.ContinueWith(continuation, StandInEngine.MainThread);
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(continuation, StandInEngine.MainThread);
        }
    }
}
