/*
 * Tagged XML-RPC values, and the native containers they own, are handled here through raw 32-bit
 * memory at fixed offsets: an 8-byte tag-and-padding head with the content word at offset 8, and
 * vectors and trees laid out as the std types describe. The native client is reached through two
 * ThisCall imports, and the rest works on memory those objects and helpers allocate. Value
 * assignment and equality dispatch on the tag and fall through to the byte vector, value array and
 * tree routines, which in turn build on the allocator and character-range helpers. The helpers
 * keep no state of their own, but order matters: contents are released before a tag changes, and a
 * tree must have its head before nodes are copied into it.
 */
using System.Runtime.InteropServices;
using System.Security;
using TreeNode = std.TreeBase._Node;

internal partial class XmlRpcNative
{
    #region Native imports

    /// <summary>
    /// ThisCall passes the implementation pointer as the native this pointer, and U1 marshals the
    /// one-byte native bool, so only that byte decides the result.
    /// </summary>
    [DllImport("ObreLio.dll", EntryPoint = "?execute@XmlRpcImplementation@@QAE_NPBDABVXmlRpcValue@@AAV2@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ExecuteImplementation(XmlRpcImplementation* implementation, sbyte* method, XmlRpcValue* parameters, XmlRpcValue* result);

    /// <summary>
    /// Runs the native destructor on the object in place, again with the implementation as this.
    /// </summary>
    [DllImport("ObreLio.dll", EntryPoint = "??1XmlRpcImplementation@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyImplementation(XmlRpcImplementation* implementation);

    #endregion

    #region Values

    /// <summary>
    /// Releases what the value owns, then copies rhs's tag and content. Strings, dates, binary
    /// data, lists and records are copied into new storage; the other types copy the eight content
    /// bytes. Assigning a value to itself changes nothing.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe XmlRpcValue* AssignXmlRpcValue(XmlRpcValue* value, XmlRpcValue* rhs)
    {
        // Without this guard the release below would free rhs's own content before it is copied.
        if (value == rhs)
            return value;
        // Runs while the old tag is still in place, so that tag decides what gets freed.
        DestroyXmlRpcValueContents(value);
        // For the owning types this word is a pointer; for booleans, ints and doubles it is read
        // here but only the default branch uses the content.
        void* source = *(void**)((byte*)rhs + 8);
        void** content = (void**)((byte*)value + 8);
        switch (*(XmlRpcValue.Type*)rhs)
        {
            // _strdup gives the value its own copy of the characters.
            case XmlRpcValue.Type.TypeString:
                *content = _strdup((sbyte*)source);
                break;
            // The broken-down time is copied whole: 36 bytes into a new block.
            case XmlRpcValue.Type.TypeDateTime:
                *content = @new((uint)sizeof(tm));
                memcpy(*content, source, (uint)sizeof(tm));
                break;
            // A new vector is initialized, given room for the source's byte count, and filled from
            // the source's first-to-last range; the copy's end becomes the new last pointer at
            // offset 16. If ReserveBuffer reports false, no bytes are copied and the vector stays
            // as initialized.
            case XmlRpcValue.Type.TypeBase64:
                std.NativeByteVector* bytes = (std.NativeByteVector*)@new((uint)sizeof(std.NativeByteVector));
                InitContainerBaseAux((std._Container_base_aux*)bytes);
                if (ReserveBuffer(bytes, GetByteVectorSize((std.NativeByteVector*)source)))
                    *(sbyte**)((byte*)bytes + 16) = CopyCharRange(bytes, *(sbyte**)((byte*)source + 12), *(sbyte**)((byte*)source + 16), *(sbyte**)((byte*)bytes + 12));
                *content = bytes;
                break;
            // The 12-byte array header is allocated and then copy-constructed from the source
            // array, elements included.
            case XmlRpcValue.Type.TypeArray:
                *content = ConstructValueArray((XmlRpcValue.ValueArray*)@new((uint)sizeof(XmlRpcValue.ValueArray)), (XmlRpcValue.ValueArray*)source);
                break;
            case XmlRpcValue.Type.TypeStruct:
                // InitTree must run before CopyTree, because copied nodes hang their missing
                // children on this tree's head.
                std.NativeTree* map = (std.NativeTree*)@new((uint)sizeof(std.NativeStructMap));
                InitTree(map);
                CopyTree(map, (std.NativeTree*)source);
                *content = map;
                break;
            // Invalid, boolean, int and double values copy all eight content bytes, which a double
            // fills entirely.
            default:
                *(long*)content = *(long*)((byte*)rhs + 8);
                break;
        }
        *(XmlRpcValue.Type*)value = *(XmlRpcValue.Type*)rhs;
        return value;
    }

    /// <summary>
    /// Values of different types are unequal. Strings and binary data compare their bytes, dates
    /// through TmEquals, and lists and records element by element, keys included. Two
    /// invalid values are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool XmlRpcValuesEqual(XmlRpcValue* value, XmlRpcValue* other)
    {
        // For example, an int 1 and a boolean true are unequal here before their content is looked
        // at.
        if (*(XmlRpcValue.Type*)value != *(XmlRpcValue.Type*)other)
            return false;
        byte* left = (byte*)value + 8;
        byte* right = (byte*)other + 8;
        switch (*(XmlRpcValue.Type*)value)
        {
            case XmlRpcValue.Type.TypeBoolean:
                return *(bool*)left == *(bool*)right;
            case XmlRpcValue.Type.TypeInt:
                return *(int*)left == *(int*)right;
            // Plain double comparison: NaN never equals itself, while 0.0 equals -0.0.
            case XmlRpcValue.Type.TypeDouble:
                return *(double*)left == *(double*)right;
            // The lengths are compared first, so the byte comparison only reads length bytes:
            // "abc" against "abd" passes the length check and fails on the third byte.
            case XmlRpcValue.Type.TypeString:
                uint length = strlen(*(sbyte**)left);
                return length == strlen(*(sbyte**)right)
                    && RangeEqualsChar(*(sbyte**)left, *(sbyte**)left + length, *(sbyte**)right, default(std.forward_iterator_tag), default(std._Range_checked_iterator_tag));
            case XmlRpcValue.Type.TypeDateTime:
                return TmEquals(*(tm**)left, *(tm**)right);
            // Equal sizes let the left vector's first-to-last range be compared against the
            // right's bytes from its first pointer on.
            case XmlRpcValue.Type.TypeBase64:
                byte* bytes = *(byte**)left;
                byte* otherBytes = *(byte**)right;
                return GetByteVectorSize((std.NativeByteVector*)bytes) == GetByteVectorSize((std.NativeByteVector*)otherBytes)
                    && RangeEqualsChar(*(sbyte**)(bytes + 12), *(sbyte**)(bytes + 16), *(sbyte**)(otherBytes + 12), default(std.forward_iterator_tag), default(std._Range_checked_iterator_tag));
            case XmlRpcValue.Type.TypeArray:
                return ValueArraysEqual(*(XmlRpcValue.ValueArray**)left, *(XmlRpcValue.ValueArray**)right);
            // Equal counts let both maps be walked in lockstep while only the left end is checked;
            // pairs line up in tree order, keys compared as strings and the values at pair offset
            // 32 compared recursively.
            case XmlRpcValue.Type.TypeStruct:
                std.NativeTree* map = *(std.NativeTree**)left;
                std.NativeTree* otherMap = *(std.NativeTree**)right;
                if (GetTreeSize(map) != GetTreeSize(otherMap))
                    return false;
                std.NativeTree.const_iterator position, end, otherPosition;
                CreateBeginIterator(map, (std.NativeTree.iterator*)&position);
                CreateEndIterator(map, (std.NativeTree.iterator*)&end);
                CreateBeginIterator(otherMap, (std.NativeTree.iterator*)&otherPosition);
                for (; ConstIteratorNotEquals(&position, &end); PreIncrementConstIterator(&position), PreIncrementConstIterator(&otherPosition))
                {
                    std.NativePair* pair = DereferenceIterator(&position);
                    std.NativePair* otherPair = DereferenceIterator(&otherPosition);
                    if (!StringEquals(GetPairKey(pair), GetStringCStr(GetPairKey(otherPair)))
                        || XmlRpcValuesDiffer((XmlRpcValue*)((byte*)pair + 32), (XmlRpcValue*)((byte*)otherPair + 32)))
                        return false;
                }
                return true;
        }
        // Two invalid values reach this point and are equal.
        return true;
    }

    /// <summary>
    /// Throws on any mismatch; no conversion between types is attempted.
    /// </summary>
    internal static unsafe void AssertType(XmlRpcValue* value, XmlRpcValue.Type type)
    {
        if (*(XmlRpcValue.Type*)value != type)
            throw new System.InvalidOperationException("type error");
    }

    /// <summary>
    /// The value must be an array with at least size elements.
    /// </summary>
    internal static unsafe void AssertArraySize(XmlRpcValue* value, int size)
    {
        // The type check runs first so the content word is known to be an array pointer before it
        // is read. With 3 elements, size 3 passes and size 4 throws.
        AssertType(value, XmlRpcValue.Type.TypeArray);
        if (GetArraySize(*(XmlRpcValue.ValueArray**)((byte*)value + 8)) < size)
            throw new System.ArgumentOutOfRangeException(nameof(size), "index error");
    }

    /// <summary>
    /// An invalid value becomes an array of size elements; an array shorter than size grows to it.
    /// Any other type is a type error.
    /// </summary>
    internal static unsafe void EnsureArraySize(XmlRpcValue* value, int size)
    {
        // Both branches below use the content slot, so its address is taken first.
        XmlRpcValue.ValueArray** array = (XmlRpcValue.ValueArray**)((byte*)value + 8);
        // An invalid value has no content to release, so it is turned into a new array directly.
        if (*(XmlRpcValue.Type*)value == XmlRpcValue.Type.TypeInvalid)
        {
            *(XmlRpcValue.Type*)value = XmlRpcValue.Type.TypeArray;
            *array = ConstructValueArray((XmlRpcValue.ValueArray*)@new((uint)sizeof(XmlRpcValue.ValueArray)), size);
            return;
        }
        AssertType(value, XmlRpcValue.Type.TypeArray);
        // Only grows: a 5-element array asked for 3 keeps its 5 elements.
        if (GetArraySize(*array) < size)
            ResizeValueArray(*array, size);
    }

    #endregion

    #region Container support

    /// <summary>
    /// The iterator's word is the container's auxiliary object, which holds the container.
    /// </summary>
    internal static unsafe std._Container_base_aux* GetIteratorContainer(std._Iterator_base_aux* iterator)
    {
        // The iterator's first word points at a _Aux_cont, whose first word in turn names the
        // container.
        return GetContainerBaseAux(*(std._Aux_cont**)iterator);
    }

    #endregion

    #region Tree

    /// <summary>
    /// Erases every node, then releases the head, so the tree holds nothing afterwards.
    /// </summary>
    internal static unsafe void DestroyTree(std.NativeTree* tree)
    {
        // The head pointer is saved before ClearTree, which erases the nodes but leaves the head.
        TreeNode* head = *(TreeNode**)((byte*)tree + 24);
        std.NodePointerAllocator* pointers = (std.NodePointerAllocator*)((byte*)tree + 16);
        ClearTree(tree);
        // The root, leftmost and rightmost links live in the head node, so they are destroyed
        // before the head itself is deallocated.
        DestroyNodePointer(pointers, GetTreeRootRef(tree));
        DestroyNodePointer(pointers, GetTreeLeftmostRef(tree));
        DestroyNodePointer(pointers, GetTreeRightmostRef(tree));
        // After the head is freed, the head pointer is nulled and the count set to 0, so the tree
        // no longer refers to freed memory.
        DeallocateNode((std.NodeAllocator*)((byte*)tree + 12), head, 1u);
        *(TreeNode**)((byte*)tree + 24) = null;
        *(int*)((byte*)tree + 28) = 0;
        DestroyTreeWrapper((std.TreeWrapper*)tree);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.NativeTree* AssignTree(std.NativeTree* tree, std.NativeTree* _Right)
    {
        // Clearing a tree assigned to itself would empty the source before the copy.
        if (tree != _Right)
        {
            ClearTree(tree);
            CopyTree(tree, _Right);
        }
        return tree;
    }

    /// <summary>
    /// Copies the subtree under _Rootnode, hanging its root from _Wherenode. Each copy takes the
    /// source node's pair and offset-64 byte, and its missing children point at this tree's head.
    /// Returns the new subtree's root, or the head when _Rootnode is the source's head.
    /// </summary>
    internal static unsafe TreeNode* CopyTreeNodes(std.NativeTree* tree, TreeNode* _Rootnode, TreeNode* _Wherenode)
    {
        TreeNode* head = *(TreeNode**)((byte*)tree + 24);
        // A nil source node is the source's head; answering with this tree's head makes every leaf
        // link of the copy point at its own head.
        if (*GetNodeIsNilRef(_Rootnode) != 0)
            return head;
        // The links start at the head and are replaced below once the children are copied; the
        // recursion is as deep as the tree is tall.
        TreeNode* node = AllocateNodes((std.NodeAllocator*)((byte*)tree + 12), 1u);
        *GetNodeLeftRef(node) = head;
        *GetNodeParentRef(node) = _Wherenode;
        *GetNodeRightRef(node) = head;
        // The key and value are copy-constructed, so the new node owns its own string and value.
        ConstructString(GetNodeKey(node), GetNodeKey(_Rootnode));
        ConstructXmlRpcValue((XmlRpcValue*)((byte*)GetNodeValuePtr(node) + 32), (XmlRpcValue*)((byte*)GetNodeValuePtr(_Rootnode) + 32));
        *GetNodeColorRef(node) = *GetNodeColorRef(_Rootnode);
        *GetNodeIsNilRef(node) = 0;
        *GetNodeLeftRef(node) = CopyTreeNodes(tree, *GetNodeLeftRef(_Rootnode), node);
        *GetNodeRightRef(node) = CopyTreeNodes(tree, *GetNodeRightRef(_Rootnode), node);
        return node;
    }

    /// <summary>
    /// One node with null links, its offset-64 byte set and its offset-65 byte clear; InitTree
    /// then makes it the head.
    /// </summary>
    internal static unsafe TreeNode* BuyHeadNode(std.NativeTree* tree)
    {
        TreeNode* node = AllocateNodes((std.NodeAllocator*)((byte*)tree + 12), 1u);
        std.NodePointerAllocator* pointers = (std.NodePointerAllocator*)((byte*)tree + 16);
        // The three links are constructed from this local null through the node pointer allocator.
        TreeNode* none = null;
        ConstructNodePointer(pointers, GetNodeLeftRef(node), &none);
        ConstructNodePointer(pointers, GetNodeParentRef(node), &none);
        ConstructNodePointer(pointers, GetNodeRightRef(node), &none);
        *GetNodeColorRef(node) = 1;
        *GetNodeIsNilRef(node) = 0;
        return node;
    }

    internal static unsafe TreeNode* AllocateNodeStorage(uint _Count, TreeNode* pointer)
    {
        // For example, 2 nodes take 2 × 72 = 144 bytes.
        return (TreeNode*)@new(_Count * (uint)sizeof(TreeNode));
    }

    /// <summary>
    /// The value at offset 32 goes first, then the key string.
    /// </summary>
    internal static unsafe void DestroyPair(std.NativePair* pair)
    {
        DestroyXmlRpcValue((XmlRpcValue*)((byte*)pair + 32));
        DestroyString(GetPairKey(pair));
    }

    internal static unsafe void DestroyMapWrapperBase(std.MapWrapperBase* map)
    {
        // The map wrapper base starts at the tree's address, so the tree routine takes it by a
        // cast.
        DestroyTree((std.NativeTree*)map);
    }

    internal static unsafe void DestroyTreeAllocatorBase(std.TreeAllocatorBase* tree)
    {
        // Only the container's auxiliary object needs releasing at this level.
        DestroyContainerBaseAux((std._Container_base_aux*)tree);
    }

    #endregion

    #region Byte vectors

    internal static unsafe void DestroyByteVector(std.NativeByteVector* vector)
    {
        // The byte buffer goes first, then the wrapper's own parts.
        ReleaseBuffer(vector);
        DestroyVectorWrapper((std.VectorWrapper*)vector);
    }

    internal static unsafe void DestroyVectorWrapperBase(std.VectorWrapperBase* vector)
    {
        DestroyContainerBaseAux((std._Container_base_aux*)vector);
    }

    /// <summary>
    /// Appends in place while last is short of end. Otherwise the block grows by half its
    /// capacity, or to the new size if that is more: the bytes move over, the new one follows,
    /// and the old block is released.
    /// </summary>
    internal static unsafe void PushBackChar(std.NativeByteVector* vector, sbyte* _Val)
    {
        // First, last and end sit at offsets 12, 16 and 20, and the char allocator at 8.
        sbyte** first = (sbyte**)((byte*)vector + 12);
        sbyte** last = (sbyte**)((byte*)vector + 16);
        sbyte** end = (sbyte**)((byte*)vector + 20);
        std.CharAllocator* allocator = (std.CharAllocator*)((byte*)vector + 8);
        uint size = GetByteVectorSize(vector);
        uint capacity = GetByteVectorCapacity(vector);
        // In-place case: the byte is constructed at last, and last moves on by one.
        if (size < capacity)
        {
            *last = FillCharRangeCount(vector, *last, 1u, _Val);
            return;
        }
        // At the maximum size, no byte can be added.
        if (GetByteVectorMaxSize(vector) - size < 1u)
            ThrowLengthError();
        // Capacity 10 grows to 15; capacity 1 grows to 1, then the check below raises it to size +
        // 1 = 2; capacity 0 gives 1. The 0 taken near the maximum is likewise raised.
        capacity = GetByteVectorMaxSize(vector) - capacity / 2u < capacity ? 0u : capacity + capacity / 2u;
        if (capacity < size + 1u)
            capacity = size + 1u;
        // The new block is filled before the old one is freed, so _Val can still be read if it
        // points into the old bytes.
        sbyte* block = AllocateChars(allocator, capacity);
        // The old bytes are moved into the block, and the new byte is written just past them.
        FillCharRangeCount(vector, MoveCharsUninitialized(vector, *first, *last, block), 1u, _Val);
        // A null first means the vector never had a block, so there is nothing to destroy or free.
        if (*first != null)
        {
            DestroyByteVectorRange(vector, *first, *last);
            // The old capacity, end minus first, is the count handed back to the allocator.
            DeallocateChars(allocator, *first, (uint)(*end - *first));
        }
        *end = block + capacity;
        *last = block + size + 1u;
        *first = block;
    }

    internal static unsafe void ThrowLengthError()
    {
        // Byte vectors and value vectors raise the same exception type and message on overflow.
        throw new System.InvalidOperationException("vector<T> too long");
    }

    #endregion

    #region Value vectors

    internal static unsafe void ThrowVectorLengthError()
    {
        throw new System.InvalidOperationException("vector<T> too long");
    }

    /// <summary>
    /// Placement form: copy-constructs _Val into the slot at _Ptr.
    /// </summary>
    internal static unsafe void ConstructXmlRpcValueCopy(XmlRpcValue* _Ptr, XmlRpcValue* _Val)
    {
        // The placement form gives back _Ptr itself; the null check skips construction when there
        // is no slot.
        XmlRpcValue* slot = (XmlRpcValue*)@new((uint)ValueSize, _Ptr);
        if (slot != null)
            ConstructXmlRpcValue(slot, _Val);
    }

    internal static unsafe XmlRpcValue* AllocateXmlRpcValues(uint _Count, XmlRpcValue* pointer)
    {
        // Each value takes ValueSize bytes: 3 values take 48 bytes when ValueSize is 16.
        return (XmlRpcValue*)@new(_Count * ValueSize);
    }

    internal static unsafe void FillXmlRpcValues(XmlRpcValue* _First, uint _Count, XmlRpcValue* _Val, std.ValueAllocator* _Al)
    {
        // Constructs _Count copies of _Val, stepping ValueSize bytes at a time; a count of 0
        // constructs nothing.
        for (; 0u < _Count; _Count--, _First = (XmlRpcValue*)((byte*)_First + ValueSize))
            ConstructXmlRpcValueAt(_Al, _First, _Val);
    }

    /// <summary>
    /// Copy-constructs each value from _First up to _Last into the slots from _Dest on, and returns
    /// the slot just past the last copy.
    /// </summary>
    internal static unsafe XmlRpcValue* CopyXmlRpcValuesUninitialized(XmlRpcValue* _First, XmlRpcValue* _Last, XmlRpcValue* _Dest, std.ValueAllocator* _Al)
    {
        // The pointers advance by ValueSize bytes, not by element, because the slots are raw
        // memory.
        for (; _First != _Last; _First = (XmlRpcValue*)((byte*)_First + ValueSize), _Dest = (XmlRpcValue*)((byte*)_Dest + ValueSize))
            ConstructXmlRpcValueAt(_Al, _Dest, _First);
        return _Dest;
    }

    internal static unsafe XmlRpcValue* CopyXmlRpcValuesInto(XmlRpcValue* _First, XmlRpcValue* _Last, XmlRpcValue* _Dest, std.ValueAllocator* _Al)
    {
        // Same operation as CopyXmlRpcValuesUninitialized under a second name.
        return CopyXmlRpcValuesUninitialized(_First, _Last, _Dest, _Al);
    }

    internal static unsafe void DestroyXmlRpcRange(XmlRpcValue* _First, XmlRpcValue* _Last, std.ValueAllocator* _Al)
    {
        // The pointer category tag picks which overload does the destruction.
        DestroyXmlRpcRange(_First, _Last, _Al, GetValuePointerCategory(&_First, &_Last));
    }

    #endregion

    #region Allocators

    internal static unsafe std._Aux_cont* AllocateAuxStorage(uint _Count, std._Aux_cont* pointer)
    {
        // Each auxiliary object takes 4 bytes.
        return (std._Aux_cont*)@new(_Count * (uint)sizeof(std._Aux_cont));
    }

    #endregion

    #region Character ranges

    internal static unsafe sbyte* CopyByteRangeUninitialized(std.ByteVectorConstIterator _First, std.ByteVectorConstIterator _Last, sbyte* _Ptr, std.CharAllocator* _Al)
    {
        // The iterators are unwrapped to raw byte pointers before copying, and the category tag
        // picks how the copy is done.
        return CopyCharsToDestination(GetCheckedByteBase(&_First), GetCheckedByteBase(&_Last), _Ptr, _Al, GetRangeToPointerCategory(&_First, &_Ptr), default(std._Range_checked_iterator_tag));
    }

    internal static unsafe sbyte* CopyCharsToUninitialized(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.CharAllocator* _Al)
    {
        // Copies the characters from _First up to _Last into the uninitialized destination,
        // choosing the copy form by pointer category.
        return CopyCharRangeChecked(_First, _Last, _Dest, _Al, GetCharPointerCategory(&_First, &_Dest), default(std._Range_checked_iterator_tag));
    }

    internal static unsafe sbyte* TransferChars(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.CharAllocator* _Al)
    {
        // Characters are moved with the undefined-move tag, so the move is carried out as a copy.
        return MoveCharRange(_First, _Last, _Dest, _Al, GetUndefinedMoveTag(&_Dest), default(std._Range_checked_iterator_tag));
    }

    internal static unsafe void DestroyCharRange(sbyte* _First, sbyte* _Last, std.CharAllocator* _Al)
    {
        // The category tag picks the overload that destroys the range.
        DestroyCharRange(_First, _Last, _Al, GetCharPointerCategory(&_First, &_Last));
    }

    internal static unsafe void FillCharsUninitialized(sbyte* _First, uint _Count, sbyte* _Val, std.CharAllocator* _Al)
    {
        // Writes _Count copies of _Val from _First on, with the category taken from _First alone.
        FillCharsScalar(_First, _Count, _Val, _Al, GetCharPointerCategory(&_First, &_First), default(std._Range_checked_iterator_tag));
    }

    internal static unsafe void FillCharCount(sbyte* _First, uint _Count, sbyte* _Val)
    {
        // The start pointer is unwrapped to its checked base before _Count bytes of _Val are
        // written.
        FillCharCountChecked(GetCheckedCharBase(&_First), _Count, _Val, default(std._Range_checked_iterator_tag));
    }

    #endregion
}
