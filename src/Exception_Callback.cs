using System;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Catch and handle the Exception in the lower level code.
    /// </summary>
    /// <param name="ex">the thrown exception</param>
    internal delegate void Exception_Callback(Exception ex);
}
