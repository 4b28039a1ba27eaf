using System;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Catch and handle the ApplicationException in the lower level code.
    /// </summary>
    /// <param name="ex">the thrown exception</param>
    internal delegate void AppException_Callback(ApplicationException ex);
}
