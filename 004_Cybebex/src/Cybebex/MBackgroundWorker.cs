/*
 * Subclasses BackgroundWorker without adding behavior; the constructor only calls the base
 * constructor.
 */
using System.ComponentModel;

namespace Cybebex
{
    public class MBackgroundWorker : BackgroundWorker
    {
        public MBackgroundWorker()
            : base()
        {
        }
    }
}
