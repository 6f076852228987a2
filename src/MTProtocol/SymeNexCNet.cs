// The maker's library (SymeNex): CNet's list of objects to dispose of when the application quits (see GopDispose).
using System;

namespace SymeNex
{
    public class CNet
    {
        public static BetterList<IDisposable> dispose_ist = new BetterList<IDisposable>();
    }
}
