/*
 * Writes a message to the Trace listeners and flushes them at once; the extended object is
 * ignored.
 */
namespace EditableObjects
{
    /// <summary>
    /// extension methods for tracing
    /// </summary>
    public static class ExtensionMethods
    {
        public static void Trace(this object o, string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
            System.Diagnostics.Trace.Flush();
        }
    }
}
