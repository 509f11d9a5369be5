/*
 * Holds static defaults for the whole application: an enabled flag, two timeouts that start at
 * 15000, and a stack of pending operation strings.
 */
using System.Collections.Generic;

    internal static partial class AppSettings
    {
        private static bool isEnabled = true;
        private static int requestTimeout = 15000;
        private static int readWriteTimeout = 15000;
        private static Stack<string> pendingOperations = new Stack<string>();
    }
