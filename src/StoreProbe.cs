/*
 * Builds a byte store and checks it with a write, read-back and clear round trip, falling back to
 * an EmptyByteStore when the check fails or construction throws. CreateStore calls TryCreateStore,
 * which calls Verify.
 */
using System;
using System.Windows.Forms;

internal static class StoreProbe
{
    public static IByteStore CreateStore()
    {
        // A null from either rejection path is replaced here, so callers never receive null.
        return TryCreateStore() ?? new EmptyByteStore();
    }

    private static IByteStore TryCreateStore()
    {
        try
        {
            ByteStore store = new ByteStore();
            if (!Verify(store))
            {
                // The rejected store is not returned, so it is disposed here.
                store.Dispose();
                return null;
            }

            return store;
        }
        catch (Exception ex) when (!IsCritical(ex))
        {
            // Only the two thread exceptions named in IsCritical escape this filter.
            return null;
        }
    }

    private static bool IsCritical(Exception exception)
    {
        return exception is System.Threading.ThreadAbortException ||
               exception is System.Threading.ThreadInterruptedException;
    }


    private static bool Verify(IByteStore store)
    {
        // The sample covers zero, a high-bit value and all ones.
        byte[] sample = { 0x00, 0x82, 0xFF };

        for (int i = 0; i < sample.Length; i++)
        {
            byte value = sample[i];
            store.WriteAt(i, ref value);
        }

        // After writing indices 0 to 2, Count must report exactly 3.
        if (store.Count() != sample.Length)
        {
            return false;
        }

        for (int i = 0; i < sample.Length; i++)
        {
            store.ReadAt(i, out byte value);
            if (value != sample[i])
                return false;
        }

        store.Clear();

        if (store.Count() != 0)
            return false;

        return true;
    }
}
