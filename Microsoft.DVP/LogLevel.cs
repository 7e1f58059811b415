/*
 * Log severity levels, ordered from most to least severe.
 */
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Proxies;


namespace Microsoft.DVP
{
    /// <summary>
    /// Error is 1, so Warning, Info and Verbose are 2, 3, 4.
    /// </summary>
    enum LogLevel { Error = 1, Warning, Info, Verbose }
}
