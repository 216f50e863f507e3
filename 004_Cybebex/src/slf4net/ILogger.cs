/*
 * Declares a small internal logging contract with trace, info and warning levels.
 */
using System;

namespace slf4net
{
    internal interface ILogger
    {
        void Trace(Exception ex, string v);
        void Trace(string v);
        void Info(string v);
        void Warn(string v);
    }
}
