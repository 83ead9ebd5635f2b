/*
 * Gives managed code direct access to native memory laid out as XML-RPC values and the containers
 * behind them, plus P/Invoke bindings into the C runtime, the C++ standard library, WinINet and
 * kernel32. A value is a ValueSize-byte slot with its Type at byte 0 and, at byte 8, either an
 * inline scalar or a pointer to storage it owns; DestroyXmlRpcValueContents releases that storage
 * by type and resets the slot to TypeInvalid. Arrays are a realloc'd block of slots with a size
 * and a capacity counter. Struct maps are trees of string-keyed pairs reached through a head node
 * stored at byte 24. Byte and value vectors keep first, last and end pointers at bytes 12, 16 and
 * 20. Iterators hold a container link at offset 0 and a position at offset 4, failed checks call
 * _invalid_parameter_noinfo, and the many forwarding helpers read the same hard-coded offsets, so
 * a layout change must be made everywhere at once.
 */
using System.Runtime.InteropServices;
using System.Security;
using TreeNode = std.TreeBase._Node;

internal partial class XmlRpcNative
{
    /// <summary>
    /// Byte stride of one value slot, used by the array and vector index arithmetic in this file:
    /// index 3 starts 3 * 16 = 48 bytes into a block. The type at byte 0 and an 8-byte payload at
    /// byte 8 fit exactly inside it.
    /// </summary>
    private const int ValueSize = 16;

    #region Native imports

    /// <summary>
    /// ThisCall passes the first pointer argument as the C++ object, so each target, text or stream
    /// parameter in these member bindings must point at memory laid out as that native object.
    /// Constructors build into caller-supplied storage and return the same pointer.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* ConstructString(std.NativeString* target, std.NativeString* source);

    /// <summary>
    /// Releases what the string owns but not the string object's own storage, which stays with the
    /// caller.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyString(std.NativeString* text);

    /// <summary>
    /// The returned pointer points into the string's own buffer and is valid only until that string
    /// is changed or destroyed.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringCStr(std.NativeString* text);

    /// <summary>
    /// Single-object allocation. Memory from here must go back through delete, not free, and memory
    /// from malloc, realloc or _strdup must not go to delete.
    /// </summary>
    [DllImport("msvcr90.dll", EntryPoint = "??2@YAPAXI@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);

    [DllImport("msvcr90.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* memory);

    /// <summary>
    /// Array form of delete, kept apart from delete because the two forms are not interchangeable.
    /// </summary>
    [DllImport("msvcr90.dll", EntryPoint = "??_V@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* memory);

    [DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* target, std.exception* source);

    [DllImport("msvcr90.dll", EntryPoint = "??1exception@std@@UAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(std.exception* error);

    /// <summary>
    /// Builds a native string from a zero-terminated C string, copying the characters.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@PBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* ConstructString(std.NativeString* target, sbyte* text);

    [DllImport("msvcp90.dll", EntryPoint = "??0locale@std@@QAE@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeLocale* ConstructLocale(std.NativeLocale* target, std.NativeLocale* source);

    /// <summary>
    /// Returns a malloc'd copy, which is why DestroyXmlRpcValueContents releases string payloads
    /// with free rather than delete.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* _strdup(sbyte* text);

    /// <summary>
    /// The runtime's invalid-parameter handler. The iterator and vector checks below call it when a
    /// position or container check fails, and the code after each call carries on as though it had
    /// returned.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int atoi(sbyte* text);

    /// <summary>
    /// The caller's buffer must hold every digit, a sign and the terminator for the chosen radix;
    /// the returned pointer is that buffer.
    /// </summary>
    [DllImport("msvcr90.dll", EntryPoint = "_itoa", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* itoa(int value, sbyte* buffer, int radix);

    /// <summary>
    /// MarshalAs U1 reads the native bool as a single byte. The default four-byte BOOL marshaling
    /// would also pick up three unrelated bytes from the return register.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??$?MDU?$char_traits@D@std@@V?$allocator@D@1@@std@@YA_NABV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@0@0@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool StringLess(std.NativeString* left, std.NativeString* right);

    /// <summary>
    /// Takes the address of a message pointer rather than the pointer itself, matching a
    /// constructor that receives its text by reference.
    /// </summary>
    [DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* target, sbyte** message);

    [DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* target);

    [DllImport("msvcr90.dll", EntryPoint = "?what@exception@std@@UBEPBDXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetExceptionWhat(std.exception* error);

    /// <summary>
    /// Length of a zero-terminated string, not counting the terminator.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?length@?$char_traits@D@std@@SAIPBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetCharTraitsLength(sbyte* text);

    /// <summary>
    /// Takes its argument by pointer because the native function receives it by const reference.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?to_char_type@?$char_traits@D@std@@SADABH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte ToCharType(int* value);

    [DllImport("msvcp90.dll", EntryPoint = "?to_int_type@?$char_traits@D@std@@SAHABD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ToIntType(sbyte* value);

    [DllImport("msvcp90.dll", EntryPoint = "?eq_int_type@?$char_traits@D@std@@SA_NABH0@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IntTypeEquals(int* left, int* right);

    /// <summary>
    /// The sentinel that stream reads and writes return on failure; compare against it with
    /// IntTypeEquals.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?eof@?$char_traits@D@std@@SAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern int GetEof();

    /// <summary>
    /// False once any of the stream's error bits is set.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?good@ios_base@std@@QBE_NXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsStreamGood(std.ios_base* stream);

    [DllImport("msvcp90.dll", EntryPoint = "?flags@ios_base@std@@QBEHXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetStreamFlags(std.ios_base* stream);

    [DllImport("msvcp90.dll", EntryPoint = "?width@ios_base@std@@QBEHXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StreamWidth(std.ios_base* stream);

    /// <summary>
    /// Sets the field width and, like std::ios_base::width, returns the width that was in force
    /// before.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?width@ios_base@std@@QAEHH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StreamWidth(std.ios_base* stream, int width);

    [DllImport("msvcp90.dll", EntryPoint = "??_D?$basic_stringstream@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyStringStream(std.NativeStringStream* stream);

    [DllImport("msvcp90.dll", EntryPoint = "??_D?$basic_ifstream@DU?$char_traits@D@std@@@std@@QAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyFileStream(std.NativeFileStream* stream);

    [DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* ConstructString(std.NativeString* target);

    [DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@PBDI@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* ConstructString(std.NativeString* target, sbyte* text, uint length);

    /// <summary>
    /// Both AppendString overloads append in place and return the target, so calls can be chained.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??Y?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* AppendString(std.NativeString* target, std.NativeString* text);

    [DllImport("msvcp90.dll", EntryPoint = "??Y?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@PBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* AppendString(std.NativeString* target, sbyte* text);

    /// <summary>
    /// Replaces the whole content with a copy of the C string.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??4?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@PBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* AssignString(std.NativeString* target, sbyte* text);

    [DllImport("msvcp90.dll", EntryPoint = "?length@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEIXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetStringLength(std.NativeString* text);

    /// <summary>
    /// Only raises capacity; the length and the characters stay the same.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?reserve@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEXI@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReserveString(std.NativeString* text, uint size);

    /// <summary>
    /// The flag selects whether the stream may throw for the newly set state.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?setstate@?$basic_ios@DU?$char_traits@D@std@@@std@@QAEXH_N@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetStreamState(std.NativeIos* stream, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);

    [DllImport("msvcp90.dll", EntryPoint = "?rdbuf@?$basic_ios@DU?$char_traits@D@std@@@std@@QBEPAV?$basic_streambuf@DU?$char_traits@D@std@@@2@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeStreamBuffer* GetStreamBuffer(std.NativeIos* stream);

    /// <summary>
    /// The int and double overloads format through the stream's locale and flags and return the
    /// stream for chaining.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??6?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV01@H@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeOutputStream* WriteNumber(std.NativeOutputStream* stream, int value);

    [DllImport("msvcp90.dll", EntryPoint = "??6?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV01@N@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeOutputStream* WriteNumber(std.NativeOutputStream* stream, double value);

    /// <summary>
    /// Writes count raw bytes with no formatting and no terminator handling.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?write@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV12@PBDH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeOutputStream* WriteChars(std.NativeOutputStream* stream, sbyte* text, int count);

    [DllImport("msvcp90.dll", EntryPoint = "?flush@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV12@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeOutputStream* FlushStream(std.NativeOutputStream* stream);

    /// <summary>
    /// Reads up to count bytes into the buffer; a short read sets the stream's state, which
    /// IsStreamGood then reports as false.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?read@?$basic_istream@DU?$char_traits@D@std@@@std@@QAEAAV12@PADH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeInputStream* ReadChars(std.NativeInputStream* stream, sbyte* buffer, int count);

    /// <summary>
    /// Constructs the file stream in the caller's storage; whether the open worked shows in the
    /// stream state, not in the returned pointer.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??0?$basic_ifstream@DU?$char_traits@D@std@@@std@@QAE@PBDHH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeFileStream* OpenFileStream(std.NativeFileStream* stream, sbyte* fileName, int mode, int protection, int flags);

    /// <summary>
    /// Like the other constructors, it builds in place; release the object with
    /// DestroyStringStream.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??0?$basic_stringstream@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@H@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeStringStream* ConstructStringStream(std.NativeStringStream* stream, int mode, int flags);

    /// <summary>
    /// Builds a new string holding the stream's text in the result storage. The caller then owns it
    /// and must release it with DestroyString.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?str@?$basic_stringstream@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBE?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@2@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* GetStringStreamText(std.NativeStringStream* stream, std.NativeString* result);

    [DllImport("msvcp90.dll", EntryPoint = "??0?$allocator@D@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.CharAllocator* ConstructCharAllocator(std.CharAllocator* allocator);

    [DllImport("msvcp90.dll", EntryPoint = "?deallocate@?$allocator@D@std@@QAEXPADI@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeallocateChars(std.CharAllocator* allocator, sbyte* memory, uint count);

    /// <summary>
    /// Count is in bytes; pair each block with DeallocateChars using the same count.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?allocate@?$allocator@D@std@@QAEPADI@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* AllocateChars(std.CharAllocator* allocator, uint count);

    /// <summary>
    /// Returns the written character as an int, or the end-of-file value from GetEof when the write
    /// fails.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?sputc@?$basic_streambuf@DU?$char_traits@D@std@@@std@@QAEHD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PutChar(std.NativeStreamBuffer* buffer, sbyte character);

    [DllImport("msvcp90.dll", EntryPoint = "?sputn@?$basic_streambuf@DU?$char_traits@D@std@@@std@@QAEHPBDH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PutChars(std.NativeStreamBuffer* buffer, sbyte* text, int count);

    /// <summary>
    /// Each LockStreamBuffer call needs a matching UnlockStreamBuffer on the same buffer, or the
    /// buffer stays locked.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?_Lock@?$basic_streambuf@DU?$char_traits@D@std@@@std@@UAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LockStreamBuffer(std.NativeStreamBuffer* buffer);

    [DllImport("msvcp90.dll", EntryPoint = "?fill@?$basic_ios@DU?$char_traits@D@std@@@std@@QBEDXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte GetFillChar(std.NativeIos* stream);

    [DllImport("msvcp90.dll", EntryPoint = "?_Unlock@?$basic_streambuf@DU?$char_traits@D@std@@@std@@UAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void UnlockStreamBuffer(std.NativeStreamBuffer* buffer);

    /// <summary>
    /// Returns the stream that is flushed before this one does I/O, or null when there is none.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?tie@?$basic_ios@DU?$char_traits@D@std@@@std@@QBEPAV?$basic_ostream@DU?$char_traits@D@std@@@2@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeOutputStream* GetTiedStream(std.NativeIos* stream);

    /// <summary>
    /// Output suffix step that the stream runs after a formatted write, for example flushing when
    /// unit buffering is on.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?_Osfx@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FinishOutput(std.NativeOutputStream* stream);

    /// <summary>
    /// Upper bound on a byte request; ReserveBuffer compares against it before it allocates.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "?max_size@?$allocator@D@std@@QBEIXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetCharAllocatorMaxSize(std.CharAllocator* allocator);

    /// <summary>
    /// The length argument is in-out: it gives the buffer size and comes back as the size actually
    /// used or needed.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternetQueryOptionA(void* hInternet, uint dwOption, void* lpBuffer, uint* lpdwBufferLength);

    /// <summary>
    /// Frees buffers that FormatMessageA allocated itself when asked to.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalFree(void* hMem);

    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternetCloseHandle(void* hInternet);

    /// <summary>
    /// The A-suffixed WinINet functions take ANSI strings, hence the sbyte* parameters; every
    /// handle they return is closed with InternetCloseHandle.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* InternetOpenA(sbyte* lpszAgent, uint dwAccessType, sbyte* lpszProxy, sbyte* lpszProxyBypass, uint dwFlags);

    /// <summary>
    /// With a null block, realloc behaves like malloc, which is how ResizeValueArray gets the first
    /// block of an empty array. The block may move, so old pointers into it go stale.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* realloc(void* memory, uint size);

    /// <summary>
    /// Headers and body are given as pointer plus length, so neither needs a terminator.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int HttpSendRequestA(void* hRequest, sbyte* lpszHeaders, uint dwHeadersLength, void* lpOptional, uint dwOptionalLength);

    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int HttpAddRequestHeadersA(void* hRequest, sbyte* lpszHeaders, uint dwHeadersLength, uint dwModifiers);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern int toupper(int character);

    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();

    /// <summary>
    /// The accept-types argument is an array of string pointers ended by a null entry.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* HttpOpenRequestA(void* hConnect, sbyte* lpszVerb, sbyte* lpszObjectName, sbyte* lpszVersion, sbyte* lpszReferrer, sbyte** lplpszAcceptTypes, uint dwFlags, uint dwContext);

    /// <summary>
    /// Returns the destination pointer; ResizeValueArray uses it to zero newly added slots.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* destination, int value, uint count);

    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternetSetOptionA(void* hInternet, uint dwOption, void* lpBuffer, uint dwBufferLength);

    /// <summary>
    /// Stores the address of the first character it did not parse through the end argument when
    /// that argument is non-null.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strtol(sbyte* text, sbyte** end, int radix);

    /// <summary>
    /// Reports zero bytes read, with a nonzero result, once the response is exhausted.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternetReadFile(void* hFile, void* lpBuffer, uint dwNumberOfBytesToRead, uint* lpdwNumberOfBytesRead);

    /// <summary>
    /// FormatMessage below forwards here unchanged.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint FormatMessageA(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, sbyte* lpBuffer, uint nSize, sbyte** Arguments);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strchr(sbyte* text, int character);

    /// <summary>
    /// Fills in how many bytes can be read now without blocking.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternetQueryDataAvailable(void* hFile, uint* lpdwNumberOfBytesAvailable, uint dwFlags, uint dwContext);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strstr(sbyte* text, sbyte* search);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* text);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint size);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* memory);

    /// <summary>
    /// The port parameter is 16 bits wide, matching the native declaration.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* InternetConnectA(void* hInternet, sbyte* lpszServerName, ushort nServerPort, sbyte* lpszUserName, sbyte* lpszPassword, uint dwService, uint dwFlags, uint dwContext);

    /// <summary>
    /// Like InternetQueryOptionA, the length is in-out; the index selects among repeated headers.
    /// </summary>
    [DllImport("wininet.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int HttpQueryInfoA(void* hRequest, uint dwInfoLevel, void* lpBuffer, uint* lpdwBufferLength, uint* lpdwIndex);

    [DllImport("msvcp90.dll", EntryPoint = "?uncaught_exception@std@@YA_NXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsExceptionUncaught();

    /// <summary>
    /// Writes left followed by the C string into the result storage, which the caller then owns and
    /// must destroy.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??$?HDU?$char_traits@D@std@@V?$allocator@D@1@@std@@YA?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@0@ABV10@PBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeString* ConcatString(std.NativeString* result, std.NativeString* left, sbyte* right);

    [DllImport("msvcp90.dll", EntryPoint = "??$?6DU?$char_traits@D@std@@V?$allocator@D@1@@std@@YAAAV?$basic_ostream@DU?$char_traits@D@std@@@0@AAV10@ABV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@0@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeOutputStream* WriteString(std.NativeOutputStream* stream, std.NativeString* text);

    /// <summary>
    /// Compares the native string's characters with a zero-terminated C string.
    /// </summary>
    [DllImport("msvcp90.dll", EntryPoint = "??$?8DU?$char_traits@D@std@@V?$allocator@D@1@@std@@YA_NABV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@0@PBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool StringEquals(std.NativeString* left, sbyte* right);

    /// <summary>
    /// Parses a double and stores, through the end argument, the address where parsing stopped.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe double strtod(sbyte* text, sbyte** end);

    /// <summary>
    /// Copies like memmove, so source and destination may overlap, but refuses to copy when count
    /// exceeds destinationSize; the copy helpers below pass count for both.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memmove_s(void* destination, uint destinationSize, void* source, uint count);

    /// <summary>
    /// Returns 0 when the strings match with case ignored; StrEqualsIgnoreCase tests for exactly
    /// that.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _stricmp(sbyte* left, sbyte* right);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* destination, void* source, uint count);

    #endregion

    #region Values

    /// <summary>
    /// The array header's first field is the data block pointer, and slot i starts i * ValueSize
    /// bytes in, so i = 2 gives byte 32. There is no bounds check here; GetArrayValueAt runs
    /// AssertArraySize before calling it.
    /// </summary>
    internal static unsafe XmlRpcValue* GetXmlRpcValueAt(XmlRpcValue.ValueArray* array, int i)
    {
        XmlRpcValue* data = *(XmlRpcValue**)array;
        return (XmlRpcValue*)((byte*)data + i * ValueSize);
    }

    /// <summary>
    /// An empty value: TypeInvalid with a null payload. The switch in DestroyXmlRpcValueContents
    /// has no case for it, so destroying it releases nothing.
    /// </summary>
    internal static unsafe XmlRpcValue* ConstructXmlRpcValue(XmlRpcValue* value)
    {
        *(XmlRpcValue.Type*)value = XmlRpcValue.Type.TypeInvalid;
        *(void**)((byte*)value + 8) = null;
        return value;
    }

    /// <summary>
    /// The value gets its own _strdup copy, so the caller keeps ownership of text and the two never
    /// share a buffer.
    /// </summary>
    internal static unsafe XmlRpcValue* ConstructXmlRpcValue(XmlRpcValue* value, sbyte* text)
    {
        *(XmlRpcValue.Type*)value = XmlRpcValue.Type.TypeString;
        *(sbyte**)((byte*)value + 8) = _strdup(text);
        return value;
    }

    /// <summary>
    /// Setting the type to TypeInvalid first makes the fresh slot read as an empty value before
    /// AssignXmlRpcValue copies rhs into it.
    /// </summary>
    internal static unsafe XmlRpcValue* ConstructXmlRpcValue(XmlRpcValue* value, XmlRpcValue* rhs)
    {
        *(XmlRpcValue.Type*)value = XmlRpcValue.Type.TypeInvalid;
        AssignXmlRpcValue(value, rhs);
        return value;
    }

    /// <summary>
    /// Only the first payload byte is written; the other payload bytes keep whatever the memory
    /// held.
    /// </summary>
    internal static unsafe XmlRpcValue* ConstructXmlRpcValue(XmlRpcValue* value, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(XmlRpcValue.Type*)value = XmlRpcValue.Type.TypeBoolean;
        *(bool*)((byte*)value + 8) = flag;
        return value;
    }

    /// <summary>
    /// The int occupies the first four payload bytes at byte 8.
    /// </summary>
    internal static unsafe XmlRpcValue* ConstructXmlRpcValue(XmlRpcValue* value, int number)
    {
        *(XmlRpcValue.Type*)value = XmlRpcValue.Type.TypeInt;
        *(int*)((byte*)value + 8) = number;
        return value;
    }

    /// <summary>
    /// Afterwards the slot reads TypeInvalid with a null payload, so destroying it a second time
    /// releases nothing.
    /// </summary>
    internal static unsafe void DestroyXmlRpcValue(XmlRpcValue* value)
    {
        DestroyXmlRpcValueContents(value);
    }

    /// <summary>
    /// Returns a pointer into the slot itself, so writing through it changes the stored double in
    /// place. The double's eight bytes at byte 8 fill the slot to its 16-byte stride.
    /// </summary>
    internal static unsafe double* GetDoubleValue(XmlRpcValue* value)
    {
        AssertType(value, XmlRpcValue.Type.TypeDouble);
        return (double*)((byte*)value + 8);
    }

    /// <summary>
    /// AssertArraySize is given i + 1 because index i needs at least that many elements; i = 0
    /// needs a size of 1. The payload at byte 8 is the pointer to the value's ValueArray header.
    /// </summary>
    internal static unsafe XmlRpcValue* GetArrayValueAt(XmlRpcValue* value, int i)
    {
        AssertArraySize(value, i + 1);
        return GetXmlRpcValueAt(*(XmlRpcValue.ValueArray**)((byte*)value + 8), i);
    }

    /// <summary>
    /// EnsureArraySize may grow the array, and growth goes through realloc, so a pointer returned
    /// here can go stale after a later call that grows the same array.
    /// </summary>
    internal static unsafe XmlRpcValue* GetMutableArrayValueAt(XmlRpcValue* value, int i)
    {
        EnsureArraySize(value, i + 1);
        return GetXmlRpcValueAt(*(XmlRpcValue.ValueArray**)((byte*)value + 8), i);
    }

    /// <summary>
    /// The type field sits at byte 0. Writing through this pointer changes how the payload is read
    /// and released, without changing the payload itself.
    /// </summary>
    internal static unsafe XmlRpcValue.Type* GetValueTypeRef(XmlRpcValue* value)
    {
        return (XmlRpcValue.Type*)value;
    }

    internal static unsafe void DestroyXmlRpcValueAt(XmlRpcValue* value)
    {
        DestroyXmlRpcValueContents(value);
    }

    /// <summary>
    /// The exact negation of XmlRpcValuesEqual; ValueArraysEqual uses it to stop at the first
    /// differing element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool XmlRpcValuesDiffer(XmlRpcValue* value, XmlRpcValue* other)
    {
        return !XmlRpcValuesEqual(value, other);
    }

    /// <summary>
    /// Only TypeInvalid counts as invalid; any other type is valid whatever its payload holds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsXmlRpcValueValid(XmlRpcValue* value)
    {
        return *(XmlRpcValue.Type*)value != XmlRpcValue.Type.TypeInvalid;
    }

    /// <summary>
    /// Reads the type and payload, releases owned storage with the routine matching how each kind
    /// is held, and finally resets the slot to the empty state.
    /// </summary>
    internal static unsafe void DestroyXmlRpcValueContents(XmlRpcValue* value)
    {
        // The payload is read once as a pointer; for inline kinds such as bool or int these bits
        // are not an address, and the switch never uses them.
        void* content = *(void**)((byte*)value + 8);
        switch (*(XmlRpcValue.Type*)value)
        {
            // Strings come from _strdup, so they go back through free. A null pointer here is
            // fine, because free accepts null.
            case XmlRpcValue.Type.TypeString:
                free(content);
                break;
            // Date payloads go through single-object delete, so they must have been allocated with
            // @new.
            case XmlRpcValue.Type.TypeDateTime:
                delete(content);
                break;
            // Flag 1 makes DeleteByteVector run the vector's destructor and then delete the vector
            // object. The null check lets an empty base64 value skip both.
            case XmlRpcValue.Type.TypeBase64:
                if (content != null)
                    DeleteByteVector((std.NativeByteVector*)content, 1u);
                break;
            // The array header is destroyed along with its slots, recursively through
            // DestroyValueArray, and then its own storage is deleted.
            case XmlRpcValue.Type.TypeArray:
                if (content != null)
                    DeleteValueArray((XmlRpcValue.ValueArray*)content, 1u);
                break;
            // Struct members are released through the tree teardown behind DestroyStructMap before
            // the map object is deleted.
            case XmlRpcValue.Type.TypeStruct:
                if (content != null)
                    DeleteStructMap((std.NativeStructMap*)content, 1u);
                break;
        }
        *(XmlRpcValue.Type*)value = XmlRpcValue.Type.TypeInvalid;
        *(void**)((byte*)value + 8) = null;
    }

    /// <summary>
    /// Bit 0 of flags decides whether the storage itself is deleted after the destructor runs; with
    /// 0 only the contents are destroyed. When bit 0 is set, the returned pointer no longer refers
    /// to live memory. DeleteValueArray and DeleteStructMap follow the same rule.
    /// </summary>
    internal static unsafe void* DeleteByteVector(std.NativeByteVector* vector, uint flags)
    {
        DestroyByteVector(vector);
        if ((flags & 1u) != 0u)
            delete(vector);
        return vector;
    }

    internal static unsafe void* DeleteValueArray(XmlRpcValue.ValueArray* array, uint flags)
    {
        DestroyValueArray(array);
        if ((flags & 1u) != 0u)
            delete(array);
        return array;
    }

    internal static unsafe void* DeleteStructMap(std.NativeStructMap* map, uint flags)
    {
        DestroyStructMap(map);
        if ((flags & 1u) != 0u)
            delete(map);
        return map;
    }

    /// <summary>
    /// The map's layout starts with its tree, so the tree destroyer can act on the same address.
    /// </summary>
    internal static unsafe void DestroyStructMap(std.NativeStructMap* map)
    {
        DestroyTree((std.NativeTree*)map);
    }

    /// <summary>
    /// Copy-assignment that replaces the target's entries through AssignTree and returns the target
    /// for chaining, as operator= does.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.NativeStructMap* CopyAssignStructMap(std.NativeStructMap* target, std.NativeStructMap* source)
    {
        AssignTree((std.NativeTree*)target, (std.NativeTree*)source);
        return target;
    }

    #endregion

    #region Value arrays

    /// <summary>
    /// Header layout: data pointer at byte 0, element count at byte 4 and allocated slot count at
    /// byte 8. Starting with a null block lets the first ResizeValueArray obtain memory through
    /// realloc(null, ...).
    /// </summary>
    internal static unsafe XmlRpcValue.ValueArray* ConstructValueArray(XmlRpcValue.ValueArray* array)
    {
        *(XmlRpcValue**)array = null;
        *(int*)((byte*)array + 8) = 0;
        *(int*)((byte*)array + 4) = 0;
        return array;
    }

    /// <summary>
    /// After the header is zeroed, ResizeValueArray allocates and zeroes at least n slots; n = 5
    /// gives a capacity of 8 with slots 0 to 7 cleared.
    /// </summary>
    internal static unsafe XmlRpcValue.ValueArray* ConstructValueArray(XmlRpcValue.ValueArray* array, int n)
    {
        *(XmlRpcValue**)array = null;
        *(int*)((byte*)array + 8) = 0;
        *(int*)((byte*)array + 4) = 0;
        ResizeValueArray(array, n);
        return array;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe XmlRpcValue.ValueArray* ConstructValueArray(XmlRpcValue.ValueArray* array, XmlRpcValue.ValueArray* other)
    {
        *(XmlRpcValue**)array = null;
        *(int*)((byte*)array + 8) = 0;
        *(int*)((byte*)array + 4) = 0;
        // The count at byte 4 of other sets this array's size, so the copy loop below covers every
        // element of other.
        ResizeValueArray(array, *(int*)((byte*)other + 4));
        // The slots come zeroed from ResizeValueArray, so each assignment starts from an empty
        // value with nothing to release. The loop runs to the new size, which equals the size of
        // other.
        for (int i = 0; i < *(int*)((byte*)array + 4); i++)
            AssignXmlRpcValue(GetXmlRpcValueAt(array, i), GetXmlRpcValueAt(other, i));
        return array;
    }

    /// <summary>
    /// Count of live elements, not the allocated slot count kept at byte 8.
    /// </summary>
    internal static unsafe int GetArraySize(XmlRpcValue.ValueArray* array)
    {
        return *(int*)((byte*)array + 4);
    }

    /// <summary>
    /// Sets the element count to n and grows the block only when n reaches the current capacity.
    /// Shrinking only lowers the count: slots past n keep their contents and are no longer reached
    /// by DestroyValueArray.
    /// </summary>
    internal static unsafe void ResizeValueArray(XmlRpcValue.ValueArray* array, int n)
    {
        int allocated = *(int*)((byte*)array + 8);
        if (n >= allocated)
        {
            // round up to the next power of two
            int capacity = n - 1;
            capacity |= capacity >> 1;
            capacity |= capacity >> 2;
            capacity |= capacity >> 4;
            capacity |= capacity >> 8;
            capacity |= capacity >> 16;
            capacity++;
            // Because the test is n >= allocated, n equal to the capacity also lands here: 4 on a
            // capacity of 4 reallocates to the same size and zeroes nothing.
            byte* data = (byte*)realloc(*(void**)array, (uint)(capacity * ValueSize));
            *(XmlRpcValue**)array = (XmlRpcValue*)data;
            // Only the new tail is zeroed, from the old capacity to the new one; growing from 4 to
            // 8 clears slots 4 to 7, which is 64 bytes. The older slots keep their values.
            memset(data + allocated * ValueSize, 0, (uint)((capacity - allocated) * ValueSize));
            *(int*)((byte*)array + 8) = capacity;
        }
        *(int*)((byte*)array + 4) = n;
    }

    /// <summary>
    /// Comparing the counts first keeps the loop inside the shorter array. Two empty arrays compare
    /// equal, and elements are compared in order until the first that differs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ValueArraysEqual(XmlRpcValue.ValueArray* array, XmlRpcValue.ValueArray* other)
    {
        int size = *(int*)((byte*)array + 4);
        if (size != *(int*)((byte*)other + 4))
            return false;
        for (int i = 0; i < size; i++)
        {
            if (XmlRpcValuesDiffer(GetXmlRpcValueAt(array, i), GetXmlRpcValueAt(other, i)))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Only the first count elements are destroyed. The block is released with free because
    /// ResizeValueArray obtained it from realloc.
    /// </summary>
    internal static unsafe void DestroyValueArray(XmlRpcValue.ValueArray* array)
    {
        for (int i = 0; i < *(int*)((byte*)array + 4); i++)
            DestroyXmlRpcValueContents(GetXmlRpcValueAt(array, i));
        // free(null) does nothing, so an array whose block was never allocated can still be
        // destroyed.
        free(*(void**)array);
    }

    #endregion

    #region Strings, dates and exceptions

    /// <summary>
    /// Compares without regard to case through _stricmp.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StrEqualsIgnoreCase(sbyte* left, sbyte* right)
    {
        return _stricmp(left, right) == 0;
    }

    /// <summary>
    /// Walks only to the terminator of smallstr, so an empty prefix always matches. If bigstr ends
    /// first, its terminator meets a nonzero prefix character and the comparison fails, so reading
    /// stops at bigstr's terminator. For example, "Content-Type: text" starts with "content-type"
    /// when casesensitive is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StrStartsWith(sbyte* bigstr, sbyte* smallstr, [MarshalAs(UnmanagedType.U1)] bool casesensitive)
    {
        sbyte* small = smallstr;
        sbyte* big = bigstr;
        while (*small != 0)
        {
            if (casesensitive)
            {
                if (*big != *small)
                    return false;
            }
            else if (toupper(*big) != toupper(*small))
            {
                return false;
            }
            big++;
            small++;
        }
        return true;
    }

    /// <summary>
    /// Compares only the first six int fields of the two structures; any later fields do not affect
    /// the result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TmEquals(tm* t1, tm* t2)
    {
        int* left = (int*)t1;
        int* right = (int*)t2;
        return left[0] == right[0] && left[1] == right[1] && left[2] == right[2]
            && left[3] == right[3] && left[4] == right[4] && left[5] == right[5];
    }

    /// <summary>
    /// The exception object begins with its message string, so the same address can be read as that
    /// string.
    /// </summary>
    internal static unsafe std.NativeString* GetExceptionMessage(XmlRpcException* exception)
    {
        return (std.NativeString*)exception;
    }

    /// <summary>
    /// Destroys only the message string; the memory holding the exception stays with the caller.
    /// </summary>
    internal static unsafe void DestroyXmlRpcException(XmlRpcException* exception)
    {
        DestroyString((std.NativeString*)exception);
    }

    /// <summary>
    /// Copies through the source's C string, so any text after an embedded zero byte in the source
    /// is not copied. Returns target for chaining.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe XmlRpcException* CopyAssignXmlRpcException(XmlRpcException* target, XmlRpcException* source)
    {
        AssignString((std.NativeString*)target, GetStringCStr((std.NativeString*)source));
        return target;
    }

    /// <summary>
    /// Reads the message string stored 12 bytes into the error object and returns its character
    /// buffer, which lives only as long as the error does.
    /// </summary>
    internal static unsafe sbyte* GetLogicErrorWhat(std.logic_error* error)
    {
        return GetStringCStr((std.NativeString*)((byte*)error + 12));
    }

    /// <summary>
    /// Same layout and the same lifetime rule as GetLogicErrorWhat, applied to runtime errors.
    /// </summary>
    internal static unsafe sbyte* GetRuntimeErrorWhat(std.runtime_error* error)
    {
        return GetStringCStr((std.NativeString*)((byte*)error + 12));
    }

    /// <summary>
    /// Thin pass-through, so callers need no direct reference to the A-suffixed import.
    /// </summary>
    internal static unsafe uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, sbyte* lpBuffer, uint nSize, sbyte** Arguments)
    {
        return FormatMessageA(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
    }

    #endregion

    #region Base64

    /// <summary>
    /// The Set*Sextet methods keep neighbouring bits through masks, so a group must start from
    /// cleared bytes; otherwise leftover bits from the previous group would mix into the new one.
    /// </summary>
    internal static unsafe void ClearThreeToFour(base64.three2four* triple)
    {
        byte* bytes = (byte*)triple;
        bytes[0] = 0;
        bytes[1] = 0;
        bytes[2] = 0;
    }

    /// <summary>
    /// The Get*Byte and Set*Byte accessors read and write the three packed bytes directly, bytes 0,
    /// 1 and 2 of the group.
    /// </summary>
    internal static unsafe byte GetFirstByte(base64.three2four* triple)
    {
        return ((byte*)triple)[0];
    }

    internal static unsafe byte GetSecondByte(base64.three2four* triple)
    {
        return ((byte*)triple)[1];
    }

    internal static unsafe byte GetThirdByte(base64.three2four* triple)
    {
        return ((byte*)triple)[2];
    }

    internal static unsafe void SetFirstByte(base64.three2four* triple, byte _ch)
    {
        ((byte*)triple)[0] = _ch;
    }

    internal static unsafe void SetSecondByte(base64.three2four* triple, byte _ch)
    {
        ((byte*)triple)[1] = _ch;
    }

    internal static unsafe void SetThirdByte(base64.three2four* triple, byte _ch)
    {
        ((byte*)triple)[2] = _ch;
    }

    /// <summary>
    /// The four sextets split 24 bits from most significant to least. For the bytes 0x4D, 0x61,
    /// 0x6E, this first sextet is 0x4D &gt;&gt; 2 = 19.
    /// </summary>
    internal static unsafe int GetFirstSextet(base64.three2four* triple)
    {
        byte* bytes = (byte*)triple;
        return (bytes[0] & 0xFC) >> 2;
    }

    /// <summary>
    /// Low two bits of byte 0 followed by the high nibble of byte 1; for 0x4D, 0x61 that gives (1
    /// &lt;&lt; 4) + 6 = 22.
    /// </summary>
    internal static unsafe int GetSecondSextet(base64.three2four* triple)
    {
        byte* bytes = (byte*)triple;
        return ((bytes[0] & 0x03) << 4) + ((bytes[1] & 0xF0) >> 4);
    }

    /// <summary>
    /// Low nibble of byte 1 followed by the top two bits of byte 2; for 0x61, 0x6E that gives (1
    /// &lt;&lt; 2) + 1 = 5.
    /// </summary>
    internal static unsafe int GetThirdSextet(base64.three2four* triple)
    {
        byte* bytes = (byte*)triple;
        return ((bytes[1] & 0x0F) << 2) + ((bytes[2] & 0xC0) >> 6);
    }

    /// <summary>
    /// Low six bits of byte 2; 0x6E gives 46.
    /// </summary>
    internal static unsafe int GetFourthSextet(base64.three2four* triple)
    {
        byte* bytes = (byte*)triple;
        return bytes[2] & 0x3F;
    }

    /// <summary>
    /// The sextet is masked to six bits and shifted into the top of byte 0, while byte 0's low two
    /// bits are kept; 19 with those bits clear gives 0x4C.
    /// </summary>
    internal static unsafe void SetFirstSextet(base64.three2four* triple, int _ch)
    {
        byte* bytes = (byte*)triple;
        bytes[0] = (byte)(((_ch & 0x3F) << 2) | (bytes[0] & 0x03));
    }

    /// <summary>
    /// The sextet's top two bits become byte 0's low bits and its low four become byte 1's high
    /// nibble; 22 gives 01 and 0x6 respectively. The other bits of both bytes are kept.
    /// </summary>
    internal static unsafe void SetSecondSextet(base64.three2four* triple, int _ch)
    {
        byte* bytes = (byte*)triple;
        bytes[0] = (byte)(((_ch & 0x30) >> 4) | (bytes[0] & 0xFC));
        bytes[1] = (byte)(((_ch & 0x0F) << 4) | (bytes[1] & 0x0F));
    }

    /// <summary>
    /// The sextet's middle four bits become byte 1's low nibble and its low two bits become byte
    /// 2's top bits; 5 gives 0x1 and 0x40. Because each setter touches only its own bits, the four
    /// can run in any order after ClearThreeToFour.
    /// </summary>
    internal static unsafe void SetThirdSextet(base64.three2four* triple, int _ch)
    {
        byte* bytes = (byte*)triple;
        bytes[1] = (byte)(((_ch & 0x3C) >> 2) | (bytes[1] & 0xF0));
        bytes[2] = (byte)(((_ch & 0x03) << 6) | (bytes[2] & 0x3F));
    }

    /// <summary>
    /// Fills byte 2's low six bits and keeps its top two, which the third sextet set.
    /// </summary>
    internal static unsafe void SetFourthSextet(base64.three2four* triple, int _ch)
    {
        byte* bytes = (byte*)triple;
        bytes[2] = (byte)((_ch & 0x3F) | (bytes[2] & 0xC0));
    }

    #endregion

    #region Client

    /// <summary>
    /// Releases the client's implementation and leaves its pointer null.
    /// </summary>
    internal static unsafe void DestroyXmlRpcClient(XmlRpcClient* client)
    {
        DestroyClientImplementation(client);
    }

    /// <summary>
    /// Writes one byte at byte 4 of the implementation object; SetClientFlag reaches it through the
    /// client.
    /// </summary>
    internal static unsafe void SetImplementationFlag(XmlRpcImplementation* implementation, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((byte*)implementation + 4) = value;
    }

    /// <summary>
    /// The client's first field is its implementation pointer, and there is no null check here, so
    /// this must not run after DestroyClientImplementation has cleared that pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExecuteXmlRpcMethod(XmlRpcClient* client, sbyte* method, XmlRpcValue* parameters, XmlRpcValue* result)
    {
        return ExecuteImplementation(*(XmlRpcImplementation**)client, method, parameters, result);
    }

    internal static unsafe void SetClientFlag(XmlRpcClient* client, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        SetImplementationFlag(*(XmlRpcImplementation**)client, value);
    }

    /// <summary>
    /// Flag 1 destroys and then deletes the implementation. Nulling the pointer afterwards makes a
    /// second call skip the delete.
    /// </summary>
    internal static unsafe void DestroyClientImplementation(XmlRpcClient* client)
    {
        XmlRpcImplementation* implementation = *(XmlRpcImplementation**)client;
        if (implementation != null)
            DeleteImplementation(implementation, 1u);
        *(XmlRpcImplementation**)client = null;
    }

    /// <summary>
    /// Same flag rule as DeleteByteVector: bit 0 also deletes the storage, and the returned pointer
    /// is then no longer live.
    /// </summary>
    internal static unsafe void* DeleteImplementation(XmlRpcImplementation* implementation, uint flags)
    {
        DestroyImplementation(implementation);
        if ((flags & 1u) != 0u)
            delete(implementation);
        return implementation;
    }

    #endregion

    #region Container support

    /// <summary>
    /// InitContainerBaseAux, CopyContainerBaseAux and DestroyContainerBaseAux have no effect beyond
    /// returning their first argument, so the container's link field is left exactly as it was.
    /// </summary>
    internal static unsafe std._Container_base_aux* InitContainerBaseAux(std._Container_base_aux* container)
    {
        return container;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Container_base_aux* CopyContainerBaseAux(std._Container_base_aux* container, std._Container_base_aux* source)
    {
        return container;
    }

    internal static unsafe void DestroyContainerBaseAux(std._Container_base_aux* container)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.CharAllocator* CopyCharAllocator(std.CharAllocator* allocator, std.CharAllocator* source)
    {
        return allocator;
    }

    /// <summary>
    /// Placement form: it allocates nothing and returns where unchanged, so PlaceNodePointer's null
    /// test fails only when given a null slot.
    /// </summary>
    internal static unsafe void* @new(uint size, void* where)
    {
        return where;
    }

    /// <summary>
    /// Placement delete, matching the form above; there is nothing to free.
    /// </summary>
    internal static unsafe void delete(void* memory, void* where)
    {
    }

    /// <summary>
    /// The auxiliary object holds only a pointer to its container base at offset 0, written by
    /// InitAuxContainer.
    /// </summary>
    internal static unsafe std._Container_base_aux* GetContainerBaseAux(std._Aux_cont* aux)
    {
        return *(std._Container_base_aux**)aux;
    }

    internal static unsafe std._Aux_cont* InitAuxContainer(std._Aux_cont* aux, std._Container_base_aux* container)
    {
        *(std._Container_base_aux**)aux = container;
        return aux;
    }

    /// <summary>
    /// A null link at offset 0 marks an iterator that belongs to no container;
    /// IteratorBaseAuxIsValid reads that link.
    /// </summary>
    internal static unsafe std._Iterator_base_aux* ResetIteratorBaseAux(std._Iterator_base_aux* iterator)
    {
        *(void**)iterator = null;
        return iterator;
    }

    /// <summary>
    /// Copies the first pointer field out of the container, not the container's address. Two
    /// iterators therefore count as siblings in IteratorBaseAuxEquals when their containers share
    /// that field's value.
    /// </summary>
    internal static unsafe void AttachIteratorToContainer(std._Iterator_base_aux* iterator, std._Container_base_aux* container)
    {
        *(void**)iterator = *(void**)container;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseAuxEquals(std._Iterator_base_aux* iterator, std._Iterator_base_aux* _Other)
    {
        return *(void**)iterator == *(void**)_Other;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseAuxIsValid(std._Iterator_base_aux* iterator)
    {
        return *(void**)iterator != null;
    }

    #endregion

    #region Tree

    /// <summary>
    /// A node's pair starts at byte 16 and the pair's key string comes first, so the two casts
    /// reach the key directly.
    /// </summary>
    internal static unsafe std.NativeString* GetNodeKey(TreeNode* node)
    {
        return GetPairKey(GetNodeValuePtr(node));
    }

    /// <summary>
    /// The end position is the head node stored at byte 24 of the tree, not a null pointer.
    /// </summary>
    internal static unsafe std.NativeTree.iterator* CreateEndIterator(std.NativeTree* tree, std.NativeTree.iterator* result)
    {
        InitTreeIterator(result, *(TreeNode**)((byte*)tree + 24), tree);
        return result;
    }

    /// <summary>
    /// Wraps FindLowerBoundNode's result, which may be the head, in an iterator attached to this
    /// tree.
    /// </summary>
    internal static unsafe std.NativeTree.iterator* FindLowerBound(std.NativeTree* tree, std.NativeTree.iterator* result, std.NativeString* _Keyval)
    {
        InitTreeIterator(result, FindLowerBoundNode(tree, _Keyval), tree);
        return result;
    }

    /// <summary>
    /// The comparator object is ignored; keys are ordered by StringLess alone.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareKeys(std.KeyCompare* compare, std.NativeString* _Left, std.NativeString* _Right)
    {
        return StringLess(_Left, _Right);
    }

    internal static unsafe std.NativePair* GetNodeValueRef(std.NativeTree.iterator* iterator)
    {
        return DereferenceConstIterator((std.NativeTree.const_iterator*)iterator);
    }

    /// <summary>
    /// First checks that this iterator is attached and that both iterators came from the same
    /// container link, and only then compares node addresses.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorEquals(std.NativeTree.const_iterator* iterator, std.NativeTree.const_iterator* _Right)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator) || !IteratorBaseAuxEquals((std._Iterator_base_aux*)iterator, (std._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        return GetIteratorNode(iterator) == GetIteratorNode(_Right);
    }

    /// <summary>
    /// An iterator's current node pointer is stored at offset 4, after the container link at offset
    /// 0.
    /// </summary>
    internal static unsafe TreeNode* GetIteratorNode(std.NativeTree.const_iterator* iterator)
    {
        return *(TreeNode**)((byte*)iterator + 4);
    }

    /// <summary>
    /// A nonzero byte at offset 65 marks the head, or nil, node. Every walk in this region stops on
    /// it instead of on a null pointer.
    /// </summary>
    internal static unsafe sbyte* GetNodeIsNilRef(TreeNode* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 65);
    }

    /// <summary>
    /// Node link layout: left at 0, parent at 4, right at 8, pair at 16, color byte at 64 and nil
    /// byte at 65.
    /// </summary>
    internal static unsafe TreeNode** GetNodeRightRef(TreeNode* _Pnode)
    {
        return (TreeNode**)((byte*)_Pnode + 8);
    }

    internal static unsafe std.NativePair* GetNodeValuePtr(TreeNode* _Pnode)
    {
        return (std.NativePair*)((byte*)_Pnode + 16);
    }

    /// <summary>
    /// The head's left link holds the smallest node, so in an empty tree, where that link is the
    /// head itself, the begin iterator equals the end iterator.
    /// </summary>
    internal static unsafe std.NativeTree.iterator* CreateBeginIterator(std.NativeTree* tree, std.NativeTree.iterator* result)
    {
        InitTreeIterator(result, *GetTreeLeftmostRef(tree), tree);
        return result;
    }

    /// <summary>
    /// The element count kept at byte 28, updated by CopyTree and ClearTree.
    /// </summary>
    internal static unsafe uint GetTreeSize(std.NativeTree* tree)
    {
        return (uint)*(int*)((byte*)tree + 28);
    }

    /// <summary>
    /// Descends from the root, moving right past keys less than the search key and recording each
    /// other node before moving left. The result is the first node whose key is not less than the
    /// search key. With keys a, c and e, searching d goes c, then e, and returns e; searching f
    /// returns the head.
    /// </summary>
    internal static unsafe TreeNode* FindLowerBoundNode(std.NativeTree* tree, std.NativeString* _Keyval)
    {
        TreeNode* node = *GetTreeRootRef(tree);
        TreeNode* bound = *(TreeNode**)((byte*)tree + 24);
        while (*GetNodeIsNilRef(node) == 0)
        {
            if (CompareKeys((std.KeyCompare*)((byte*)tree + 8), GetNodeKey(node), _Keyval))
            {
                node = *GetNodeRightRef(node);
            }
            else
            {
                bound = node;
                node = *GetNodeLeftRef(node);
            }
        }
        return bound;
    }

    /// <summary>
    /// The head's right link holds the largest node; CopyTree and ClearTree keep it current.
    /// </summary>
    internal static unsafe TreeNode** GetTreeRightmostRef(std.NativeTree* tree)
    {
        return GetNodeRightRef(*(TreeNode**)((byte*)tree + 24));
    }

    internal static unsafe std.NativeString* GetPairKey(std.NativePair* _Val)
    {
        return (std.NativeString*)_Val;
    }

    /// <summary>
    /// Both iterator kinds share one layout, so the non-const one is built by the const
    /// initializer.
    /// </summary>
    internal static unsafe std.NativeTree.iterator* InitTreeIterator(std.NativeTree.iterator* iterator, TreeNode* _Pnode, std.NativeTree* _Plist)
    {
        InitConstIterator((std.NativeTree.const_iterator*)iterator, _Pnode, _Plist);
        return iterator;
    }

    /// <summary>
    /// Produces an iterator with no container and no node; IteratorBaseAuxIsValid reports it as
    /// invalid.
    /// </summary>
    internal static unsafe std.NativeTree.const_iterator* InitConstIterator(std.NativeTree.const_iterator* iterator)
    {
        ResetIteratorBase((std.TreeIteratorBase*)iterator);
        *(TreeNode**)((byte*)iterator + 4) = null;
        return iterator;
    }

    /// <summary>
    /// The node is stored before the null-tree check, so after the handler returns the iterator
    /// still carries the node and is then attached to the null tree's link.
    /// </summary>
    internal static unsafe std.NativeTree.const_iterator* InitConstIterator(std.NativeTree.const_iterator* iterator, TreeNode* _Pnode, std.NativeTree* _Plist)
    {
        ResetIteratorBase((std.TreeIteratorBase*)iterator);
        *(TreeNode**)((byte*)iterator + 4) = _Pnode;
        if (_Plist == null)
            _invalid_parameter_noinfo();
        AttachIteratorToContainer((std._Iterator_base_aux*)iterator, (std._Container_base_aux*)_Plist);
        return iterator;
    }

    /// <summary>
    /// Refuses to dereference the end position by comparing the node against the head at byte 24 of
    /// the iterator's container. The handler's return is followed by the read anyway.
    /// </summary>
    internal static unsafe std.NativePair* DereferenceConstIterator(std.NativeTree.const_iterator* iterator)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator))
            _invalid_parameter_noinfo();
        TreeNode* node = GetIteratorNode(iterator);
        byte* container = (byte*)GetIteratorContainer((std._Iterator_base_aux*)iterator);
        if (node == *(TreeNode**)(container + 24))
            _invalid_parameter_noinfo();
        return GetNodeValuePtr(node);
    }

    /// <summary>
    /// PreIncrementConstIterator runs IncrementConstIterator, which moves to the successor.
    /// PreDecrementConstIterator runs DecrementConstIterator, which moves to the predecessor.
    /// Change these pairings together.
    /// </summary>
    internal static unsafe std.NativeTree.const_iterator* PreIncrementConstIterator(std.NativeTree.const_iterator* iterator)
    {
        IncrementConstIterator(iterator);
        return iterator;
    }

    internal static unsafe std.NativeTree.const_iterator* PreDecrementConstIterator(std.NativeTree.const_iterator* iterator)
    {
        DecrementConstIterator(iterator);
        return iterator;
    }

    /// <summary>
    /// Steps through the shared const increment, since the two iterator kinds share a layout.
    /// </summary>
    internal static unsafe std.NativeTree.iterator* PreIncrementIterator(std.NativeTree.iterator* iterator)
    {
        PreIncrementConstIterator((std.NativeTree.const_iterator*)iterator);
        return iterator;
    }

    /// <summary>
    /// ResetIteratorBase and ResetIteratorRoot only clear the container link at offset 0; the node
    /// pointer is set by the caller afterwards.
    /// </summary>
    internal static unsafe std.TreeIteratorBase* ResetIteratorBase(std.TreeIteratorBase* iterator)
    {
        ResetIteratorRoot((std.TreeIteratorRoot*)iterator);
        return iterator;
    }

    internal static unsafe std.TreeIteratorRoot* ResetIteratorRoot(std.TreeIteratorRoot* iterator)
    {
        ResetIteratorBaseAux((std._Iterator_base_aux*)iterator);
        return iterator;
    }

    internal static unsafe sbyte* GetNodeColorRef(TreeNode* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 64);
    }

    internal static unsafe TreeNode** GetNodeLeftRef(TreeNode* _Pnode)
    {
        return (TreeNode**)_Pnode;
    }

    internal static unsafe TreeNode** GetNodeParentRef(TreeNode* _Pnode)
    {
        return (TreeNode**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Forwards to GetPairAllocatorMaxSize, which returns a fixed count that does not depend on the
    /// tree.
    /// </summary>
    internal static unsafe uint GetTreeMaxSize(std.NativeTree* tree)
    {
        return GetPairAllocatorMaxSize((std.PairAllocator*)((byte*)tree + 20));
    }

    /// <summary>
    /// The head's own links are reused: left holds the smallest node, parent holds the root and
    /// right holds the largest. InitTree points all three at the head.
    /// </summary>
    internal static unsafe TreeNode** GetTreeLeftmostRef(std.NativeTree* tree)
    {
        return GetNodeLeftRef(*(TreeNode**)((byte*)tree + 24));
    }

    /// <summary>
    /// The root is held in the head's parent link, so replacing the root means writing through this
    /// reference.
    /// </summary>
    internal static unsafe TreeNode** GetTreeRootRef(std.NativeTree* tree)
    {
        return GetNodeParentRef(*(TreeNode**)((byte*)tree + 24));
    }

    /// <summary>
    /// Lifts the right child above _Wherenode while keeping the in-order sequence of keys: the
    /// pivot's left subtree moves to become _Wherenode's right subtree, the pivot takes
    /// _Wherenode's place under its parent, and _Wherenode becomes the pivot's left child.
    /// </summary>
    internal static unsafe void RotateTreeLeft(std.NativeTree* tree, TreeNode* _Wherenode)
    {
        TreeNode* pivot = *GetNodeRightRef(_Wherenode);
        *GetNodeRightRef(_Wherenode) = *GetNodeLeftRef(pivot);
        // A nil child is skipped, because writing its parent link would change that nil node, and
        // for the head that link is the root pointer.
        if (*GetNodeIsNilRef(*GetNodeLeftRef(pivot)) == 0)
            *GetNodeParentRef(*GetNodeLeftRef(pivot)) = _Wherenode;
        *GetNodeParentRef(pivot) = *GetNodeParentRef(_Wherenode);

        // When _Wherenode is the root, the new root is written into the head's parent link rather
        // than into a child link.
        if (_Wherenode == *GetTreeRootRef(tree))
            *GetTreeRootRef(tree) = pivot;
        else if (_Wherenode == *GetNodeLeftRef(*GetNodeParentRef(_Wherenode)))
            *GetNodeLeftRef(*GetNodeParentRef(_Wherenode)) = pivot;
        else
            *GetNodeRightRef(*GetNodeParentRef(_Wherenode)) = pivot;

        *GetNodeLeftRef(pivot) = _Wherenode;
        *GetNodeParentRef(_Wherenode) = pivot;
    }

    /// <summary>
    /// Mirror of RotateTreeLeft: the left child is lifted, its right subtree moves to become
    /// _Wherenode's left subtree, and _Wherenode becomes the pivot's right child.
    /// </summary>
    internal static unsafe void RotateTreeRight(std.NativeTree* tree, TreeNode* _Wherenode)
    {
        TreeNode* pivot = *GetNodeLeftRef(_Wherenode);
        *GetNodeLeftRef(_Wherenode) = *GetNodeRightRef(pivot);
        if (*GetNodeIsNilRef(*GetNodeRightRef(pivot)) == 0)
            *GetNodeParentRef(*GetNodeRightRef(pivot)) = _Wherenode;
        *GetNodeParentRef(pivot) = *GetNodeParentRef(_Wherenode);

        if (_Wherenode == *GetTreeRootRef(tree))
            *GetTreeRootRef(tree) = pivot;
        else if (_Wherenode == *GetNodeRightRef(*GetNodeParentRef(_Wherenode)))
            *GetNodeRightRef(*GetNodeParentRef(_Wherenode)) = pivot;
        else
            *GetNodeLeftRef(*GetNodeParentRef(_Wherenode)) = pivot;

        *GetNodeRightRef(pivot) = _Wherenode;
        *GetNodeParentRef(_Wherenode) = pivot;
    }

    /// <summary>
    /// Moves to the in-order predecessor. With a left child, that is the left subtree's node found
    /// by FindMaxNode. Otherwise the iterator climbs past every ancestor it sits left of. From the
    /// head it moves to the head's right link. A tree with no nodes runs the invalid-parameter
    /// handler.
    /// </summary>
    internal static unsafe void DecrementConstIterator(std.NativeTree.const_iterator* iterator)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator))
            _invalid_parameter_noinfo();

        TreeNode** current = (TreeNode**)((byte*)iterator + 4);
        // On the head, the predecessor is the largest node, reached through the head's right link;
        // if that link is still the head, the tree has no nodes.
        if (*GetNodeIsNilRef(*current) != 0)
        {
            *current = *GetNodeRightRef(*current);
            if (*GetNodeIsNilRef(*current) != 0)
                _invalid_parameter_noinfo();
        }
        else if (*GetNodeIsNilRef(*GetNodeLeftRef(*current)) == 0)
        {
            *current = FindMaxNode(*GetNodeLeftRef(*current));
        }
        else
        {
            // The climb stops at the first ancestor reached from its right side. From the smallest
            // node it climbs to the root, whose parent is the head, so stepping back from begin
            // lands on the head.
            TreeNode* parent = *GetNodeParentRef(*current);
            while (*GetNodeIsNilRef(parent) == 0 && *current == *GetNodeLeftRef(parent))
            {
                *current = parent;
                parent = *GetNodeParentRef(*current);
            }
            if (*GetNodeIsNilRef(*current) != 0)
                _invalid_parameter_noinfo();
            else
                *current = parent;
        }
    }

    /// <summary>
    /// Moves to the in-order successor: the node FindMinNode finds under the right child, or the
    /// first ancestor reached from its left side. Called on the head, it runs the invalid-parameter
    /// handler.
    /// </summary>
    internal static unsafe void IncrementConstIterator(std.NativeTree.const_iterator* iterator)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator))
            _invalid_parameter_noinfo();

        TreeNode** current = (TreeNode**)((byte*)iterator + 4);
        // The head has no successor, so the end position cannot be advanced.
        if (*GetNodeIsNilRef(*current) != 0)
        {
            _invalid_parameter_noinfo();
        }
        else if (*GetNodeIsNilRef(*GetNodeRightRef(*current)) == 0)
        {
            *current = FindMinNode(*GetNodeRightRef(*current));
        }
        else
        {
            // The climb stops at the first ancestor reached from its left side. From the largest
            // node it climbs past the root to the head, so stepping forward from the last element
            // yields end.
            TreeNode* parent = *GetNodeParentRef(*current);
            while (*GetNodeIsNilRef(parent) == 0 && *current == *GetNodeRightRef(parent))
            {
                *current = parent;
                parent = *GetNodeParentRef(*current);
            }
            *current = parent;
        }
    }

    /// <summary>
    /// Follows right links until the next one is nil. The argument must be a real node; CopyTree
    /// checks this before calling FindMinNode and FindMaxNode.
    /// </summary>
    internal static unsafe TreeNode* FindMaxNode(TreeNode* _Pnode)
    {
        while (*GetNodeIsNilRef(*GetNodeRightRef(_Pnode)) == 0)
            _Pnode = *GetNodeRightRef(_Pnode);
        return _Pnode;
    }

    /// <summary>
    /// Follows left links to the smallest node of the subtree.
    /// </summary>
    internal static unsafe TreeNode* FindMinNode(TreeNode* _Pnode)
    {
        while (*GetNodeIsNilRef(*GetNodeLeftRef(_Pnode)) == 0)
            _Pnode = *GetNodeLeftRef(_Pnode);
        return _Pnode;
    }

    /// <summary>
    /// Fixed element limit; the comparison returns 1 instead of 0 should the count ever be zero.
    /// </summary>
    internal static unsafe uint GetPairAllocatorMaxSize(std.PairAllocator* allocator)
    {
        uint count = 89478485u;
        return 0u < count ? count : 1u;
    }

    /// <summary>
    /// Ignores the allocator and the count and frees one node with delete, so nodes must come from
    /// AllocateNodes one at a time.
    /// </summary>
    internal static unsafe void DeallocateNode(std.NodeAllocator* allocator, TreeNode* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe TreeNode* AllocateNodes(std.NodeAllocator* allocator, uint _Count)
    {
        return AllocateNodeStorage(_Count, null);
    }

    internal static unsafe std.NativePair* DereferenceIterator(std.NativeTree.const_iterator* iterator)
    {
        return DereferenceConstIterator(iterator);
    }

    /// <summary>
    /// The same-container check in ConstIteratorEquals also runs here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorNotEquals(std.NativeTree.const_iterator* iterator, std.NativeTree.const_iterator* _Right)
    {
        return !ConstIteratorEquals(iterator, _Right);
    }

    /// <summary>
    /// Each wrapper destroyer casts to its next inner layer and forwards, down to
    /// DestroyTreeAllocatorBase; the layers share a starting address, so no pointer adjustment is
    /// needed.
    /// </summary>
    internal static unsafe void DestroyMapWrapper(std.MapWrapper* map)
    {
        DestroyMapWrapperBase((std.MapWrapperBase*)map);
    }

    internal static unsafe void DestroyTreeWrapper(std.TreeWrapper* tree)
    {
        DestroyTreeWrapperBase((std.TreeWrapperBase*)tree);
    }

    internal static unsafe void DestroyVectorWrapper(std.VectorWrapper* vector)
    {
        DestroyVectorWrapperBase((std.VectorWrapperBase*)vector);
    }

    internal static unsafe void DestroyTreeWrapperBase(std.TreeWrapperBase* tree)
    {
        DestroyTreeBase((std.TreeBase*)tree);
    }

    internal static unsafe void DestroyTreeBase(std.TreeBase* tree)
    {
        DestroyTreeValueBase((std.TreeValueBase*)tree);
    }

    internal static unsafe void DestroyTreeValueBase(std.TreeValueBase* tree)
    {
        DestroyTreeAllocatorBase((std.TreeAllocatorBase*)tree);
    }

    /// <summary>
    /// The pair allocator at byte 20 is copied by CopyPairAllocator, which does nothing, so result
    /// comes back as it was passed in.
    /// </summary>
    internal static unsafe std.PairAllocator* GetTreeAllocator(std.NativeTree* tree, std.PairAllocator* result)
    {
        CopyPairAllocator(result, (std.PairAllocator*)((byte*)tree + 20));
        return result;
    }

    /// <summary>
    /// Writes nothing into result, because comparisons never read the comparator; see CompareKeys.
    /// </summary>
    internal static unsafe std.KeyCompare* GetTreeKeyCompare(std.NativeTree* tree, std.KeyCompare* result)
    {
        return result;
    }

    /// <summary>
    /// Clones the source nodes under this tree's own head and copies the count. It then finds the
    /// smallest and largest nodes again, because the copies live at new addresses; for an empty
    /// source, both links point back to the head. The root must be set before those searches.
    /// </summary>
    internal static unsafe void CopyTree(std.NativeTree* tree, std.NativeTree* _Right)
    {
        TreeNode* head = *(TreeNode**)((byte*)tree + 24);
        *GetTreeRootRef(tree) = CopyTreeNodes(tree, *GetTreeRootRef(_Right), head);
        *(int*)((byte*)tree + 28) = (int)GetTreeSize(_Right);
        if (*GetNodeIsNilRef(*GetTreeRootRef(tree)) == 0)
        {
            *GetTreeLeftmostRef(tree) = FindMinNode(*GetTreeRootRef(tree));
            *GetTreeRightmostRef(tree) = FindMaxNode(*GetTreeRootRef(tree));
        }
        else
        {
            *GetTreeLeftmostRef(tree) = head;
            *GetTreeRightmostRef(tree) = head;
        }
    }

    /// <summary>
    /// Builds the empty state: a head node marked nil, with root, leftmost and rightmost all
    /// pointing at it and a count of 0. CreateBeginIterator and CreateEndIterator then return equal
    /// iterators.
    /// </summary>
    internal static unsafe void InitTree(std.NativeTree* tree)
    {
        TreeNode* head = BuyHeadNode(tree);
        *(TreeNode**)((byte*)tree + 24) = head;
        *GetNodeIsNilRef(head) = 1;
        *GetTreeRootRef(tree) = head;
        *GetTreeLeftmostRef(tree) = head;
        *GetTreeRightmostRef(tree) = head;
        *(int*)((byte*)tree + 28) = 0;
    }

    internal static unsafe std.PairAllocator* InitPairAllocator(std.PairAllocator* allocator)
    {
        return allocator;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.PairAllocator* CopyPairAllocator(std.PairAllocator* allocator, std.PairAllocator* source)
    {
        return allocator;
    }

    /// <summary>
    /// Frees every node but keeps the head, then restores the same empty links and count that
    /// InitTree sets.
    /// </summary>
    internal static unsafe void ClearTree(std.NativeTree* tree)
    {
        TreeNode* head = *(TreeNode**)((byte*)tree + 24);
        ClearTreeNodes(tree, *GetTreeRootRef(tree));
        *GetTreeRootRef(tree) = head;
        *(int*)((byte*)tree + 28) = 0;
        *GetTreeLeftmostRef(tree) = head;
        *GetTreeRightmostRef(tree) = head;
    }

    /// <summary>
    /// Frees the right subtree recursively and walks the left side in a loop, saving the left child
    /// before the current node is freed. For a root with left A and right B, it clears B's subtree,
    /// frees the root and continues from A.
    /// </summary>
    internal static unsafe void ClearTreeNodes(std.NativeTree* tree, TreeNode* _Rootnode)
    {
        // The node allocator sits at byte 12 of the tree; DestroyNode and DeallocateNode ignore
        // it.
        std.NodeAllocator* allocator = (std.NodeAllocator*)((byte*)tree + 12);
        for (TreeNode* node = _Rootnode; *GetNodeIsNilRef(node) == 0; _Rootnode = node)
        {
            ClearTreeNodes(tree, *GetNodeRightRef(node));
            node = *GetNodeLeftRef(node);
            DestroyNode(allocator, _Rootnode);
            DeallocateNode(allocator, _Rootnode, 1u);
        }
    }

    /// <summary>
    /// DestroyNode, DestroyNodeAt and DeleteNodeRaw pass flag 0, so only the node's pair is
    /// destroyed; the memory itself is freed separately by DeallocateNode.
    /// </summary>
    internal static unsafe void DestroyNode(std.NodeAllocator* allocator, TreeNode* _Ptr)
    {
        DestroyNodeAt(_Ptr);
    }

    internal static unsafe void DestroyNodeAt(TreeNode* _Ptr)
    {
        DeleteNodeRaw(_Ptr, 0u);
    }

    internal static unsafe void* DeleteNodeRaw(TreeNode* node, uint flags)
    {
        DestroyNodeValue(node);
        if ((flags & 1u) != 0u)
            delete(node);
        return node;
    }

    /// <summary>
    /// The pair starts at byte 16 of the node, after the three links and one more 4-byte field.
    /// </summary>
    internal static unsafe void DestroyNodeValue(TreeNode* node)
    {
        DestroyPair((std.NativePair*)((byte*)node + 16));
    }

    /// <summary>
    /// Node pointers own nothing, so destroying one does nothing.
    /// </summary>
    internal static unsafe void DestroyNodePointer(std.NodePointerAllocator* allocator, TreeNode** _Ptr)
    {
        DestroyNodePointerValue(_Ptr);
    }

    internal static unsafe void ConstructNodePointer(std.NodePointerAllocator* allocator, TreeNode** _Ptr, TreeNode** _Val)
    {
        PlaceNodePointer(_Ptr, _Val);
    }

    internal static unsafe void DestroyNodePointerValue(TreeNode** _Ptr)
    {
    }

    internal static unsafe void PlaceNodePointer(TreeNode** _Ptr, TreeNode** _Val)
    {
        TreeNode** slot = (TreeNode**)@new(4u, _Ptr);
        if (slot != null)
            *slot = *_Val;
    }

    /// <summary>
    /// Both allocator initializers ignore the source and return the allocator as it is.
    /// </summary>
    internal static unsafe std.NodeAllocator* InitNodeAllocator(std.NodeAllocator* allocator, std.PairAllocator* source)
    {
        return allocator;
    }

    internal static unsafe std.NodePointerAllocator* InitNodePointerAllocator(std.NodePointerAllocator* allocator, std.PairAllocator* source)
    {
        return allocator;
    }

    #endregion

    #region Byte vectors

    /// <summary>
    /// Byte vector layout: char allocator at byte 8, first element at 12, one past the last element
    /// at 16, and end of storage at 20. Begin iterators use byte 12 and end iterators byte 16.
    /// </summary>
    internal static unsafe std.ByteVectorIterator* CreateByteBeginIterator(std.NativeByteVector* vector, std.ByteVectorIterator* result)
    {
        InitByteVectorIterator(result, *(sbyte**)((byte*)vector + 12), (std._Container_base_aux*)vector);
        return result;
    }

    internal static unsafe std.ByteVectorIterator* CreateByteEndIterator(std.NativeByteVector* vector, std.ByteVectorIterator* result)
    {
        InitByteVectorIterator(result, *(sbyte**)((byte*)vector + 16), (std._Container_base_aux*)vector);
        return result;
    }

    internal static unsafe std.ByteVectorConstIterator* CreateByteBeginIterator(std.NativeByteVector* vector, std.ByteVectorConstIterator* result)
    {
        InitByteVectorConstIterator(result, *(sbyte**)((byte*)vector + 12), (std._Container_base_aux*)vector);
        return result;
    }

    internal static unsafe std.ByteVectorConstIterator* CreateByteEndIterator(std.NativeByteVector* vector, std.ByteVectorConstIterator* result)
    {
        InitByteVectorConstIterator(result, *(sbyte**)((byte*)vector + 16), (std._Container_base_aux*)vector);
        return result;
    }

    /// <summary>
    /// Used byte count, last minus first. GetByteVectorCapacity instead gives the allocated count, end
    /// minus first, and 0 when there is no block.
    /// </summary>
    internal static unsafe uint GetByteVectorSize(std.NativeByteVector* vector)
    {
        return (uint)(*(sbyte**)((byte*)vector + 16) - *(sbyte**)((byte*)vector + 12));
    }

    /// <summary>
    /// Positions from 0 to size - 1 are accepted; with a size of 4, position 4 calls the handler,
    /// and the pointer is computed and returned all the same.
    /// </summary>
    internal static unsafe sbyte* GetByteVectorCharAt(std.NativeByteVector* vector, uint _Pos)
    {
        if (_Pos >= GetByteVectorSize(vector))
            _invalid_parameter_noinfo();
        return *(sbyte**)((byte*)vector + 12) + _Pos;
    }

    /// <summary>
    /// Clears the three pointers before anything else, so a zero-capacity request returns false and
    /// leaves the vector empty with no storage. A request above GetByteVectorMaxSize goes to
    /// ThrowLengthError. Any existing block is overwritten without being freed, so call
    /// ReleaseBuffer first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveBuffer(std.NativeByteVector* vector, uint _Capacity)
    {
        sbyte** first = (sbyte**)((byte*)vector + 12);
        sbyte** last = (sbyte**)((byte*)vector + 16);
        sbyte** end = (sbyte**)((byte*)vector + 20);
        *first = null;
        *last = null;
        *end = null;
        if (_Capacity == 0u)
            return false;

        if (GetByteVectorMaxSize(vector) < _Capacity)
        {
            ThrowLengthError();
        }
        else
        {
            *first = AllocateChars((std.CharAllocator*)((byte*)vector + 8), _Capacity);
            *last = *first;
            *end = *first + _Capacity;
        }
        return true;
    }

    /// <summary>
    /// Destroys the used range, then returns the whole block, whose size is end minus first, to the
    /// allocator. A second call finds first null and only clears the pointers again.
    /// </summary>
    internal static unsafe void ReleaseBuffer(std.NativeByteVector* vector)
    {
        sbyte** first = (sbyte**)((byte*)vector + 12);
        sbyte** last = (sbyte**)((byte*)vector + 16);
        sbyte** end = (sbyte**)((byte*)vector + 20);
        if (*first != null)
        {
            DestroyByteVectorRange(vector, *first, *last);
            DeallocateChars((std.CharAllocator*)((byte*)vector + 8), *first, (uint)(*end - *first));
        }
        *first = null;
        *last = null;
        *end = null;
    }

    internal static unsafe std.ByteVectorIterator* InitByteVectorIterator(std.ByteVectorIterator* iterator, sbyte* _Ptr, std._Container_base_aux* _Pvector)
    {
        InitByteVectorConstIterator((std.ByteVectorConstIterator*)iterator, _Ptr, _Pvector);
        return iterator;
    }

    /// <summary>
    /// Bounded by the char allocator at byte 8.
    /// </summary>
    internal static unsafe uint GetByteVectorMaxSize(std.NativeByteVector* vector)
    {
        return GetCharAllocatorMaxSize((std.CharAllocator*)((byte*)vector + 8));
    }

    internal static unsafe void DestroyByteVectorRange(std.NativeByteVector* vector, sbyte* _First, sbyte* _Last)
    {
        DestroyCharRange(_First, _Last, (std.CharAllocator*)((byte*)vector + 8));
    }

    /// <summary>
    /// The position must lie from first to last inclusive; last is accepted so that end iterators
    /// can be built. The container's link is attached only after the check.
    /// </summary>
    internal static unsafe std.ByteVectorConstIterator* InitByteVectorConstIterator(std.ByteVectorConstIterator* iterator, sbyte* _Ptr, std._Container_base_aux* _Pvector)
    {
        InitByteIteratorBase((std.ByteIteratorBase*)iterator);
        if (_Pvector == null || *(sbyte**)((byte*)_Pvector + 12) > _Ptr || _Ptr > *(sbyte**)((byte*)_Pvector + 16))
            _invalid_parameter_noinfo();
        AttachIteratorToContainer((std._Iterator_base_aux*)iterator, _Pvector);
        *(sbyte**)((byte*)iterator + 4) = _Ptr;
        return iterator;
    }

    internal static unsafe std.ByteIteratorBase* InitByteIteratorBase(std.ByteIteratorBase* iterator)
    {
        InitByteIteratorRoot((std.ByteIteratorRoot*)iterator);
        return iterator;
    }

    internal static unsafe std.ByteIteratorRoot* InitByteIteratorRoot(std.ByteIteratorRoot* iterator)
    {
        ResetIteratorBaseAux((std._Iterator_base_aux*)iterator);
        return iterator;
    }

    /// <summary>
    /// The inserter stores only the vector pointer. Dereferencing and incrementing return it
    /// unchanged, so each assignment through it becomes one PushBackChar call.
    /// </summary>
    internal static unsafe std.BackInserter* CreateBackInserter(std.BackInserter* inserter, std.NativeByteVector* _Cont)
    {
        InitBackInserter(inserter, _Cont);
        return inserter;
    }

    internal static unsafe std.BackInserter* InitBackInserter(std.BackInserter* inserter, std.NativeByteVector* _Cont)
    {
        *(std.NativeByteVector**)inserter = _Cont;
        return inserter;
    }

    internal static unsafe std.BackInserter* AppendToBackInserter(std.BackInserter* inserter, sbyte* _Val)
    {
        PushBackChar(*(std.NativeByteVector**)inserter, _Val);
        return inserter;
    }

    internal static unsafe std.BackInserter* DereferenceBackInserter(std.BackInserter* inserter)
    {
        return inserter;
    }

    internal static unsafe std.BackInserter* IncrementBackInserter(std.BackInserter* inserter)
    {
        return inserter;
    }

    /// <summary>
    /// Copies the range into uninitialized bytes with the vector's allocator at byte 8.
    /// </summary>
    internal static unsafe sbyte* CopyToUninitialized(std.NativeByteVector* vector, std.ByteVectorConstIterator _First, std.ByteVectorConstIterator _Last, sbyte* _Ptr)
    {
        return CopyByteRangeUninitialized(_First, _Last, _Ptr, (std.CharAllocator*)((byte*)vector + 8));
    }

    internal static unsafe sbyte* DereferenceByteIterator(std.ByteVectorIterator* iterator)
    {
        return DereferenceByteConstIterator((std.ByteVectorConstIterator*)iterator);
    }

    /// <summary>
    /// Both iterators must be attached and must share a container link before their positions are
    /// compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RangeIteratorEquals(std.ByteVectorConstIterator* iterator, std.ByteVectorConstIterator* _Right)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator) || !IteratorBaseAuxEquals((std._Iterator_base_aux*)iterator, (std._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        return *(sbyte**)((byte*)iterator + 4) == *(sbyte**)((byte*)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RangeIteratorNotEquals(std.ByteVectorConstIterator* iterator, std.ByteVectorConstIterator* _Right)
    {
        return !RangeIteratorEquals(iterator, _Right);
    }

    internal static unsafe std.ByteVectorIterator* PreIncrementByteIterator(std.ByteVectorIterator* iterator)
    {
        PreIncrementRangeIterator((std.ByteVectorConstIterator*)iterator);
        return iterator;
    }

    /// <summary>
    /// The last position is one past the data and cannot be read; the handler is called for it or
    /// anything beyond it.
    /// </summary>
    internal static unsafe sbyte* DereferenceByteConstIterator(std.ByteVectorConstIterator* iterator)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator))
            _invalid_parameter_noinfo();
        sbyte* current = *(sbyte**)((byte*)iterator + 4);
        byte* container = (byte*)GetIteratorContainer((std._Iterator_base_aux*)iterator);
        if (current >= *(sbyte**)(container + 16))
            _invalid_parameter_noinfo();
        return current;
    }

    /// <summary>
    /// Allocated bytes, end minus first; 0 when the vector has no block.
    /// </summary>
    internal static unsafe uint GetByteVectorCapacity(std.NativeByteVector* vector)
    {
        sbyte* first = *(sbyte**)((byte*)vector + 12);
        if (first == null)
            return 0u;
        return (uint)(*(sbyte**)((byte*)vector + 20) - first);
    }

    /// <summary>
    /// Returns one past the last byte written: with a count of 3 at position p, it returns p + 3.
    /// </summary>
    internal static unsafe sbyte* FillCharRangeCount(std.NativeByteVector* vector, sbyte* _Ptr, uint _Count, sbyte* _Val)
    {
        FillCharsUninitialized(_Ptr, _Count, _Val, (std.CharAllocator*)((byte*)vector + 8));
        return _Ptr + _Count;
    }

    /// <summary>
    /// Stepping from last, the end position, calls the handler before the pointer advances.
    /// </summary>
    internal static unsafe std.ByteVectorConstIterator* PreIncrementRangeIterator(std.ByteVectorConstIterator* iterator)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator))
            _invalid_parameter_noinfo();
        sbyte** current = (sbyte**)((byte*)iterator + 4);
        byte* container = (byte*)GetIteratorContainer((std._Iterator_base_aux*)iterator);
        if (*current >= *(sbyte**)(container + 16))
            _invalid_parameter_noinfo();
        *current = *current + 1;
        return iterator;
    }

    /// <summary>
    /// Signed byte distance of this iterator from the right one: positions 10 and 4 give 6, and the
    /// reverse order gives -6.
    /// </summary>
    internal static unsafe int RangeIteratorDistance(std.ByteVectorConstIterator* iterator, std.ByteVectorConstIterator* _Right)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator) || !IteratorBaseAuxEquals((std._Iterator_base_aux*)iterator, (std._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        return (int)(*(sbyte**)((byte*)iterator + 4) - *(sbyte**)((byte*)_Right + 4));
    }

    internal static unsafe std.ByteVectorIterator* AdvanceByteIterator(std.ByteVectorIterator* iterator, int _Off)
    {
        AdvanceRangeIterator((std.ByteVectorConstIterator*)iterator, _Off);
        return iterator;
    }

    /// <summary>
    /// The target must stay between first and last: with 5 bytes and the iterator at 3, +2 reaches
    /// last and +3 calls the handler. A negative offset may go back as far as first. The moved
    /// pointer is stored even after the handler runs.
    /// </summary>
    internal static unsafe std.ByteVectorConstIterator* AdvanceRangeIterator(std.ByteVectorConstIterator* iterator, int _Off)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator))
            _invalid_parameter_noinfo();
        sbyte** current = (sbyte**)((byte*)iterator + 4);
        byte* container = (byte*)GetIteratorContainer((std._Iterator_base_aux*)iterator);
        sbyte* moved = *current + _Off;
        if (moved > *(sbyte**)(container + 16) || moved < *(sbyte**)(container + 12))
            _invalid_parameter_noinfo();
        *current = moved;
        return iterator;
    }

    internal static unsafe sbyte* GetByteIteratorPointer(std.ByteVectorConstIterator* iterator)
    {
        return *(sbyte**)((byte*)iterator + 4);
    }

    /// <summary>
    /// An undefined move falls back to copying; see MoveCharRange.
    /// </summary>
    internal static unsafe sbyte* MoveCharsUninitialized(std.NativeByteVector* vector, sbyte* _First, sbyte* _Last, sbyte* _Ptr)
    {
        return TransferChars(_First, _Last, _Ptr, (std.CharAllocator*)((byte*)vector + 8));
    }

    internal static unsafe sbyte* CopyCharRange(std.NativeByteVector* vector, sbyte* _First, sbyte* _Last, sbyte* _Ptr)
    {
        return CopyCharsToUninitialized(_First, _Last, _Ptr, (std.CharAllocator*)((byte*)vector + 8));
    }

    /// <summary>
    /// Swaps the outer pair and moves both ends inward until they meet. "abcd" becomes "dcba" after
    /// two swaps, "abc" needs one swap with b left in place, and an empty range does nothing.
    /// </summary>
    internal static unsafe void ReverseCharRange(std.NativeByteVector* vector, sbyte* _First, sbyte* _Last)
    {
        while (_First != _Last)
        {
            _Last--;
            if (_First == _Last)
                break;
            IterSwapChars(_First, _Last);
            _First++;
        }
    }

    #endregion

    #region Value vectors

    /// <summary>
    /// Capacity in slots, not bytes: 64 bytes of storage give 64 / 16 = 4 values.
    /// </summary>
    internal static unsafe uint GetVectorCapacity(std.NativeValueVector* vector)
    {
        byte* first = *(byte**)((byte*)vector + 12);
        if (first == null)
            return 0u;
        return (uint)((*(byte**)((byte*)vector + 20) - first) / ValueSize);
    }

    /// <summary>
    /// Value vectors share the byte vector's layout, allocator at 8 and first, last and end at 12,
    /// 16 and 20, but step in ValueSize units.
    /// </summary>
    internal static unsafe std.ValueVectorIterator* CreateVectorEndIterator(std.NativeValueVector* vector, std.ValueVectorIterator* result)
    {
        InitVectorIterator(result, *(XmlRpcValue**)((byte*)vector + 16), (std._Container_base_aux*)vector);
        return result;
    }

    internal static unsafe std.ValueVectorIterator* CreateVectorBeginIterator(std.NativeValueVector* vector, std.ValueVectorIterator* result)
    {
        InitVectorIterator(result, *(XmlRpcValue**)((byte*)vector + 12), (std._Container_base_aux*)vector);
        return result;
    }

    /// <summary>
    /// Used slots; 48 bytes between first and last give a count of 3.
    /// </summary>
    internal static unsafe uint GetVectorCount(std.NativeValueVector* vector)
    {
        return (uint)((*(byte**)((byte*)vector + 16) - *(byte**)((byte*)vector + 12)) / ValueSize);
    }

    /// <summary>
    /// Same rules as ReserveBuffer: the pointers are cleared first, zero returns false, and too
    /// large a request goes to ThrowVectorLengthError.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveVector(std.NativeValueVector* vector, uint _Capacity)
    {
        XmlRpcValue** first = (XmlRpcValue**)((byte*)vector + 12);
        XmlRpcValue** last = (XmlRpcValue**)((byte*)vector + 16);
        XmlRpcValue** end = (XmlRpcValue**)((byte*)vector + 20);
        *first = null;
        *last = null;
        *end = null;
        if (_Capacity == 0u)
            return false;

        if (GetVectorMaxSize(vector) < _Capacity)
        {
            ThrowVectorLengthError();
        }
        else
        {
            *first = AllocateVectorBlock((std.ValueAllocator*)((byte*)vector + 8), _Capacity);
            *last = *first;
            *end = (XmlRpcValue*)((byte*)*first + (int)_Capacity * ValueSize);
        }
        return true;
    }

    /// <summary>
    /// Destroys only the live values from first to last, then releases the block with its capacity
    /// given in slots.
    /// </summary>
    internal static unsafe void ReleaseVector(std.NativeValueVector* vector)
    {
        XmlRpcValue** first = (XmlRpcValue**)((byte*)vector + 12);
        XmlRpcValue** last = (XmlRpcValue**)((byte*)vector + 16);
        XmlRpcValue** end = (XmlRpcValue**)((byte*)vector + 20);
        if (*first != null)
        {
            DestroyVectorRange(vector, *first, *last);
            DeallocateVectorBlock((std.ValueAllocator*)((byte*)vector + 8), *first, (uint)(((byte*)*end - (byte*)*first) / ValueSize));
        }
        *first = null;
        *last = null;
        *end = null;
    }

    /// <summary>
    /// Returns the slot just past the filled ones, _Count * ValueSize bytes after _Ptr.
    /// </summary>
    internal static unsafe XmlRpcValue* FillValuesUninitialized(std.NativeValueVector* vector, XmlRpcValue* _Ptr, uint _Count, XmlRpcValue* _Val)
    {
        FillXmlRpcValues(_Ptr, _Count, _Val, (std.ValueAllocator*)((byte*)vector + 8));
        return (XmlRpcValue*)((byte*)_Ptr + (int)(_Count * ValueSize));
    }

    /// <summary>
    /// InitValueAllocator and CopyValueAllocator do nothing to the allocator.
    /// </summary>
    internal static unsafe std.ValueAllocator* InitValueAllocator(std.ValueAllocator* allocator)
    {
        return allocator;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ValueAllocator* CopyValueAllocator(std.ValueAllocator* allocator, std.ValueAllocator* source)
    {
        return allocator;
    }

    /// <summary>
    /// Forwards to GetValueAllocatorMaxSize, a fixed count of slots.
    /// </summary>
    internal static unsafe uint GetVectorMaxSize(std.NativeValueVector* vector)
    {
        return GetValueAllocatorMaxSize((std.ValueAllocator*)((byte*)vector + 8));
    }

    internal static unsafe void DestroyVectorRange(std.NativeValueVector* vector, XmlRpcValue* _First, XmlRpcValue* _Last)
    {
        DestroyXmlRpcRange(_First, _Last, (std.ValueAllocator*)((byte*)vector + 8));
    }

    /// <summary>
    /// Ignores the count and frees the whole block with delete, so blocks must come from
    /// AllocateVectorBlock.
    /// </summary>
    internal static unsafe void DeallocateVectorBlock(std.ValueAllocator* allocator, XmlRpcValue* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe XmlRpcValue* AllocateVectorBlock(std.ValueAllocator* allocator, uint _Count)
    {
        return AllocateXmlRpcValues(_Count, null);
    }

    /// <summary>
    /// Fixed element limit; ReserveVector compares requests against it.
    /// </summary>
    internal static unsafe uint GetValueAllocatorMaxSize(std.ValueAllocator* allocator)
    {
        uint count = 268435455u;
        return 0u < count ? count : 1u;
    }

    internal static unsafe std.ValueVectorIterator* InitVectorIterator(std.ValueVectorIterator* iterator, XmlRpcValue* _Ptr, std._Container_base_aux* _Pvector)
    {
        InitValueVectorIterator((std.ValueVectorConstIterator*)iterator, _Ptr, _Pvector);
        return iterator;
    }

    /// <summary>
    /// Applies the same inclusive first-to-last range check as the byte iterator, compared as value
    /// pointers.
    /// </summary>
    internal static unsafe std.ValueVectorConstIterator* InitValueVectorIterator(std.ValueVectorConstIterator* iterator, XmlRpcValue* _Ptr, std._Container_base_aux* _Pvector)
    {
        InitValueIteratorBase((std.ValueIteratorBase*)iterator);
        if (_Pvector == null || *(XmlRpcValue**)((byte*)_Pvector + 12) > _Ptr || _Ptr > *(XmlRpcValue**)((byte*)_Pvector + 16))
            _invalid_parameter_noinfo();
        AttachIteratorToContainer((std._Iterator_base_aux*)iterator, _Pvector);
        *(XmlRpcValue**)((byte*)iterator + 4) = _Ptr;
        return iterator;
    }

    internal static unsafe std.ValueIteratorBase* InitValueIteratorBase(std.ValueIteratorBase* iterator)
    {
        InitValueIteratorRoot((std.ValueIteratorRoot*)iterator);
        return iterator;
    }

    internal static unsafe std.ValueIteratorRoot* InitValueIteratorRoot(std.ValueIteratorRoot* iterator)
    {
        ResetIteratorBaseAux((std._Iterator_base_aux*)iterator);
        return iterator;
    }

    /// <summary>
    /// The byte difference is divided by ValueSize, so iterators 80 bytes apart are 5 values apart.
    /// </summary>
    internal static unsafe int VectorIteratorDistance(std.ValueVectorConstIterator* iterator, std.ValueVectorConstIterator* _Right)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator) || !IteratorBaseAuxEquals((std._Iterator_base_aux*)iterator, (std._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        return (int)((*(byte**)((byte*)iterator + 4) - *(byte**)((byte*)_Right + 4)) / ValueSize);
    }

    internal static unsafe std.ValueVectorIterator* AdvanceVectorIterator(std.ValueVectorIterator* iterator, int _Off)
    {
        AdvanceValueIterator((std.ValueVectorConstIterator*)iterator, _Off);
        return iterator;
    }

    /// <summary>
    /// The offset is counted in values and scaled by ValueSize: +2 moves 32 bytes. The result must
    /// stay between first and last inclusive.
    /// </summary>
    internal static unsafe std.ValueVectorConstIterator* AdvanceValueIterator(std.ValueVectorConstIterator* iterator, int _Off)
    {
        if (!IteratorBaseAuxIsValid((std._Iterator_base_aux*)iterator))
            _invalid_parameter_noinfo();
        XmlRpcValue** current = (XmlRpcValue**)((byte*)iterator + 4);
        byte* container = (byte*)GetIteratorContainer((std._Iterator_base_aux*)iterator);
        XmlRpcValue* moved = (XmlRpcValue*)((byte*)*current + _Off * ValueSize);
        if (moved > *(XmlRpcValue**)(container + 16) || moved < *(XmlRpcValue**)(container + 12))
            _invalid_parameter_noinfo();
        *current = moved;
        return iterator;
    }

    /// <summary>
    /// Copies into uninitialized slots with the vector's value allocator at byte 8.
    /// </summary>
    internal static unsafe XmlRpcValue* CopyValuesUninitialized(std.NativeValueVector* vector, XmlRpcValue* _First, XmlRpcValue* _Last, XmlRpcValue* _Ptr)
    {
        return CopyXmlRpcValuesUninitialized(_First, _Last, _Ptr, (std.ValueAllocator*)((byte*)vector + 8));
    }

    /// <summary>
    /// Copy-constructs into raw slot memory; the allocator is not consulted.
    /// </summary>
    internal static unsafe void ConstructXmlRpcValueAt(std.ValueAllocator* allocator, XmlRpcValue* _Ptr, XmlRpcValue* _Val)
    {
        ConstructXmlRpcValueCopy(_Ptr, _Val);
    }

    /// <summary>
    /// These three forward with flag 0, so the value's contents are released but the slot's memory
    /// stays in place.
    /// </summary>
    internal static unsafe void DestroyXmlRpcValueInPlace(std.ValueAllocator* allocator, XmlRpcValue* _Ptr)
    {
        DestroyXmlRpcValuePointer(_Ptr);
    }

    internal static unsafe void DestroyXmlRpcValuePointer(XmlRpcValue* _Ptr)
    {
        DestroyXmlRpcValueRaw(_Ptr, 0u);
    }

    internal static unsafe void* DestroyXmlRpcValueRaw(XmlRpcValue* value, uint flags)
    {
        DestroyXmlRpcValue(value);
        if ((flags & 1u) != 0u)
            delete(value);
        return value;
    }

    /// <summary>
    /// Steps by ValueSize until _First equals _Last, so the distance between them must be a whole
    /// number of slots.
    /// </summary>
    internal static unsafe void DestroyXmlRpcRange(XmlRpcValue* _First, XmlRpcValue* _Last, std.ValueAllocator* _Al, std._Nonscalar_ptr_iterator_tag category)
    {
        for (; _First != _Last; _First = (XmlRpcValue*)((byte*)_First + ValueSize))
            DestroyXmlRpcValueInPlace(_Al, _First);
    }

    /// <summary>
    /// Assigns _Val into each slot in turn, so every slot in the range must already hold a
    /// constructed value.
    /// </summary>
    internal static unsafe void FillXmlRpcRange(XmlRpcValue* _First, XmlRpcValue* _Last, XmlRpcValue* _Val)
    {
        for (; _First != _Last; _First = (XmlRpcValue*)((byte*)_First + ValueSize))
            AssignXmlRpcValue(_First, _Val);
    }

    /// <summary>
    /// Move requests are carried out as plain copies through CopyXmlRpcValuesInto.
    /// </summary>
    internal static unsafe XmlRpcValue* MoveXmlRpcValues(XmlRpcValue* _First, XmlRpcValue* _Last, XmlRpcValue* _Dest, std.ValueAllocator* _Al, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        return CopyXmlRpcValuesInto(_First, _Last, _Dest, _Al);
    }

    /// <summary>
    /// Copies from the back so that a destination overlapping the source's tail is written before
    /// it is read. _Dest is the end of the target; three values ending at D fill D - 48 up to D,
    /// and D - 48 is returned.
    /// </summary>
    internal static unsafe XmlRpcValue* CopyXmlRpcBackward(XmlRpcValue* _First, XmlRpcValue* _Last, XmlRpcValue* _Dest, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        while (_First != _Last)
        {
            _Last = (XmlRpcValue*)((byte*)_Last - ValueSize);
            _Dest = (XmlRpcValue*)((byte*)_Dest - ValueSize);
            AssignXmlRpcValue(_Dest, _Last);
        }
        return _Dest;
    }

    internal static unsafe XmlRpcValue* GetCheckedValueBase(XmlRpcValue** _It)
    {
        // Unwraps a plain pointer iterator; the tag picks the overload that simply dereferences
        // it.
        return GetCheckedValueBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
    }

    internal static unsafe XmlRpcValue* GetCheckedValueBase(XmlRpcValue** _It, std._Unchanged_checked_iterator_base_type_tag category)
    {
        return *_It;
    }

    #endregion

    #region Allocators

    /// <summary>
    /// Ignores the count and frees with delete, pairing with AllocateAuxContainers.
    /// </summary>
    internal static unsafe void DeallocateAuxContainer(std.AuxAllocator* allocator, std._Aux_cont* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe std._Aux_cont* AllocateAuxContainers(std.AuxAllocator* allocator, uint _Count)
    {
        return AllocateAuxStorage(_Count, null);
    }

    /// <summary>
    /// The three auxiliary allocator initializers ignore their source and return the allocator as
    /// it is.
    /// </summary>
    internal static unsafe std.AuxAllocator* InitAuxAllocatorFromChars(std.AuxAllocator* allocator, std.CharAllocator* source)
    {
        return allocator;
    }

    internal static unsafe std.AuxAllocator* InitAuxAllocatorFromValues(std.AuxAllocator* allocator, std.ValueAllocator* source)
    {
        return allocator;
    }

    internal static unsafe std.AuxAllocator* InitAuxAllocatorFromPairs(std.AuxAllocator* allocator, std.PairAllocator* source)
    {
        return allocator;
    }

    /// <summary>
    /// Reads the sentry's ok flag byte at offset 4; nonzero means the stream was ready for output.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SentryIsOk(std.NativeOutputStream.sentry* sentry)
    {
        return *((byte*)sentry + 4) != 0;
    }

    #endregion

    #region Character ranges

    /// <summary>
    /// Swapping a byte with itself is skipped.
    /// </summary>
    internal static unsafe void SwapChars(sbyte* _Left, sbyte* _Right)
    {
        if (_Left != _Right)
        {
            sbyte held = *_Left;
            *_Left = *_Right;
            *_Right = held;
        }
    }

    internal static unsafe void IterSwapChars(sbyte* _Left, sbyte* _Right)
    {
        SwapChars(_Left, _Right);
    }

    /// <summary>
    /// Bytes have nothing to destroy, so this overload is empty.
    /// </summary>
    internal static unsafe void DestroyCharRange(sbyte* _First, sbyte* _Last, std.CharAllocator* _Al, std._Scalar_ptr_iterator_tag category)
    {
    }

    internal static unsafe void FillCharSpan(sbyte* _First, sbyte* _Last, sbyte* _Val)
    {
        for (; _First != _Last; _First++)
            *_First = *_Val;
    }

    /// <summary>
    /// Counts down to zero, so a count of 0 writes nothing.
    /// </summary>
    internal static unsafe void FillCharCountChecked(sbyte* _First, uint _Count, sbyte* _Val, std._Range_checked_iterator_tag category)
    {
        for (; 0u < _Count; _Count--, _First++)
            *_First = *_Val;
    }

    internal static unsafe void FillCharsScalar(sbyte* _First, uint _Count, sbyte* _Val, std.CharAllocator* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        FillCharCount(_First, _Count, _Val);
    }

    /// <summary>
    /// memmove_s is given count as the destination size, so overlapping ranges copy correctly and
    /// the bound check passes. It returns _Dest + count; an empty range skips the call and returns
    /// _Dest.
    /// </summary>
    internal static unsafe sbyte* CopyCharsToDestination(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.CharAllocator* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        uint count = (uint)(_Last - _First);
        sbyte* end = _Dest + count;
        if (count > 0u)
            memmove_s(_Dest, count, _First, count);
        return end;
    }

    /// <summary>
    /// Same behaviour as CopyCharsToDestination, reached through the checked-range overload.
    /// </summary>
    internal static unsafe sbyte* CopyCharRangeChecked(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.CharAllocator* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        uint count = (uint)(_Last - _First);
        sbyte* end = _Dest + count;
        if (count > 0u)
            memmove_s(_Dest, count, _First, count);
        return end;
    }

    /// <summary>
    /// _Dest is the end of the destination: 5 bytes copied to an end of p + 10 fill p + 5 up to p +
    /// 10, and p + 5 is returned.
    /// </summary>
    internal static unsafe sbyte* CopyCharsBackward(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        int count = (int)(_Last - _First);
        sbyte* start = _Dest - count;
        if (count > 0)
            memmove_s(start, (uint)count, _First, (uint)count);
        return start;
    }

    /// <summary>
    /// An undefined move falls back to copying the bytes.
    /// </summary>
    internal static unsafe sbyte* MoveCharRange(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.CharAllocator* _Al, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        return CopyCharsToUninitialized(_First, _Last, _Dest, _Al);
    }

    /// <summary>
    /// Reads as many bytes from _First2 as the first range holds, so the second range must be at
    /// least that long.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RangeEqualsChar(sbyte* _First1, sbyte* _Last1, sbyte* _First2, std.forward_iterator_tag iteratorCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        for (; _First1 != _Last1; _First1++, _First2++)
        {
            if (*_First1 != *_First2)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Adds the range length to the running offset: an offset of 3 and a 4-byte range give 7.
    /// </summary>
    internal static unsafe void AdvanceOffset(sbyte* _First, sbyte* _Last, uint* _Off, std.random_access_iterator_tag category)
    {
        *_Off += (uint)(_Last - _First);
    }

    /// <summary>
    /// Reduces a checked byte iterator to its raw pointer, read from offset 4.
    /// </summary>
    internal static unsafe sbyte* GetCheckedByteBase(std.ByteVectorConstIterator* _It)
    {
        return GetCheckedByteBase(_It, default(std._Different_checked_iterator_base_type_tag));
    }

    internal static unsafe sbyte* GetCheckedByteBase(std.ByteVectorConstIterator* _It, std._Different_checked_iterator_base_type_tag category)
    {
        return GetByteIteratorPointer(_It);
    }

    /// <summary>
    /// Plain char pointers need no unwrapping; the pointer itself is returned.
    /// </summary>
    internal static unsafe sbyte* GetCheckedCharBase(sbyte** _It)
    {
        return GetCheckedCharBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
    }

    internal static unsafe sbyte* GetCheckedCharBase(sbyte** _It, std._Unchanged_checked_iterator_base_type_tag category)
    {
        return *_It;
    }

    #endregion

    #region Iterator categories

    /// <summary>
    /// These tag helpers carry no data. They return a default tag or the category pointer
    /// unchanged, and serve only to choose among the overloads above, such as scalar versus
    /// non-scalar and random-access versus forward.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* GetCharIteratorCategory(std.random_access_iterator_tag* category, sbyte** iterator)
    {
        return category;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetValuePointerCategory(XmlRpcValue** first, XmlRpcValue** destination)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetCharPointerCategory(sbyte** first, sbyte** destination)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe std.random_access_iterator_tag* GetValueIteratorCategory(std.random_access_iterator_tag* category, XmlRpcValue** first, XmlRpcValue** last)
    {
        return category;
    }

    /// <summary>
    /// The undefined-move tag sends value moves to the copying path in MoveXmlRpcValues.
    /// </summary>
    internal static unsafe std._Undefined_move_tag GetValueMoveTag(XmlRpcValue** iterator)
    {
        return default(std._Undefined_move_tag);
    }

    internal static unsafe std.random_access_iterator_tag* GetRangeIteratorCategory(std.random_access_iterator_tag* category, std.ByteVectorConstIterator* first, std.ByteVectorConstIterator* last)
    {
        return category;
    }

    /// <summary>
    /// Marks byte-iterator-to-pointer copies as scalar, so they take the memmove_s path.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag GetRangeToPointerCategory(std.ByteVectorConstIterator* first, sbyte** destination)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe std.random_access_iterator_tag* GetCharRangeCategory(std.random_access_iterator_tag* category, sbyte** first, sbyte** last)
    {
        return category;
    }

    internal static unsafe std._Undefined_move_tag GetUndefinedMoveTag(sbyte** iterator)
    {
        return default(std._Undefined_move_tag);
    }

    #endregion
}
