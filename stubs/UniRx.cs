// Stand-in for UniRx (Reactive Extensions for Unity): Observable.Timer hands on to System.Reactive,
// on a scheduler that the engine advances by game time each frame.
using System;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return System.Reactive.Linq.Observable.Timer(dueTime, UnityEngine.Engine.Scheduler);
        }
    }
}
