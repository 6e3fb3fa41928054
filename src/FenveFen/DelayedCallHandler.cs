/*
 * Schedules a callback after a delay on either the persistent or the scene-bound coroutine host,
 * and returns the Coroutine so StopDelayedCall can cancel it before it fires.
 */
using UnityEngine;
using System.Collections;

namespace FenveFen
{
    public static class DelayedCallHandler
    {
        public static void LogMessage(string message, bool error = false)
        {
            // Only error messages are logged; all other messages are dropped.
            if (error) Debug.LogError("@ DelayedCallHandler @ " + message);
        }

        public static Coroutine DelayedCall(System.Action callback, float t, bool undestroyable = true)
        {
            if (undestroyable)
                return CoroutineHandler.Start(WaitAndExecute(callback, t));

            return CoroutineHandler.StartOnScene(WaitAndExecute(callback, t));
        }

        static IEnumerator WaitAndExecute(System.Action callback, float t)
        {
            // Turns the delay into an absolute deadline in unscaled time, so the wait ignores
            // Time.timeScale and still ends while the game is paused.
            t += Time.unscaledTime;

            while (Time.unscaledTime < t)
                yield return null;

            callback();
        }

        public static Coroutine DelayedCallScaled(System.Action callback, float t, bool undestroyable = true)
        {
            if (undestroyable)
                return CoroutineHandler.Start(WaitAndExecuteScaled(callback, t));

            return CoroutineHandler.StartOnScene(WaitAndExecuteScaled(callback, t));
        }

        static IEnumerator WaitAndExecuteScaled(System.Action callback, float t)
        {
            // WaitForSeconds follows Time.timeScale, so at a scale of 0 this callback does not
            // fire.
            yield return new WaitForSeconds(t);

            callback();
        }

        public static void StopDelayedCall(Coroutine call)
        {
            CoroutineHandler.Stop(call);
        }

        /// <summary>
        /// Extension callable on any object; unlike the methods above it defaults to scaled time
        /// and the scene-bound host.
        /// </summary>
        public static Coroutine Invoke(this object empty, System.Action callback, float delay, bool ignore_time_scale = false, bool undestroyable = false)
        {
            if (ignore_time_scale)
                return DelayedCall(callback, delay, undestroyable);

            return DelayedCallScaled(callback, delay, undestroyable);
        }
    }
}
