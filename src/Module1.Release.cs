using System;

/// <summary>
/// Releases native objects: vectors of three pointers (first, last, end of storage), nodes and
/// msgpack zones. Memory comes from @new or malloc and goes back to the C runtime.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Releases the vector's storage and leaves its three pointers null.
    /// </summary>
    internal static unsafe void aqq(std.an * self)
    {
        delete(*(void **)self);
        ((void **)self)[0] = null;
        ((void **)self)[1] = null;
        ((void **)self)[2] = null;
    }

    internal static unsafe void aic(std.df * self)
    {
        aqq((std.an *)self);
    }

    internal static unsafe void aid(std.dh * self)
    {
        aqq((std.an *)self);
    }

    internal static unsafe void aie(std.dj * self)
    {
        aqq((std.an *)self);
    }

    internal static unsafe void anu(std.ed * self)
    {
        aqq((std.an *)self);
    }

    internal static unsafe void avw(std.ft * self)
    {
        aqq((std.an *)self);
    }

    internal static unsafe void anc(Common.Parameters * self)
    {
        agj((std.al *)self, true, 0);
    }

    internal static unsafe void aun(Common.License.Data * self)
    {
        aqq((std.an *)self);
    }

    /// <summary>
    /// Releases count elements of size bytes at pointer.
    /// </summary>
    internal static unsafe void aez(Int64 pointer, UInt64 count, UInt64 size)
    {
        delete((void *)pointer, count * size);
    }

    /// <summary>
    /// Frees every chunk of the zone, newest first, and clears its pointer.
    /// </summary>
    internal static unsafe void avv(msgpack.v1.zone * zone)
    {
        void * chunk = *(void **)zone;
        while (chunk != null)
        {
            void * previous = *(void **)chunk;
            free(chunk);
            chunk = previous;
        }

        *(void **)zone = null;
    }
}
