/*
 * Wraps Unity's Debug logging in static methods that all carry the Conditional attribute, so every
 * call, with its argument expressions, is compiled out unless the __TALVENOR_LOG__ symbol is
 * defined.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Talvenor
{
    public class StDebug
    {
        /// <summary>
        /// Because of the Conditional attribute, the message expression is not evaluated at all in
        /// builds without the symbol, so it should not contain side effects the game depends on.
        /// </summary>
        [Conditional("__TALVENOR_LOG__")]
        public static void Log(object message)
        {
            Debug.Log(message);
        }

        [Conditional("__TALVENOR_LOG__")]
        public static void Log(object message, Object context)
        {
            Debug.Log(message, context);
        }

        [Conditional("__TALVENOR_LOG__")]
        public static void LogAssertion(object message)
        {
        }

        [Conditional("__TALVENOR_LOG__")]
        public static void LogAssertion(object message, Object context)
        {
        }

        [Conditional("__TALVENOR_LOG__")]
        public static void LogException(object message)
        {
            Debug.LogError(message);
        }

        [Conditional("__TALVENOR_LOG__")]
        public static void LogException(object message, Object context)
        {
            Debug.LogError(message, context);
        }
    }
}
