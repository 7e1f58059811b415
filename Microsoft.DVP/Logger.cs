using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace Microsoft.DVP
{
    internal static class Logger
    {
        /// <summary>
        /// Add a new log writer to write log entries to the specified log file.
        /// </summary>
        /// <param name="LogFilePath">Log file path where the new log file will be written</param>
        public static void AddLogfileWriter(string LogFilePath)
        {
            // Each call adds another listener. AutoFlush makes each entry reach the file without
            // an explicit flush.
            Trace.Listeners.Add(new TextWriterTraceListener(LogFilePath));
            Trace.AutoFlush = true;
        }

        /// <summary>
        /// Stop and remove any log writers currently logging.
        /// </summary>
        public static void StopLogWriters()
        {
            // Listeners are collected first because removing them while indexing the collection
            // would shift the indices.
            List<TextWriterTraceListener> l = new List<TextWriterTraceListener>();


            for (int i = 0; i < Trace.Listeners.Count; i++)
            {
                // Exact type match, so derived listeners such as ConsoleTraceListener stay
                // attached.
                if (Trace.Listeners[i].GetType() == typeof(TextWriterTraceListener))
                {
                    l.Add((TextWriterTraceListener)Trace.Listeners[i]);
                }
            }

            foreach (TextWriterTraceListener ttwl in l)
            {
                ttwl.Flush();
                ttwl.Writer.Flush();
                ttwl.Writer.Close();
                ttwl.Writer.Dispose();
                ttwl.Close();
                ttwl.Dispose();
                Trace.Listeners.Remove(ttwl);
            }

        } //StopLogWriters()

        /// <summary>
        /// Write log entries to all log files that are currently being written to.
        /// </summary>
        /// <param name="LogString">Message to write in the log file.</param>
        /// <param name="logLevel">Log level of the entry to be written.</param>
        /// <param name="sourceFilePath">Source file path reporting this entry.  Should be set by the c# compiler to the filename of the calling source file.</param>
        /// <param name="sourceLineNumber">The line number of the code that is performing the logging.  Should be set to the calling code's line number.</param>
        public static void WriteEntry(string LogString, LogLevel logLevel, [CallerFilePath]string sourceFilePath="", [CallerLineNumber]int sourceLineNumber=0 )
        {
            // The location prefix, as in "[Logger.cs:42]", is padded to 30 columns. "[Info]: " has
            // 8 characters and is left-padded to 12, so messages line up.
            Trace.WriteLine(String.Format(Utilities.GetFormatProvider(), "[{0}:{1}]", Path.GetFileName(sourceFilePath), sourceLineNumber).PadRight(30, ' ') + String.Format(Utilities.GetFormatProvider(), "[{0}]: ", logLevel).PadLeft(12, ' ') + LogString);

        } //WriteEntry()


        /// <summary>
        /// Write exception information and stack traces to the log file.  This method will recurse through all inner
        /// exceptions recording exception details and stack traces.
        /// </summary>
        public static void WriteException( Exception ex)
        {
            Trace.WriteLine("************ Exception Information *************\n");
            // Every Indent here is paired with an Unindent, so later entries return to the
            // original level.
            Trace.Indent();
            if ( ex == null )
            {
                Trace.WriteLine("[Exception object is null]");
            }
            else
            {
                _WriteException(ex);
            }
            Trace.Unindent();
            Trace.WriteLine("************************************************\n" );

        }

        private static void _WriteException(Exception ex)
        {
            Trace.WriteLine(String.Format(Utilities.GetFormatProvider(), "Message:  {0}\n", ex.Message));
            Trace.WriteLine(String.Format(Utilities.GetFormatProvider(), "Source:  {0}\n", ex.Source));
            // HResult is printed as hex, so a negative value shows as eight hex digits.
            Trace.WriteLine(String.Format(Utilities.GetFormatProvider(), "HResult: 0x{0:X}\n", ex.HResult));
            
            Trace.WriteLine("Stack:");
            Trace.Indent();
            Trace.Indent();
            if (ex.StackTrace == null)
            {
                Trace.WriteLine("[Stack is unavailable]");
            }
            else
            {
                foreach (string s in ex.StackTrace.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
                {
                    // Trimming removes the trace's own leading spaces, so only Trace.Indent
                    // controls nesting.
                    Trace.WriteLine(s.Trim());
                }
            }
            Trace.Unindent();
            Trace.Unindent();

            if (ex.InnerException != null)
            {
                Trace.WriteLine("There is an inner exception:\n");
                Trace.Indent();
                // Recursion depth equals the length of the inner exception chain; each level is
                // indented one more step.
                _WriteException(ex.InnerException);
                Trace.Unindent();
            }
            
        } //_WriteException


    } //class Logger


}
