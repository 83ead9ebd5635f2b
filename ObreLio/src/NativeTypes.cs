// Stands for the native C++ types that XmlRpcNative reaches through pointers: the
// Visual C++ 2008 standard library pieces (namespace std) and the XML-RPC client's own types.
// Layouts only, 32-bit: each is sized by the offsets XmlRpcNative uses, and types it only passes on
// or casts to are empty.
using System.Runtime.InteropServices;

namespace std
{
    internal struct AuxAllocator { }

    /// <summary>
    /// Holds the target byte vector at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct BackInserter { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct ByteIteratorBase { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct ByteIteratorRoot { }

    /// <summary>
    /// Container word at offset 0, byte pointer at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ByteVectorConstIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ByteVectorIterator { }

    internal struct KeyCompare { }

    internal struct MapWrapper { }

    internal struct MapWrapperBase { }

    /// <summary>
    /// A std::string: 28 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct NativeString { }

    internal struct ValueAllocator { }

    /// <summary>
    /// Char allocator at offset 8, then the first, last and end pointers at 12, 16 and 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct NativeByteVector { }

    internal struct NativeLocale { }

    internal struct NativeFileStream { }

    internal struct CharAllocator { }

    internal struct NativeInputStream { }

    internal struct NativeIos { }

    internal struct NativeOutputStream
    {
        /// <summary>
        /// The ok flag is the byte at offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct sentry { }
    }

    /// <summary>
    /// The key string at offset 0 and the value at 32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    internal struct NativePair { }

    internal struct PairAllocator { }

    internal struct NativeStreamBuffer { }

    internal struct NativeStringStream { }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct NativeStructMap { }

    /// <summary>
    /// Key compare at offset 8, node allocator at 12, node pointer allocator at 16, pair
    /// allocator at 20, head node at 24 and node count at 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct NativeTree
    {
        /// <summary>
        /// Container word at offset 0, node pointer at 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct iterator { }

        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct const_iterator { }
    }

    /// <summary>
    /// Same layout as NativeByteVector, for 16-byte values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct NativeValueVector { }

    internal struct NodeAllocator { }

    internal struct NodePointerAllocator { }

    internal struct TreeAllocatorBase { }

    internal struct TreeBase
    {
        /// <summary>
        /// Left link at offset 0, parent at 4, right at 8, the pair at 16, then the bytes at 64
        /// and 65; 8-byte aligned for the value's double.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 72)]
        internal struct _Node { }
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct TreeIteratorBase { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct TreeIteratorRoot { }

    internal struct TreeValueBase { }

    internal struct TreeWrapper { }

    internal struct TreeWrapperBase { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct ValueIteratorBase { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct ValueIteratorRoot { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ValueVectorConstIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ValueVectorIterator { }

    internal struct VectorWrapper { }

    internal struct VectorWrapperBase { }

    /// <summary>
    /// Holds the owning container at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Aux_cont { }

    /// <summary>
    /// Its first word is what iterators copy to name their container.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Container_base_aux { }

    internal struct _Different_checked_iterator_base_type_tag { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct _Iterator_base_aux { }

    internal struct _Nonscalar_ptr_iterator_tag { }

    internal struct _Range_checked_iterator_tag { }

    internal struct _Scalar_ptr_iterator_tag { }

    internal struct _Unchanged_checked_iterator_base_type_tag { }

    internal struct _Undefined_move_tag { }

    /// <summary>
    /// Virtual table pointer, message pointer and free flag.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct exception { }

    internal struct forward_iterator_tag { }

    internal struct ios_base { }

    /// <summary>
    /// The exception's 12 bytes, then the message string at 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct logic_error { }

    internal struct random_access_iterator_tag { }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct runtime_error { }
}

/// <summary>
/// Type tag at offset 0, content at offset 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct XmlRpcValue
{
    internal enum Type
    {
        TypeInvalid,
        TypeBoolean,
        TypeInt,
        TypeDouble,
        TypeString,
        TypeDateTime,
        TypeBase64,
        TypeArray,
        TypeStruct
    }

    /// <summary>
    /// Element block at offset 0, element count at 4, allocated slot count at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct ValueArray { }
}

/// <summary>
/// Points at its implementation from offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct XmlRpcClient { }

/// <summary>
/// The flag is the byte at offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct XmlRpcImplementation { }

/// <summary>
/// The message string is its first and only member.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct XmlRpcException { }

/// <summary>
/// The C runtime's broken-down time: nine int fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct tm { }

internal struct base64
{
    /// <summary>
    /// Three data bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 3)]
    internal struct three2four { }
}
