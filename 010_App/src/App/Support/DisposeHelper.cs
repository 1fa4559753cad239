/*
 * Disposes each IDisposable element of a sequence, skipping other elements and null input. An
 * exception from one element's Dispose is swallowed and the loop goes on. An exception from the
 * enumeration itself ends the loop silently.
 */
using System;
using System.Collections;

namespace App.Support
{
    internal sealed class DisposeHelper
    {
        public static void DisposeAll(IEnumerable enumerable)
        {
            if (enumerable == null)
            {
                return;
            }

            try
            {
                foreach (object o in enumerable)
                {
                    try
                    {
                        // Null elements and non-disposable objects give null here and are skipped.
                        IDisposable d = (o as IDisposable);
                        if (d != null)
                        {
                            d.Dispose();
                        }
                    }
                    catch (Exception)
                    {
                        // CR error on disposing IDispose
                    }
                }
            }
            catch (Exception)
            {
                // CR Error in loop or in program logic
            }
        }
    }
}
