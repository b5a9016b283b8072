/*
 * Declares log verbosity levels and a progress callback taking a message and a float.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public enum MB2_LogLevel
    {
        none, error, warn, info, debug, trace
    }

    public delegate void ProgressUpdateDelegate(string msg, float progress);

}
