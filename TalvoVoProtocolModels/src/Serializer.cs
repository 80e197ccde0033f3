/*
 * Implements a protobuf-net type model by hand. GetKeyImpl turns a .NET type into an integer key
 * from the static knownTypes table, and Serialize and Deserialize switch on that key to one of the
 * paired static Write and Read overloads. Every request and response class resolves to key 13, so
 * encoding any message enters at the MessageBase writer. That writer nests the concrete type
 * inside wrapper fields (10 for requests, 100 for responses, then a per-subtype number) and writes
 * the shared protocol version after them. Readers loop over field headers, create their instance
 * only when a field needs it, switch a base instance to a subtype through ProtoReader.Merge when a
 * subtype field appears, and skip unknown numbers. Repeated player-state fields are appended onto
 * existing arrays and dictionaries rather than replacing them.
 */
namespace TalvoVo.Protocol.Models
{
    /// <summary>
    /// Deriving from TypeModel lets this class stand in wherever protobuf-net expects a model: the
    /// library calls GetKeyImpl to resolve a type, then Serialize or Deserialize with the key it
    /// got. All state is the static knownTypes table, filled once by the static constructor, and
    /// every Write and Read overload is static, so an instance carries no per-call data of its own.
    /// </summary>
    public sealed class Serializer : ProtoBuf.Meta.TypeModel
    {
        
        
        /// <summary>
        /// Entry writer for every message, since knownTypes maps all request and response classes
        /// to key 13. It emits at most one wrapper: field 10 holding the request encoding when obj
        /// is a RequestBase, or field 100 holding the response encoding when it is a ResponseBase.
        /// A plain MessageBase gets no wrapper, and any other subclass throws. Example: an
        /// AuthenticationRequest becomes field 10 { field 5 { email, device }, field 1 clientId },
        /// followed by field 1 { version }.
        /// </summary>
        private static void Write(SelvaVex.NetworkClient.Dto.MessageBase obj, ProtoBuf.ProtoWriter writer)
        {
            // obj must not be null: both as-casts would then yield null, the else path would call
            // obj.GetType(), and a NullReferenceException would be raised before any byte is
            // written. No class can derive from both RequestBase and ResponseBase, so at most one
            // wrapper branch below matches, and the order of the two tests does not change the
            // output.
            SelvaVex.NetworkClient.Dto.RequestBase request = obj as SelvaVex.NetworkClient.Dto.RequestBase;
            if ((request != null))
            {
                // StartSubItem with a null instance opens a length-delimited nested message, and
                // EndSubItem must receive the same token after the nested writer returns so the
                // length can be completed. Leaving it out or calling it in the wrong order would
                // misframe every field written after it.
                ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
                // The header just written for field 10 with wire type String is (10 << 3) | 2 =
                // 82, which fits in one varint byte. A request wrapper therefore costs that byte
                // plus a length prefix in front of the nested request fields.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                // request has the static type RequestBase, so overload resolution binds this call
                // to Write(RequestBase) and not back to this method. Each nested call therefore
                // moves one level down the class hierarchy instead of recursing on the same
                // overload.
                Write(request, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                // Tested only when obj is not a request. The response branch mirrors the request
                // branch and differs only in the wrapper number and in the nested writer it calls.
                SelvaVex.NetworkClient.Dto.ResponseBase response = obj as SelvaVex.NetworkClient.Dto.ResponseBase;
                if ((response != null))
                {
                    // Responses use field 100 rather than 10, so Read(MessageBase) can tell the
                    // two families apart from the field number alone, before it parses any
                    // response content.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.String, writer);
                    // Field 100 needs a two-byte header: (100 << 3) | 2 = 802, whose varint bytes
                    // are 0xA2 0x06. A response therefore spends one byte more on its outer
                    // framing than a request, whose wrapper header is the single byte 82.
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    // Write(ResponseBase) puts the subtype wrapper and then Status inside this
                    // field-100 sub-item. Status therefore sits one level below the version
                    // written after it, and their shared number 1 never appears twice at the same
                    // level.
                    Write(response, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
                else if ((obj.GetType() != typeof(SelvaVex.NetworkClient.Dto.MessageBase)))
                {
                    // Only a MessageBase subclass that is neither a request nor a response reaches
                    // this throw, and nothing has been written for it yet. A third message family
                    // would need a branch here, its own wrapper number in Read(MessageBase), and
                    // key-13 entries in knownTypes.
                    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SelvaVex.NetworkClient.Dto.MessageBase), obj.GetType());
                }
            }
            // The version is written on every call and after the subtype wrapper.
            // Read(MessageBase) accepts field 1 in any position, because promotion to a subtype
            // merges the earlier fields.
            SelvaVex.NetworkClient.Dto.VersionInfo version = obj.ProtocolVersion;
            // VersionInfo is a value type, so version is a copy that can never be null. That is
            // why this field has no presence test, unlike the string and array fields elsewhere in
            // this model. Its header is (1 << 3) | 2 = 10.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken versionToken = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            // Write(VersionInfo) always emits Major, Minor, Build and Revision, so this
            // sub-message is at least eight bytes long: four one-byte headers and four varints of
            // at least one byte each. Tag adds to it only when it is non-null.
            Write(version, writer);
            // Closing the version item last makes the version the final field of every message
            // written by this method, whether or not a wrapper came before it.
            ProtoBuf.ProtoWriter.EndSubItem(versionToken, writer);
        }
        
        /// <summary>
        /// Reads fields until ReadFieldHeader returns 0 at the end of the current message. obj is
        /// null for a fresh read or an existing instance to merge into. It is created at the first
        /// field that needs it and may be replaced when a wrapper field promotes it to a
        /// RequestBase or ResponseBase, so callers must use the returned reference, not the one
        /// they passed. Field 1 is the version, 10 a request, 100 a response, and every other
        /// number is skipped.
        /// </summary>
        private static SelvaVex.NetworkClient.Dto.MessageBase Read(SelvaVex.NetworkClient.Dto.MessageBase obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            // ReadFieldHeader also stores the header's wire type and field number on the reader.
            // SkipField and StartSubItem below work from that stored state, so each branch has to
            // consume exactly the field just announced before the loop asks for the next header.
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                // The nested != tests dispatch on the field number, and the innermost branch is
                // the fallback for numbers this model does not know.
                if ((num != 1))
                {
                    if ((num != 10))
                    {
                        if ((num != 100))
                        {
                            // Unknown fields still force an instance to exist, so a payload made
                            // only of unrecognized fields yields a MessageBase rather than null.
                            if ((obj == null))
                            {
                                obj = new SelvaVex.NetworkClient.Dto.MessageBase();
                                // The instance is registered with NoteObject immediately after
                                // construction and before any field is read into it. Every
                                // creation point in this method pairs the two calls in that order.
                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                            }
                            // SkipField consumes the unknown field's payload according to its wire
                            // type and keeps the reader aligned. Without it, the next
                            // ReadFieldHeader would parse payload bytes as a header.
                            reader.SkipField();
                        }
                        else
                        {
                            // Field 100 can arrive after earlier fields have already built a
                            // non-response instance, for example a version field that created a
                            // plain MessageBase. In that case a new ResponseBase is created and
                            // recorded with the reader, and ProtoReader.Merge carries the old
                            // instance's state over into it, so the earlier version is kept. The
                            // step is skipped when obj is null or already a ResponseBase.
                            if (((obj != null) 
                                        && (obj as SelvaVex.NetworkClient.Dto.ResponseBase) == null))
                            {
                                SelvaVex.NetworkClient.Dto.ResponseBase target = new SelvaVex.NetworkClient.Dto.ResponseBase();
                                ProtoBuf.ProtoReader.NoteObject(target, reader);
                                // Merge hands back target, which now holds the earlier state, and
                                // the cast restores the declared type of obj. From here on, this
                                // method no longer references the plain instance built by an
                                // earlier field.
                                obj = ((SelvaVex.NetworkClient.Dto.MessageBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                            }
                            // When obj is still null, the cast yields null and Read(ResponseBase)
                            // creates the instance itself. When obj already is a ResponseBase or
                            // one of its subtypes, the nested fields are read into that same
                            // object.
                            SelvaVex.NetworkClient.Dto.ResponseBase response = ((SelvaVex.NetworkClient.Dto.ResponseBase)(obj));
                            // The sub-item token bounds the nested reader, so Read(ResponseBase)
                            // stops at the end of the wrapper and does not consume the outer
                            // version field that follows it.
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            // response has the static type ResponseBase, so this binds to
                            // Read(ResponseBase). Its loop dispatches Status and the response
                            // wrapper numbers 5, 15, 20, 25 and 30, and it may itself swap
                            // response for a more specific subtype.
                            SelvaVex.NetworkClient.Dto.ResponseBase readResponse = Read(response, reader);
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            // obj takes the nested reader's return value rather than keeping
                            // response. When response was null, or was promoted inside
                            // Read(ResponseBase), readResponse is the only reference to the
                            // instance that now holds the data.
                            obj = readResponse;
                        }
                    }
                    else
                    {
                        // Mirror of the response branch for field 10. Worked case: for a stream
                        // [field 1 version][field 10 request], the version first creates a plain
                        // MessageBase with ProtocolVersion set. Field 10 then finds that obj is
                        // not a RequestBase, builds one, merges the version into it, and reads the
                        // request payload into the merged object.
                        if (((obj != null) 
                                    && (obj as SelvaVex.NetworkClient.Dto.RequestBase) == null))
                        {
                            // On a fresh read, streams produced by Write(MessageBase) never enter
                            // this block, because the wrapper precedes the version and obj is
                            // still null when field 10 arrives. Only input with field 1 first, or
                            // a caller passing a non-request instance, reaches it.
                            SelvaVex.NetworkClient.Dto.RequestBase target = new SelvaVex.NetworkClient.Dto.RequestBase();
                            ProtoBuf.ProtoReader.NoteObject(target, reader);
                            obj = ((SelvaVex.NetworkClient.Dto.MessageBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                        }
                        // The cast cannot throw: obj is null, already a RequestBase or one of its
                        // subtypes, or the RequestBase that the Merge step has just produced.
                        SelvaVex.NetworkClient.Dto.RequestBase request = ((SelvaVex.NetworkClient.Dto.RequestBase)(obj));
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // This binds to Read(RequestBase), which handles ClientId and the request
                        // wrapper numbers 5 to 30. As in the response branch, its return value
                        // replaces obj because it may be a different, more specific instance.
                        SelvaVex.NetworkClient.Dto.RequestBase readRequest = Read(request, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        obj = readRequest;
                    }
                }
                else
                {
                    // Field 1 may come before or after a wrapper. Either way it lands on whatever
                    // obj currently is, and it survives a later promotion only through the Merge
                    // step in the wrapper branches.
                    if ((obj == null))
                    {
                        obj = new SelvaVex.NetworkClient.Dto.MessageBase();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // The current ProtocolVersion is passed in, so Read(VersionInfo) updates it
                    // field by field. Only fields present in the payload change: a payload
                    // carrying just Major keeps the existing Minor, Build, Revision and Tag.
                    SelvaVex.NetworkClient.Dto.VersionInfo version = obj.ProtocolVersion;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    SelvaVex.NetworkClient.Dto.VersionInfo readVersion = Read(version, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // This assignment is what stores the parsed version. VersionInfo is a value
                    // type, so Read(VersionInfo) filled and returned a copy, and without writing
                    // it back ProtocolVersion would keep its old value.
                    obj.ProtocolVersion = readVersion;
                }
            }
            // A payload with no fields at all still produces a fresh MessageBase, so this reader
            // never returns null.
            if ((obj == null))
            {
                obj = new SelvaVex.NetworkClient.Dto.MessageBase();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Writes the concrete request type as one wrapper field chosen by runtime type: 5
        /// authentication, 10 store client data, 15 load client data, 20 load short state, 25 store
        /// full state, 30 load full state. ClientId then follows as field 1 when it is set. A class
        /// derived from one of the listed types enters its ancestor's branch, and that branch's
        /// writer rejects it where it checks the exact type. An exact RequestBase writes only
        /// ClientId, and any other subtype throws.
        /// </summary>
        private static void Write(SelvaVex.NetworkClient.Dto.RequestBase obj, ProtoBuf.ProtoWriter writer)
        {
            // The wrapper headers written below differ in size. (5 << 3) | 2 = 42, (10 << 3) | 2 =
            // 82 and (15 << 3) | 2 = 122 each fit in one byte, while 162, 202 and 242 for fields
            // 20, 25 and 30 exceed 127 and take two varint bytes.
            AuthenticationRequest authentication = obj as AuthenticationRequest;
            if ((authentication != null))
            {
                // Each branch opens its own sub-item, so the subtype's fields stay
                // length-delimited. They cannot be confused with ClientId written afterwards at
                // field 1, even though AuthenticationRequest also uses field 1, for its email.
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                // Everything Write(AuthenticationRequest) emits lands between StartSubItem and
                // EndSubItem. If it throws, as it does for a derived class, EndSubItem is not
                // reached, and the exception leaves this method with the field-5 item still open.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write(authentication, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                // Reached only when obj is not an AuthenticationRequest. Each later test sits one
                // else deeper, so exactly one wrapper is written for any of the listed types.
                StoreClientDataRequest storeClientData = obj as StoreClientDataRequest;
                if ((storeClientData != null))
                {
                    // Field numbers are scoped to the enclosing message. Here 10 means a
                    // store-client-data request and does not clash with field 10 of MessageBase,
                    // which wraps the whole request.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    // Write(StoreClientDataRequest) omits both fields when Name and Value are
                    // null, which leaves an empty field-10 sub-item. The reader promotes on the
                    // header alone, so the request kind is still recovered.
                    Write(storeClientData, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
                else
                {
                    LoadClientDataRequest loadClientData = obj as LoadClientDataRequest;
                    if ((loadClientData != null))
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        // With a null Name the field-15 sub-item is empty, and the reader produces
                        // a LoadClientDataRequest whose Name was never assigned from the stream.
                        Write(loadClientData, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                    else
                    {
                        LoadPlayerShortStateRequest loadShortState = obj as LoadPlayerShortStateRequest;
                        if ((loadShortState != null))
                        {
                            // LoadPlayerShortStateRequest has no fields of its own, so this branch
                            // writes a zero-length sub-message whose presence alone carries the
                            // request kind.
                            ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, writer);
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                            // Write(LoadPlayerShortStateRequest) adds nothing, so the whole
                            // field-20 entry is three bytes: the two varint bytes of header 162
                            // and a one-byte zero length.
                            Write(loadShortState, writer);
                            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                        else
                        {
                            StorePlayerStateRequest storeState = obj as StorePlayerStateRequest;
                            if ((storeState != null))
                            {
                                // The full state nests two levels down: RequestBase field 25, then
                                // StorePlayerStateRequest field 1, then the PlayerStateData
                                // fields.
                                ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.String, writer);
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                // Write(StorePlayerStateRequest) has no exact-type check, so a
                                // class derived from StorePlayerStateRequest passes through this
                                // branch without an exception. The reader rebuilds it as a plain
                                // StorePlayerStateRequest.
                                Write(storeState, writer);
                                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                            }
                            else
                            {
                                LoadPlayerStateRequest loadState = obj as LoadPlayerStateRequest;
                                if ((loadState != null))
                                {
                                    // Field 30 is again an empty sub-message, distinguished from
                                    // field 20 only by its number.
                                    ProtoBuf.ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.String, writer);
                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                    // Field 30 costs the same three bytes as field 20: header 242
                                    // takes two varint bytes and the empty payload's length one.
                                    Write(loadState, writer);
                                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                                }
                                else if ((obj.GetType() != typeof(SelvaVex.NetworkClient.Dto.RequestBase)))
                                {
                                    // Reached for a RequestBase subclass outside the six listed
                                    // types. No wrapper has been written for it, and the throw
                                    // leaves the method before the ClientId step.
                                    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SelvaVex.NetworkClient.Dto.RequestBase), obj.GetType());
                                }
                            }
                        }
                    }
                }
            }
            // ClientId is optional: null is omitted entirely, and the reader then leaves ClientId
            // at whatever the instance already held. An empty string is still written, because
            // only null is tested.
            string clientId = obj.ClientId;
            // Example: ClientId "ab" adds header byte 10, which is (1 << 3) | 2, a length byte of
            // 2 and the two UTF-8 bytes, four bytes in all. These are written after the subtype
            // sub-item has been closed.
            if ((clientId != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                // WriteString puts the byte count in front as a varint, so a ClientId of 200 UTF-8
                // bytes needs a two-byte length, while one of up to 127 bytes needs one.
                ProtoBuf.ProtoWriter.WriteString(clientId, writer);
            }
        }
        
        /// <summary>
        /// Uses the same create-on-demand and promote scheme as Read(MessageBase), over request
        /// fields 5 to 30 plus ClientId at field 1. Because the writer emits the subtype first and
        /// ClientId after it, a normal stream promotes a null obj straight to the subtype and then
        /// sets ClientId on it. The Merge branches come into play only when ClientId, or a
        /// different subtype field, arrives first.
        /// </summary>
        private static SelvaVex.NetworkClient.Dto.RequestBase Read(SelvaVex.NetworkClient.Dto.RequestBase obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            // The loop runs inside the field-10 sub-item opened by Read(MessageBase).
            // ReadFieldHeader returns 0 at that sub-item's end, so the outer version field stays
            // unread for the caller.
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 5))
                    {
                        if ((num != 10))
                        {
                            if ((num != 15))
                            {
                                if ((num != 20))
                                {
                                    if ((num != 25))
                                    {
                                        if ((num != 30))
                                        {
                                            // An unknown field still creates a plain RequestBase
                                            // before being skipped, so the result is never null
                                            // even for a payload of only unknown fields.
                                            if ((obj == null))
                                            {
                                                obj = new SelvaVex.NetworkClient.Dto.RequestBase();
                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                            }
                                            // Example: a wrapper number 35 from a peer lands here
                                            // and is skipped. The request then decodes as a plain
                                            // RequestBase carrying only its ClientId, unless a
                                            // known wrapper also appears.
                                            reader.SkipField();
                                        }
                                        else
                                        {
                                            // A subtype field can arrive while obj holds a
                                            // different request type. The earlier instance then
                                            // becomes the Merge source for a new
                                            // LoadPlayerStateRequest, and the last wrapper field
                                            // in the stream decides the final type.
                                            if (((obj != null) 
                                                        && (obj as LoadPlayerStateRequest) == null))
                                            {
                                                LoadPlayerStateRequest target = new LoadPlayerStateRequest();
                                                ProtoBuf.ProtoReader.NoteObject(target, reader);
                                                obj = ((SelvaVex.NetworkClient.Dto.RequestBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                                            }
                                            // The cast cannot throw: obj is null, already a
                                            // LoadPlayerStateRequest, or the instance the Merge
                                            // step just built. With null,
                                            // Read(LoadPlayerStateRequest) creates the object
                                            // itself.
                                            LoadPlayerStateRequest request = ((LoadPlayerStateRequest)(obj));
                                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                            // The returned reference is used rather than request,
                                            // because the nested reader creates the instance
                                            // itself when request is null.
                                            LoadPlayerStateRequest readRequest = Read(request, reader);
                                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                            // For field 30 the nested read skips everything, so
                                            // this branch only changes the type. A ClientId that
                                            // follows is then set on the LoadPlayerStateRequest by
                                            // the field-1 branch.
                                            obj = readRequest;
                                        }
                                    }
                                    else
                                    {
                                        // Field 25 promotes to StorePlayerStateRequest. The nested
                                        // read then descends into the player state, so this is the
                                        // deepest path among the request branches.
                                        if (((obj != null) 
                                                    && (obj as StorePlayerStateRequest) == null))
                                        {
                                            StorePlayerStateRequest target = new StorePlayerStateRequest();
                                            ProtoBuf.ProtoReader.NoteObject(target, reader);
                                            obj = ((SelvaVex.NetworkClient.Dto.RequestBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                                        }
                                        // The same cast rule holds here: null passes through as
                                        // null, and any instance that was not already a
                                        // StorePlayerStateRequest was replaced by the Merge above.
                                        StorePlayerStateRequest request = ((StorePlayerStateRequest)(obj));
                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                        // When request already holds a PlayerState,
                                        // Read(StorePlayerStateRequest) fills that state in place.
                                        // A second field-25 entry in one stream therefore appends
                                        // to the state's arrays and dictionary instead of starting
                                        // over.
                                        StorePlayerStateRequest readRequest = Read(request, reader);
                                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                        obj = readRequest;
                                    }
                                }
                                else
                                {
                                    // Field 20 carries no data, yet reading it still promotes obj
                                    // to LoadPlayerShortStateRequest, which is how the request
                                    // kind survives the round trip.
                                    if (((obj != null) 
                                                && (obj as LoadPlayerShortStateRequest) == null))
                                    {
                                        LoadPlayerShortStateRequest target = new LoadPlayerShortStateRequest();
                                        ProtoBuf.ProtoReader.NoteObject(target, reader);
                                        obj = ((SelvaVex.NetworkClient.Dto.RequestBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                                    }
                                    LoadPlayerShortStateRequest request = ((LoadPlayerShortStateRequest)(obj));
                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                    LoadPlayerShortStateRequest readRequest = Read(request, reader);
                                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                    obj = readRequest;
                                }
                            }
                            else
                            {
                                // Field 15 promotes to LoadClientDataRequest, and the nested read
                                // fills only Name.
                                if (((obj != null) 
                                            && (obj as LoadClientDataRequest) == null))
                                {
                                    LoadClientDataRequest target = new LoadClientDataRequest();
                                    ProtoBuf.ProtoReader.NoteObject(target, reader);
                                    obj = ((SelvaVex.NetworkClient.Dto.RequestBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                                }
                                LoadClientDataRequest request = ((LoadClientDataRequest)(obj));
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                // Read(LoadClientDataRequest) sets Name only when its field 1 is
                                // present. A Name already on the instance, whether carried over by
                                // Merge or read from an earlier field-15 entry, survives an empty
                                // wrapper.
                                LoadClientDataRequest readRequest = Read(request, reader);
                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                obj = readRequest;
                            }
                        }
                        else
                        {
                            // Field 10 promotes to StoreClientDataRequest. If obj already is one,
                            // its Value bytes are appended to by the nested reader instead of
                            // being replaced.
                            if (((obj != null) 
                                        && (obj as StoreClientDataRequest) == null))
                            {
                                StoreClientDataRequest target = new StoreClientDataRequest();
                                ProtoBuf.ProtoReader.NoteObject(target, reader);
                                obj = ((SelvaVex.NetworkClient.Dto.RequestBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                            }
                            StoreClientDataRequest request = ((StoreClientDataRequest)(obj));
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            // A second field-10 wrapper in the same stream is read into this same
                            // instance. Its Name overwrites the earlier one, while its Value bytes
                            // are joined to the earlier bytes.
                            StoreClientDataRequest readRequest = Read(request, reader);
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            obj = readRequest;
                        }
                    }
                    else
                    {
                        // Field 5 promotes to AuthenticationRequest. A ClientId read earlier onto
                        // a plain RequestBase is carried over through the Merge.
                        if (((obj != null) 
                                    && (obj as AuthenticationRequest) == null))
                        {
                            AuthenticationRequest target = new AuthenticationRequest();
                            ProtoBuf.ProtoReader.NoteObject(target, reader);
                            obj = ((SelvaVex.NetworkClient.Dto.RequestBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                        }
                        AuthenticationRequest request = ((AuthenticationRequest)(obj));
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Read(AuthenticationRequest) overwrites ClientEmail and DeviceId only
                        // where the nested message carries them. Values from an earlier field-5
                        // entry therefore survive a later entry that omits them.
                        AuthenticationRequest readRequest = Read(request, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        obj = readRequest;
                    }
                }
                else
                {
                    // ClientId can arrive before any wrapper. A plain RequestBase is created then,
                    // and a later wrapper field promotes it.
                    if ((obj == null))
                    {
                        obj = new SelvaVex.NetworkClient.Dto.RequestBase();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // ReadString decodes the length-prefixed UTF-8 bytes. A zero-length string
                    // arrives as "" and still overwrites ClientId, because only null is filtered
                    // out below.
                    string clientId = reader.ReadString();
                    // Assigned only when non-null, matching the writer, which omits null.
                    if ((clientId != null))
                    {
                        obj.ClientId = clientId;
                    }
                }
            }
            // obj can still be null here only when the caller passed null and the request
            // sub-message held no fields. The plain RequestBase built then is what
            // Read(MessageBase) stores as the request.
            if ((obj == null))
            {
                obj = new SelvaVex.NetworkClient.Dto.RequestBase();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Writes the response subtype wrapper (5 error, 15 authentication, 20 load client data, 25
        /// load short state, 30 load full state) and then Status as varint field 1. Unlike ClientId
        /// on requests, Status is written on every response, including when it holds its default
        /// member.
        /// </summary>
        private static void Write(SelvaVex.NetworkClient.Dto.ResponseBase obj, ProtoBuf.ProtoWriter writer)
        {
            // Response wrapper headers: (5 << 3) | 2 = 42 and (15 << 3) | 2 = 122 take one byte
            // each. Fields 20, 25 and 30 give 162, 202 and 242, which need two varint bytes.
            SelvaVex.NetworkClient.Dto.ErrorResponse error = obj as SelvaVex.NetworkClient.Dto.ErrorResponse;
            if ((error != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                // Write(ErrorResponse) always writes ErrorType, so this sub-item is never empty.
                // It holds at least header byte 8 and one varint byte.
                Write(error, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                // The five as-tests run in the order of their wrapper numbers, 5, 15, 20, 25 and
                // 30. Each later test is reached only when every earlier one failed.
                AuthenticationResponse authentication = obj as AuthenticationResponse;
                if ((authentication != null))
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    // An AuthenticationResponse with GivenSessionId equal to Guid.Empty and
                    // ConnectionTimeout 0 yields an empty sub-item here. That is two bytes on the
                    // wire: header 122 and length 0.
                    Write(authentication, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
                else
                {
                    LoadClientDataResponse loadClientData = obj as LoadClientDataResponse;
                    if ((loadClientData != null))
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        // Write(LoadClientDataResponse) checks the exact type. A class derived
                        // from LoadClientDataResponse passes this as-test and then throws inside
                        // the sub-item, after the field-20 header is already in the stream.
                        Write(loadClientData, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                    else
                    {
                        LoadPlayerShortStateResponse loadShortState = obj as LoadPlayerShortStateResponse;
                        if ((loadShortState != null))
                        {
                            ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.String, writer);
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                            // Write(LoadPlayerShortStateResponse) does not check the exact type,
                            // so a derived class is written here without error and read back as a
                            // plain LoadPlayerShortStateResponse.
                            Write(loadShortState, writer);
                            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                        else
                        {
                            LoadPlayerStateResponse loadState = obj as LoadPlayerStateResponse;
                            if ((loadState != null))
                            {
                                ProtoBuf.ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.String, writer);
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                // The full state inside a response is framed twice before its own
                                // fields begin: first by field 30 here, then by field 1 inside
                                // Write(LoadPlayerStateResponse).
                                Write(loadState, writer);
                                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                            }
                            else if ((obj.GetType() != typeof(SelvaVex.NetworkClient.Dto.ResponseBase)))
                            {
                                // Reached only for a ResponseBase subclass outside the five
                                // listed. It throws before Status is written, and no wrapper has
                                // been written for this response.
                                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SelvaVex.NetworkClient.Dto.ResponseBase), obj.GetType());
                            }
                        }
                    }
                }
            }
            // Only the four named members are accepted. A value outside them, such as an arbitrary
            // int cast to ResponseStatus, makes ThrowEnumException raise, and the wrapper written
            // before it is already in the stream at that point.
            SelvaVex.NetworkClient.Dto.ResponseStatus statusValue = obj.Status;
            // Status adds at least two bytes: header 8, which is (1 << 3) | 0, and one varint byte
            // for any member whose numeric value lies between 0 and 127.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            if ((statusValue == SelvaVex.NetworkClient.Dto.ResponseStatus.Pending))
            {
                // The member's own numeric value goes on the wire, while the readers map wire
                // values 0 to 3 back by position. The two agree only while Pending, Failed,
                // Completed and PendingCancelled hold 0, 1, 2 and 3 in that order.
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.Pending)), writer);
            }
            else if ((statusValue == SelvaVex.NetworkClient.Dto.ResponseStatus.Failed))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.Failed)), writer);
            }
            else if ((statusValue == SelvaVex.NetworkClient.Dto.ResponseStatus.Completed))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.Completed)), writer);
            }
            else if ((statusValue == SelvaVex.NetworkClient.Dto.ResponseStatus.PendingCancelled))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.PendingCancelled)), writer);
            }
            else
            {
                // The field-1 header was written before this chain, so when ThrowEnumException
                // raises, the stream ends on a header with no value after it.
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, statusValue);
            }
        }
        
        /// <summary>
        /// Mirrors Read(RequestBase) for the response field numbers. result is declared once
        /// outside the loop and overwritten by each field 1, so a repeated status field leaves the
        /// last value, and an unmapped wire value throws instead of defaulting.
        /// </summary>
        private static SelvaVex.NetworkClient.Dto.ResponseBase Read(SelvaVex.NetworkClient.Dto.ResponseBase obj, ProtoBuf.ProtoReader reader)
        {
            SelvaVex.NetworkClient.Dto.ResponseStatus result = default(SelvaVex.NetworkClient.Dto.ResponseStatus);
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 5))
                    {
                        if ((num != 15))
                        {
                            if ((num != 20))
                            {
                                if ((num != 25))
                                {
                                    if ((num != 30))
                                    {
                                        // Unknown fields create a plain ResponseBase before
                                        // skipping, keeping the result non-null.
                                        if ((obj == null))
                                        {
                                            obj = new SelvaVex.NetworkClient.Dto.ResponseBase();
                                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                        }
                                        // Example: a response wrapper 35 from a peer is skipped
                                        // here, and the caller receives a plain ResponseBase whose
                                        // Status is still read from field 1.
                                        reader.SkipField();
                                    }
                                    else
                                    {
                                        // Field 30 promotes to LoadPlayerStateResponse, with Merge
                                        // carrying over a Status read earlier.
                                        if (((obj != null) 
                                                    && (obj as LoadPlayerStateResponse) == null))
                                        {
                                            LoadPlayerStateResponse target = new LoadPlayerStateResponse();
                                            ProtoBuf.ProtoReader.NoteObject(target, reader);
                                            // This Merge runs when a Status arrived before field
                                            // 30. In the writer's own order, wrapper first and
                                            // Status last, obj is still null here on a fresh read
                                            // and no Merge happens.
                                            obj = ((SelvaVex.NetworkClient.Dto.ResponseBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                                        }
                                        // The cast cannot throw: obj is null, already a
                                        // LoadPlayerStateResponse, or the Merge result built as
                                        // one just above.
                                        LoadPlayerStateResponse response = ((LoadPlayerStateResponse)(obj));
                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                        // When response already holds a PlayerState, the nested
                                        // reader passes it down. Repeated field-30 entries
                                        // therefore grow that state's arrays instead of replacing
                                        // them.
                                        LoadPlayerStateResponse readResponse = Read(response, reader);
                                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                        obj = readResponse;
                                    }
                                }
                                else
                                {
                                    // Field 25 promotes to LoadPlayerShortStateResponse, whose
                                    // nested read fills ShortData.
                                    if (((obj != null) 
                                                && (obj as LoadPlayerShortStateResponse) == null))
                                    {
                                        LoadPlayerShortStateResponse target = new LoadPlayerShortStateResponse();
                                        ProtoBuf.ProtoReader.NoteObject(target, reader);
                                        obj = ((SelvaVex.NetworkClient.Dto.ResponseBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                                    }
                                    LoadPlayerShortStateResponse response = ((LoadPlayerShortStateResponse)(obj));
                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                    // Read(LoadPlayerShortStateResponse) overwrites only the
                                    // snapshot fields that are present, so a second field-25 entry
                                    // updates the existing ShortData field by field.
                                    LoadPlayerShortStateResponse readResponse = Read(response, reader);
                                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                    obj = readResponse;
                                }
                            }
                            else
                            {
                                // Field 20 promotes to LoadClientDataResponse. Reading into an
                                // existing one appends to its Value bytes.
                                if (((obj != null) 
                                            && (obj as LoadClientDataResponse) == null))
                                {
                                    LoadClientDataResponse target = new LoadClientDataResponse();
                                    ProtoBuf.ProtoReader.NoteObject(target, reader);
                                    obj = ((SelvaVex.NetworkClient.Dto.ResponseBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                                }
                                LoadClientDataResponse response = ((LoadClientDataResponse)(obj));
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                // Name overwrites while Value appends. Reading the same field-20
                                // payload twice into one instance leaves Name unchanged but makes
                                // Value the bytes twice over.
                                LoadClientDataResponse readResponse = Read(response, reader);
                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                obj = readResponse;
                            }
                        }
                        else
                        {
                            // Field 15 promotes to AuthenticationResponse. Its nested fields are a
                            // Guid and a uint, with no strings.
                            if (((obj != null) 
                                        && (obj as AuthenticationResponse) == null))
                            {
                                AuthenticationResponse target = new AuthenticationResponse();
                                ProtoBuf.ProtoReader.NoteObject(target, reader);
                                obj = ((SelvaVex.NetworkClient.Dto.ResponseBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                            }
                            AuthenticationResponse response = ((AuthenticationResponse)(obj));
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            // If a field-15 entry omits GivenSessionId, as the writer does for
                            // Guid.Empty, the instance keeps the session id it already had.
                            AuthenticationResponse readResponse = Read(response, reader);
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            obj = readResponse;
                        }
                    }
                    else
                    {
                        // The writer puts field 5 before Status, so in a normal stream a null obj
                        // is built directly as an ErrorResponse and Status is then set on it
                        // without any Merge.
                        if (((obj != null) 
                                    && (obj as SelvaVex.NetworkClient.Dto.ErrorResponse) == null))
                        {
                            SelvaVex.NetworkClient.Dto.ErrorResponse target = new SelvaVex.NetworkClient.Dto.ErrorResponse();
                            ProtoBuf.ProtoReader.NoteObject(target, reader);
                            obj = ((SelvaVex.NetworkClient.Dto.ResponseBase)(ProtoBuf.ProtoReader.Merge(reader, obj, target)));
                        }
                        SelvaVex.NetworkClient.Dto.ErrorResponse response = ((SelvaVex.NetworkClient.Dto.ErrorResponse)(obj));
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Read(ErrorResponse) touches only ErrorType and Description. Status lives
                        // outside this sub-item and is read by the field-1 branch of this loop.
                        SelvaVex.NetworkClient.Dto.ErrorResponse readResponse = Read(response, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        obj = readResponse;
                    }
                }
                else
                {
                    // A Status read before any wrapper lands on a plain ResponseBase. When a
                    // wrapper follows, its branch finds the wrong type, and Merge moves the status
                    // onto the new subtype.
                    if ((obj == null))
                    {
                        obj = new SelvaVex.NetworkClient.Dto.ResponseBase();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Example: wire 2 becomes Completed and wire 3 becomes PendingCancelled, while
                    // wire 4 reaches ThrowEnumException. The assignment after the chain runs only
                    // after a successful mapping, because the throw leaves the method.
                    int value = reader.ReadInt32();
                    if ((value == 0))
                    {
                        result = SelvaVex.NetworkClient.Dto.ResponseStatus.Pending;
                    }
                    else if ((value == 1))
                    {
                        result = SelvaVex.NetworkClient.Dto.ResponseStatus.Failed;
                    }
                    else if ((value == 2))
                    {
                        result = SelvaVex.NetworkClient.Dto.ResponseStatus.Completed;
                    }
                    else if ((value == 3))
                    {
                        result = SelvaVex.NetworkClient.Dto.ResponseStatus.PendingCancelled;
                    }
                    else
                    {
                        reader.ThrowEnumException(typeof(SelvaVex.NetworkClient.Dto.ResponseStatus), value);
                    }
                    obj.Status = result;
                }
            }
            // obj is null here only for a null argument and an empty response sub-message. The
            // caller then gets a plain ResponseBase whose Status was not set from the stream.
            if ((obj == null))
            {
                obj = new SelvaVex.NetworkClient.Dto.ResponseBase();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Writes ErrorType as field 1 and Description as field 2. The exact-type check throws for
        /// any class derived from ErrorResponse. ErrorType is written on every call, Description
        /// only when non-null.
        /// </summary>
        private static void Write(SelvaVex.NetworkClient.Dto.ErrorResponse obj, ProtoBuf.ProtoWriter writer)
        {
            // The check runs before any field. A class derived from ErrorResponse therefore throws
            // with the field-5 header already written by Write(ResponseBase) and nothing inside
            // its sub-item.
            if ((obj.GetType() != typeof(SelvaVex.NetworkClient.Dto.ErrorResponse)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SelvaVex.NetworkClient.Dto.ErrorResponse), obj.GetType());
            }
            SelvaVex.NetworkClient.NetworkErrorType errorValue = obj.ErrorType;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            // Thirteen named members are accepted and anything else throws. The readers map wire 0
            // through 12 in the order tested here, from ServerError to ProtocolVersionMismatch, so
            // a new member has to be added to both tables in the same position.
            if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.ServerError))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.ServerError)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.Timeout))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Timeout)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.Auth_InvalidEmail))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Auth_InvalidEmail)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.Auth_AuthorizationNeeded))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Auth_AuthorizationNeeded)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.StoreData_InvalidName))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.StoreData_InvalidName)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.LoadData_InvalidName))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadData_InvalidName)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.LoadData_DataNotFound))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadData_DataNotFound)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.StorePlayerState_InvalidPlayerStateData))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.StorePlayerState_InvalidPlayerStateData)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerState_DataNotFound))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerState_DataNotFound)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.ClientCheat_PlayerDataSceletonInvalidated))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.ClientCheat_PlayerDataSceletonInvalidated)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerShortState_DataNotFound))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerShortState_DataNotFound)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.Unknown))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Unknown)), writer);
            }
            else if ((errorValue == SelvaVex.NetworkClient.NetworkErrorType.ProtocolVersionMismatch))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.ProtocolVersionMismatch)), writer);
            }
            else
            {
                // As in the Status writer, the field-1 header precedes this throw, and Description
                // is never reached for an unnamed ErrorType value.
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, errorValue);
            }
            string description = obj.Description;
            // Example: Description "x" adds header 18, which is (2 << 3) | 2, a length byte of 1
            // and one UTF-8 byte, three bytes after ErrorType.
            if ((description != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(description, writer);
            }
        }
        
        /// <summary>
        /// The same enum decoding as in the writer, in reverse. Description and ErrorType can
        /// arrive in either order, and an empty sub-message yields a new ErrorResponse with neither
        /// set.
        /// </summary>
        private static SelvaVex.NetworkClient.Dto.ErrorResponse Read(SelvaVex.NetworkClient.Dto.ErrorResponse obj, ProtoBuf.ProtoReader reader)
        {
            // result persists across loop passes, and every field-1 entry overwrites ErrorType on
            // obj. With two ErrorType fields, the later one is kept.
            SelvaVex.NetworkClient.NetworkErrorType result = default(SelvaVex.NetworkClient.NetworkErrorType);
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        // An unknown number inside the error sub-message still creates the
                        // ErrorResponse, and SkipField then discards the payload according to the
                        // stored wire type.
                        if ((obj == null))
                        {
                            obj = new SelvaVex.NetworkClient.Dto.ErrorResponse();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                    }
                    else
                    {
                        if ((obj == null))
                        {
                            obj = new SelvaVex.NetworkClient.Dto.ErrorResponse();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        // Description is set only when the read produced a non-null string, so an
                        // existing Description is kept otherwise.
                        string description = reader.ReadString();
                        if ((description != null))
                        {
                            obj.Description = description;
                        }
                    }
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new SelvaVex.NetworkClient.Dto.ErrorResponse();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Example: wire 9 becomes ClientCheat_PlayerDataSceletonInvalidated, wire 12
                    // becomes ProtocolVersionMismatch, and wire 13 throws.
                    int value = reader.ReadInt32();
                    if ((value == 0))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.ServerError;
                    }
                    else if ((value == 1))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.Timeout;
                    }
                    else if ((value == 2))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.Auth_InvalidEmail;
                    }
                    else if ((value == 3))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.Auth_AuthorizationNeeded;
                    }
                    else if ((value == 4))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.StoreData_InvalidName;
                    }
                    else if ((value == 5))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.LoadData_InvalidName;
                    }
                    else if ((value == 6))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.LoadData_DataNotFound;
                    }
                    else if ((value == 7))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.StorePlayerState_InvalidPlayerStateData;
                    }
                    else if ((value == 8))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerState_DataNotFound;
                    }
                    else if ((value == 9))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.ClientCheat_PlayerDataSceletonInvalidated;
                    }
                    else if ((value == 10))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerShortState_DataNotFound;
                    }
                    else if ((value == 11))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.Unknown;
                    }
                    else if ((value == 12))
                    {
                        result = SelvaVex.NetworkClient.NetworkErrorType.ProtocolVersionMismatch;
                    }
                    else
                    {
                        reader.ThrowEnumException(typeof(SelvaVex.NetworkClient.NetworkErrorType), value);
                    }
                    obj.ErrorType = result;
                }
            }
            // The writer always emits ErrorType, so its output never reaches this point with obj
            // null. Only a payload with no fields at all, read without an existing instance, does.
            if ((obj == null))
            {
                obj = new SelvaVex.NetworkClient.Dto.ErrorResponse();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// ClientEmail goes to field 1 and DeviceId to field 2, each omitted when null. These
        /// numbers live inside request wrapper field 5, so they stay apart from RequestBase's own
        /// field 1.
        /// </summary>
        private static void Write(AuthenticationRequest obj, ProtoBuf.ProtoWriter writer)
        {
            // The exact-type check throws for a derived class before either string is written, so
            // neither ClientEmail nor DeviceId enters the stream.
            if ((obj.GetType() != typeof(AuthenticationRequest)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AuthenticationRequest), obj.GetType());
            }
            // Example: ClientEmail "abc" adds header byte 10, which is (1 << 3) | 2, a length byte
            // of 3 and the three UTF-8 bytes.
            string clientEmail = obj.ClientEmail;
            if ((clientEmail != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(clientEmail, writer);
            }
            // DeviceId's header is 18, which is (2 << 3) | 2. An empty string still writes the
            // header and a zero length, since only null is left out.
            string deviceId = obj.DeviceId;
            if ((deviceId != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(deviceId, writer);
            }
        }
        
        /// <summary>
        /// The fields can arrive in either order. Either one alone yields an instance with only
        /// that property set, and an empty sub-message still yields a new AuthenticationRequest.
        /// </summary>
        private static AuthenticationRequest Read(AuthenticationRequest obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        // Unknown numbers inside the authentication sub-message are skipped once
                        // the instance exists, so a peer that adds a field still yields an
                        // AuthenticationRequest.
                        if ((obj == null))
                        {
                            obj = new AuthenticationRequest();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                    }
                    else
                    {
                        if ((obj == null))
                        {
                            obj = new AuthenticationRequest();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        // A later field 2 replaces an earlier one, so when DeviceId appears twice
                        // only the last value is kept.
                        string deviceId = reader.ReadString();
                        if ((deviceId != null))
                        {
                            obj.DeviceId = deviceId;
                        }
                    }
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new AuthenticationRequest();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // An absent field 1 leaves ClientEmail as the instance already held it, and a
                    // repeated field 1 keeps the last value.
                    string clientEmail = reader.ReadString();
                    if ((clientEmail != null))
                    {
                        obj.ClientEmail = clientEmail;
                    }
                }
            }
            // For an empty field-5 payload this creates the AuthenticationRequest that
            // Read(RequestBase) then stores, with neither string set from the stream.
            if ((obj == null))
            {
                obj = new AuthenticationRequest();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Name goes to field 1 and the raw Value bytes to field 2, each omitted when null. An
        /// empty byte array is written as a zero-length field, so on the wire it differs from null.
        /// </summary>
        private static void Write(StoreClientDataRequest obj, ProtoBuf.ProtoWriter writer)
        {
            // The exact-type check comes first, so a derived class throws before Name or Value is
            // written.
            if ((obj.GetType() != typeof(StoreClientDataRequest)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(StoreClientDataRequest), obj.GetType());
            }
            string name = obj.Name;
            if ((name != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(name, writer);
            }
            // Example: Value [1, 2, 3] writes header 18, length 3 and the three raw bytes, five
            // bytes in all. An empty array writes header 18 and length 0.
            byte[] value = obj.Value;
            if ((value != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                // WriteBytes writes the byte count as a varint and then the array's bytes
                // unchanged; the payload gets no text encoding, unlike the Name string above.
                ProtoBuf.ProtoWriter.WriteBytes(value, writer);
            }
        }
        
        /// <summary>
        /// Fills Name from field 1 and Value from field 2, creating the instance at the first field
        /// when none was passed in, and skips every other number. Nothing is cleared beforehand, so
        /// the outcome depends on what the instance already held.
        /// </summary>
        private static StoreClientDataRequest Read(StoreClientDataRequest obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        if ((obj == null))
                        {
                            obj = new StoreClientDataRequest();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                    }
                    else
                    {
                        if ((obj == null))
                        {
                            obj = new StoreClientDataRequest();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        // AppendBytes concatenates the payload onto the existing obj.Value instead
                        // of replacing it. Reading a payload of [3] into an instance that already
                        // holds [1, 2] gives [1, 2, 3], and a repeated field 2 within one stream
                        // is joined the same way.
                        byte[] value = ProtoBuf.ProtoReader.AppendBytes(obj.Value, reader);
                        if ((value != null))
                        {
                            obj.Value = value;
                        }
                    }
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new StoreClientDataRequest();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Name is overwritten: a second field 1 replaces the first, unlike Value,
                    // which accumulates across field-2 entries.
                    string name = reader.ReadString();
                    if ((name != null))
                    {
                        obj.Name = name;
                    }
                }
            }
            if ((obj == null))
            {
                obj = new StoreClientDataRequest();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Carries only Name, at field 1, the same number StoreClientDataRequest uses for its Name.
        /// </summary>
        private static void Write(LoadClientDataRequest obj, ProtoBuf.ProtoWriter writer)
        {
            // The exact-type check comes first, so a derived class throws before Name is written.
            if ((obj.GetType() != typeof(LoadClientDataRequest)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(LoadClientDataRequest), obj.GetType());
            }
            // Example: Name "ab" gives header 10, a length byte of 2 and two UTF-8 bytes. With
            // Name null the field-15 sub-message is empty.
            string name = obj.Name;
            if ((name != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(name, writer);
            }
        }
        
        /// <summary>
        /// Field 1 sets Name, and every other field is skipped after ensuring an instance exists.
        /// </summary>
        private static LoadClientDataRequest Read(LoadClientDataRequest obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    // Every number other than 1 is unknown here, including 2, so a Value that a
                    // peer puts into a load request is discarded rather than stored.
                    if ((obj == null))
                    {
                        obj = new LoadClientDataRequest();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    reader.SkipField();
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new LoadClientDataRequest();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    string name = reader.ReadString();
                    if ((name != null))
                    {
                        obj.Name = name;
                    }
                }
            }
            if ((obj == null))
            {
                obj = new LoadClientDataRequest();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Writes nothing: the enclosing wrapper field 20 alone conveys the request kind, so the
        /// nested message is empty.
        /// </summary>
        private static void Write(LoadPlayerShortStateRequest obj, ProtoBuf.ProtoWriter writer)
        {
        }
        
        /// <summary>
        /// Consumes and discards every field, so extra fields from a peer are tolerated. The result
        /// is a LoadPlayerShortStateRequest in every case, a new one if none was passed.
        /// </summary>
        private static LoadPlayerShortStateRequest Read(LoadPlayerShortStateRequest obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((obj == null))
                {
                    obj = new LoadPlayerShortStateRequest();
                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                reader.SkipField();
            }
            if ((obj == null))
            {
                obj = new LoadPlayerShortStateRequest();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Writes PlayerState as nested field 1 when it is present. Unlike the request writers
        /// above, there is no exact-type check here, and playerState itself, rather than null, is
        /// handed to StartSubItem.
        /// </summary>
        private static void Write(StorePlayerStateRequest obj, ProtoBuf.ProtoWriter writer)
        {
            // A null PlayerState writes nothing, leaving an empty field-25 sub-item of three bytes
            // in total, two of them for header 202.
            PlayerStateData playerState = obj.PlayerState;
            if ((playerState != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(playerState, writer);
                // If Write(PlayerStateData) throws on an unnamed Modificator enum, EndSubItem is
                // not reached. When this model is the one set on the client's Serializer, the
                // partial bytes stay in the MemoryStream that its using block disposes, so no
                // partly written array is returned.
                Write(playerState, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        
        /// <summary>
        /// A null PlayerState is passed down as null, and Read(PlayerStateData) then builds a new
        /// one. An existing state is filled in place, so its array fields are appended to. The
        /// reassignment matters only in the new-instance case and stores the same reference
        /// otherwise.
        /// </summary>
        private static StorePlayerStateRequest Read(StorePlayerStateRequest obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                // Only field 1 carries data at this level. Every other number is skipped after the
                // instance exists.
                if ((num != 1))
                {
                    if ((obj == null))
                    {
                        obj = new StorePlayerStateRequest();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    reader.SkipField();
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new StorePlayerStateRequest();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    PlayerStateData playerState = obj.PlayerState;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    PlayerStateData readState = Read(playerState, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if ((readState != null))
                    {
                        obj.PlayerState = readState;
                    }
                }
            }
            if ((obj == null))
            {
                obj = new StorePlayerStateRequest();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Like the short-state request, it writes no fields, and the wrapper field 30 alone
        /// identifies it.
        /// </summary>
        private static void Write(LoadPlayerStateRequest obj, ProtoBuf.ProtoWriter writer)
        {
        }
        
        /// <summary>
        /// Skips all fields. Reading into an existing instance returns it unchanged.
        /// </summary>
        private static LoadPlayerStateRequest Read(LoadPlayerStateRequest obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((obj == null))
                {
                    obj = new LoadPlayerStateRequest();
                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                reader.SkipField();
            }
            if ((obj == null))
            {
                obj = new LoadPlayerStateRequest();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// GivenSessionId goes to field 1 in protobuf-net's nested Guid form, hence the String wire
        /// type, and ConnectionTimeout goes to unsigned varint field 2. Both are skipped at their
        /// zero values, Guid.Empty and 0, so a response with neither set encodes as an empty
        /// sub-message.
        /// </summary>
        private static void Write(AuthenticationResponse obj, ProtoBuf.ProtoWriter writer)
        {
            if ((obj.GetType() != typeof(AuthenticationResponse)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AuthenticationResponse), obj.GetType());
            }
            System.Guid sessionId = obj.GivenSessionId;
            // GivenSessionId is skipped only when every byte is zero, that is Guid.Empty. The
            // receiving side cannot tell that value apart from an absent field.
            if ((sessionId != System.Guid.Empty))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(sessionId, writer);
            }
            uint connectionTimeout = obj.ConnectionTimeout;
            // Example: ConnectionTimeout 30 gives header 16, which is (2 << 3) | 0, and one varint
            // byte. 300 needs two varint bytes, since any value of 128 or more spills into a
            // second byte.
            if ((connectionTimeout != 0))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                // WriteUInt32 encodes the value as unsigned, so even 4294967295 takes only five
                // varint bytes, fewer than the ten a negative int written with WriteInt32 needs.
                ProtoBuf.ProtoWriter.WriteUInt32(connectionTimeout, writer);
            }
        }
        
        /// <summary>
        /// Each field present overwrites its property. An absent field leaves the value the
        /// instance already had, which pairs with the writer omitting Guid.Empty and 0.
        /// </summary>
        private static AuthenticationResponse Read(AuthenticationResponse obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        if ((obj == null))
                        {
                            obj = new AuthenticationResponse();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                    }
                    else
                    {
                        if ((obj == null))
                        {
                            obj = new AuthenticationResponse();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        // ReadUInt32 matches the unsigned varint written above, so values above
                        // int.MaxValue round-trip without turning negative.
                        uint connectionTimeout = reader.ReadUInt32();
                        obj.ConnectionTimeout = connectionTimeout;
                    }
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new AuthenticationResponse();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // ReadGuid consumes the nested Guid sub-message written by WriteGuid.
                    System.Guid sessionId = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.GivenSessionId = sessionId;
                }
            }
            if ((obj == null))
            {
                obj = new AuthenticationResponse();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Same layout as StoreClientDataRequest: Name at 1 and Value bytes at 2, nulls omitted,
        /// with an exact-type check first.
        /// </summary>
        private static void Write(LoadClientDataResponse obj, ProtoBuf.ProtoWriter writer)
        {
            // The exact-type check comes first, so a derived class throws before Name or Value is
            // written.
            if ((obj.GetType() != typeof(LoadClientDataResponse)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(LoadClientDataResponse), obj.GetType());
            }
            string name = obj.Name;
            if ((name != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(name, writer);
            }
            byte[] value = obj.Value;
            if ((value != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteBytes(value, writer);
            }
        }
        
        /// <summary>
        /// Mirrors Read(StoreClientDataRequest) for the field-20 response wrapper. Name at field 1
        /// overwrites, Value at field 2 is appended to any bytes already present, and other numbers
        /// are skipped once the instance exists. A null argument with an empty payload still
        /// returns a new LoadClientDataResponse.
        /// </summary>
        private static LoadClientDataResponse Read(LoadClientDataResponse obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        if ((obj == null))
                        {
                            obj = new LoadClientDataResponse();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                    }
                    else
                    {
                        if ((obj == null))
                        {
                            obj = new LoadClientDataResponse();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        // Bytes are appended to any Value already on the instance, so a caller
                        // reusing a response object must clear Value first or two payloads will be
                        // concatenated.
                        byte[] value = ProtoBuf.ProtoReader.AppendBytes(obj.Value, reader);
                        if ((value != null))
                        {
                            obj.Value = value;
                        }
                    }
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new LoadClientDataResponse();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    string name = reader.ReadString();
                    if ((name != null))
                    {
                        obj.Name = name;
                    }
                }
            }
            if ((obj == null))
            {
                obj = new LoadClientDataResponse();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Nests the short snapshot at field 1 when it is non-null. A response with null ShortData
        /// is an empty sub-message, and reading it back leaves ShortData as the instance already
        /// held it.
        /// </summary>
        private static void Write(LoadPlayerShortStateResponse obj, ProtoBuf.ProtoWriter writer)
        {
            PlayerStateShortData shortData = obj.ShortData;
            if ((shortData != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                // The header here is (1 << 3) | 2 = 10. Write(PlayerStateShortData) writes all
                // seven of its fields, so a present snapshot is never an empty sub-message.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(shortData, writer);
                Write(shortData, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        
        /// <summary>
        /// Reads the short snapshot from field 1 and skips every other number. With a null
        /// argument, the response is created at the first field or, for an empty payload, at the
        /// end, so callers must keep the returned reference.
        /// </summary>
        private static LoadPlayerShortStateResponse Read(LoadPlayerShortStateResponse obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((obj == null))
                    {
                        obj = new LoadPlayerShortStateResponse();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    reader.SkipField();
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new LoadPlayerShortStateResponse();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // The existing ShortData is passed in so its scalars are overwritten in place.
                    // If it is null, the nested reader creates one.
                    PlayerStateShortData shortData = obj.ShortData;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    PlayerStateShortData readData = Read(shortData, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if ((readData != null))
                    {
                        obj.ShortData = readData;
                    }
                }
            }
            if ((obj == null))
            {
                obj = new LoadPlayerShortStateResponse();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Shares its field layout with StorePlayerStateRequest, so one PlayerStateData encoding
        /// serves both directions. Only the wrapper differs: field 25 under RequestBase, field 30
        /// under ResponseBase.
        /// </summary>
        private static void Write(LoadPlayerStateResponse obj, ProtoBuf.ProtoWriter writer)
        {
            // A null PlayerState writes nothing, so a response without state is an empty field-30
            // sub-item: header 242 in two bytes and a zero length.
            PlayerStateData playerState = obj.PlayerState;
            if ((playerState != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(playerState, writer);
                Write(playerState, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        
        /// <summary>
        /// Reads the full state from field 1 of the field-30 wrapper, skips other numbers, and
        /// returns the instance it filled or created. In an existing state, the scalars are
        /// overwritten while the arrays and dictionary grow, as Read(PlayerStateData) describes.
        /// </summary>
        private static LoadPlayerStateResponse Read(LoadPlayerStateResponse obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((obj == null))
                    {
                        obj = new LoadPlayerStateResponse();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    reader.SkipField();
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new LoadPlayerStateResponse();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Reading into a response that already has a PlayerState appends the incoming
                    // arrays to that state's arrays rather than replacing them.
                    PlayerStateData playerState = obj.PlayerState;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    PlayerStateData readState = Read(playerState, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if ((readState != null))
                    {
                        obj.PlayerState = readState;
                    }
                }
            }
            if ((obj == null))
            {
                obj = new LoadPlayerStateResponse();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// The four ints are written as varints 1 to 4 on every call, even when zero, and Tag
        /// follows at 5 when non-null. WriteInt32 sign-extends negative values, so each negative
        /// int takes ten bytes in protobuf's varint encoding.
        /// </summary>
        private static void Write(SelvaVex.NetworkClient.Dto.VersionInfo obj, ProtoBuf.ProtoWriter writer)
        {
            int major = obj.Major;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(major, writer);
            int minor = obj.Minor;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(minor, writer);
            int build = obj.Build;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(build, writer);
            int revision = obj.Revision;
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(revision, writer);
            // Example: Tag "rc" adds header 42, which is (5 << 3) | 2, a length byte of 2 and two
            // UTF-8 bytes.
            string tag = obj.Tag;
            if ((tag != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(tag, writer);
            }
        }
        
        /// <summary>
        /// Never constructs a VersionInfo: it sets properties on obj and returns it. Fields are
        /// applied in arrival order, a later duplicate wins, and unknown numbers are skipped.
        /// </summary>
        private static SelvaVex.NetworkClient.Dto.VersionInfo Read(SelvaVex.NetworkClient.Dto.VersionInfo obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            // The loop reads inside the field-1 sub-item opened by Read(MessageBase), so it stops
            // at that item's end and never runs into the fields of the enclosing message.
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        if ((num != 3))
                        {
                            if ((num != 4))
                            {
                                if ((num != 5))
                                {
                                    // Unknown version fields are skipped without effect, so a peer
                                    // sending a sixth field leaves the other five readable.
                                    reader.SkipField();
                                }
                                else
                                {
                                    string tag = reader.ReadString();
                                    if ((tag != null))
                                    {
                                        obj.Tag = tag;
                                    }
                                }
                            }
                            else
                            {
                                int revision = reader.ReadInt32();
                                obj.Revision = revision;
                            }
                        }
                        else
                        {
                            int build = reader.ReadInt32();
                            obj.Build = build;
                        }
                    }
                    else
                    {
                        int minor = reader.ReadInt32();
                        obj.Minor = minor;
                    }
                }
                else
                {
                    int major = reader.ReadInt32();
                    obj.Major = major;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Writes the scalars on every call and the collections only when non-null, in field order
        /// 1 to 25. Experience is a fixed 64-bit double, the three stat floats are fixed 32-bit,
        /// the ints are varints, and LastUpdate uses protobuf-net's nested DateTime form. Repeated
        /// fields are written unpacked, with a header before every element.
        /// </summary>
        private static void Write(PlayerStateData obj, ProtoBuf.ProtoWriter writer)
        {
            // Field 1 is written even for default(DateTime), since value-type fields get no
            // presence test here. The nested form comes from protobuf-net's BclHelpers and is read
            // back by its ReadDateTime.
            System.DateTime lastUpdate = obj.LastUpdate;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteDateTime(lastUpdate, writer);
            int skin = obj.Skin;
            // Fields 1 to 15 have one-byte headers, because (n << 3) | wire type stays below 128,
            // while fields 16 to 25 need two. Skin 5, for instance, is the two bytes 16, 5.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(skin, writer);
            int level = obj.Level;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(level, writer);
            double experience = obj.Experience;
            // Experience always costs nine bytes: header 33, which is (4 << 3) | 1, and the eight
            // little-endian bytes of the double.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed64, writer);
            ProtoBuf.ProtoWriter.WriteDouble(experience, writer);
            int attack = obj.Attack;
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(attack, writer);
            int defense = obj.Defense;
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(defense, writer);
            int maxHP = obj.MaxHP;
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(maxHP, writer);
            float critStat = obj.CritStat;
            // CritStat costs five bytes: header 69, which is (8 << 3) | 5, plus four bytes of the
            // single. DodgeStat and ComboStat use headers 77 and 85.
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(critStat, writer);
            float dodgeStat = obj.DodgeStat;
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(dodgeStat, writer);
            float comboStat = obj.ComboStat;
            ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(comboStat, writer);
            // Each bool costs a header plus one value byte, so an array of 3 produces three
            // field-11 entries. An empty array writes nothing, so on read it cannot be told from
            // null, and the property keeps the value the instance already had.
            bool[] crit = obj.Crit;
            if ((crit != null))
            {
                // Example: Crit [true, false, true] writes 88, 1, 88, 0, 88, 1, where 88 is (11 <<
                // 3) | 0 and WriteBoolean puts 1 for true and 0 for false.
                foreach (bool item in crit)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteBoolean(item, writer);
                }
            }
            bool[] dodge = obj.Dodge;
            if ((dodge != null))
            {
                // Dodge uses header 96, which is (12 << 3) | 0, and Combo below uses 104, so the
                // three bool arrays are distinguished only by field number.
                foreach (bool item in dodge)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteBoolean(item, writer);
                }
            }
            bool[] combo = obj.Combo;
            if ((combo != null))
            {
                foreach (bool item in combo)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteBoolean(item, writer);
                }
            }
            // Each Modificator becomes its own field-14 sub-message, in array order.
            PlayerStateData.Modificator[] modificators = obj.Modificators;
            if ((modificators != null))
            {
                // Each element is a value-type Modificator copied out of the array.
                // Write(Modificator) can throw on an unnamed enum value, and earlier elements are
                // then already in the stream.
                foreach (PlayerStateData.Modificator modificator in modificators)
                {
                    // Header (14 << 3) | 2 = 114 fits in one byte, so each element costs that
                    // byte, a length prefix and its own fields.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    Write(modificator, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
            // KeysToLevels goes out as one field-15 varint per element, so [4, 7] produces two
            // entries.
            int[] keysToLevels = obj.KeysToLevels;
            if ((keysToLevels != null))
            {
                // Example: [4, 7] is the four bytes 120, 4, 120, 7, where 120 is (15 << 3) | 0. A
                // negative key would take ten varint bytes.
                foreach (int key in keysToLevels)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteInt32(key, writer);
                }
            }
            int winsInSimulations = obj.WinsInSimulations;
            // WinsInSimulations is the first field past 15. Its header (16 << 3) | 0 = 128 needs
            // two varint bytes, so fields 16 to 25 each cost one byte more in framing than the
            // fields before them.
            ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(winsInSimulations, writer);
            int teleportationsCount = obj.TeleportationsCount;
            ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(teleportationsCount, writer);
            int deathCount = obj.DeathCount;
            ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, writer);
            // DeathCount is written even when 0, so every encoded state carries it in at least
            // three bytes: two for the header and one for the value.
            ProtoBuf.ProtoWriter.WriteInt32(deathCount, writer);
            // The dictionary is flattened into repeated field-19 entries, each a nested {1: key,
            // 2: value} pair, in the dictionary's enumeration order. .NET does not promise
            // insertion order there, so two equal dictionaries may encode to different bytes.
            System.Collections.Generic.Dictionary<int, int> minMovements = obj.MinMovements;
            if ((minMovements != null))
            {
                // The struct enumerator is disposed by the using block, as a foreach loop would
                // do.
                using (System.Collections.Generic.Dictionary<int, int>.Enumerator enumerator = minMovements.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        System.Collections.Generic.KeyValuePair<int, int> pair = enumerator.Current;
                        // Each pair costs header (19 << 3) | 2 = 154 in two bytes, a length byte,
                        // and at least four bytes for the pair's two fields. An entry with a small
                        // key and value therefore takes seven bytes.
                        ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        Write(pair, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
            // LastLevelInPOS and the four ints after it are plain varints, each at least three
            // bytes here because of their two-byte headers.
            int lastLevelInPOS = obj.LastLevelInPOS;
            ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(lastLevelInPOS, writer);
            int progress = obj.Progress;
            ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(progress, writer);
            int gold = obj.Gold;
            ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(gold, writer);
            int mobKillCount = obj.MobKillCount;
            ProtoBuf.ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(mobKillCount, writer);
            int currGold = obj.CurrGold;
            ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(currGold, writer);
            // CompletedLevels, the last field, is written unpacked as one field-25 varint per
            // element, like KeysToLevels.
            int[] completedLevels = obj.CompletedLevels;
            // Header 200, which is (25 << 3) | 0, encodes as 0xC8 0x01, so [1, 2] becomes the six
            // bytes 0xC8 0x01 0x01 0xC8 0x01 0x02.
            if ((completedLevels != null))
            {
                foreach (int completedLevel in completedLevels)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteInt32(completedLevel, writer);
                }
            }
        }
        
        /// <summary>
        /// A nested number dispatch over fields 1 to 25. Scalars overwrite, while the repeated
        /// fields 11 to 15, 19 and 25 merge into what the instance already holds. A fresh instance
        /// therefore reproduces the written arrays, but a populated one grows: CompletedLevels [1,
        /// 2] plus a stream carrying [3] gives [1, 2, 3].
        /// </summary>
        private static PlayerStateData Read(PlayerStateData obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            // Fields are matched one header at a time, so arrival order does not matter: a stream
            // with field 25 before field 1 fills the same properties as the writer's order.
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        if ((num != 3))
                        {
                            if ((num != 4))
                            {
                                if ((num != 5))
                                {
                                    if ((num != 6))
                                    {
                                        if ((num != 7))
                                        {
                                            if ((num != 8))
                                            {
                                                if ((num != 9))
                                                {
                                                    if ((num != 10))
                                                    {
                                                        if ((num != 11))
                                                        {
                                                            if ((num != 12))
                                                            {
                                                                if ((num != 13))
                                                                {
                                                                    if ((num != 14))
                                                                    {
                                                                        if ((num != 15))
                                                                        {
                                                                            if ((num != 16))
                                                                            {
                                                                                if ((num != 17))
                                                                                {
                                                                                    if ((num != 18))
                                                                                    {
                                                                                        if ((num != 19))
                                                                                        {
                                                                                            if ((num != 20))
                                                                                            {
                                                                                                if ((num != 21))
                                                                                                {
                                                                                                    if ((num != 22))
                                                                                                    {
                                                                                                        if ((num != 23))
                                                                                                        {
                                                                                                            if ((num != 24))
                                                                                                            {
                                                                                                                if ((num != 25))
                                                                                                                {
                                                                                                                    // An unknown number inside the state still creates
                                                                                                                    // the instance, and SkipField discards its payload,
                                                                                                                    // so a peer adding field 26 leaves the other fields
                                                                                                                    // readable.
                                                                                                                    if ((obj == null))
                                                                                                                    {
                                                                                                                        obj = new PlayerStateData();
                                                                                                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                                                    }
                                                                                                                    reader.SkipField();
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if ((obj == null))
                                                                                                                    {
                                                                                                                        obj = new PlayerStateData();
                                                                                                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                                                    }
                                                                                                                    // items collects only the current run of field-25
                                                                                                                    // values. It is merged into CompletedLevels right
                                                                                                                    // after, so the property is replaced once per run
                                                                                                                    // rather than once per element.
                                                                                                                    System.Collections.Generic.List<int> items = new System.Collections.Generic.List<int>();
                                                                                                                    // Accepts both encodings. Unpacked means each value
                                                                                                                    // has its own header, and TryReadFieldHeader keeps
                                                                                                                    // consuming consecutive field-25 entries. Packed
                                                                                                                    // means one length-delimited block, read until
                                                                                                                    // HasSubValue reports no more varints. The writer
                                                                                                                    // above produces only the unpacked form.
                                                                                                                    if ((reader.WireType != ProtoBuf.WireType.String))
                                                                                                                    {
                                                                                                                        // TryReadFieldHeader consumes the next header only
                                                                                                                        // when it carries this same field number. Field-25
                                                                                                                        // entries separated by other fields are therefore
                                                                                                                        // collected in separate passes, each appending to
                                                                                                                        // the array built by the one before.
                                                                                                                        int fieldNumber = reader.FieldNumber;
                                                                                                                        do
                                                                                                                        {
                                                                                                                            items.Add(reader.ReadInt32());
                                                                                                                        }
                                                                                                                        while (reader.TryReadFieldHeader(fieldNumber));
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                                                                                        while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader))
                                                                                                                        {
                                                                                                                            items.Add(reader.ReadInt32());
                                                                                                                        }
                                                                                                                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                                                                                    }
                                                                                                                    // The merged array is sized existing length plus new
                                                                                                                    // count, with the existing values copied first, so
                                                                                                                    // the order is old values and then new ones.
                                                                                                                    // Example: existing null (length 0) and items [4, 9]
                                                                                                                    // give [4, 9]; existing [1] gives [1, 4, 9].
                                                                                                                    int[] existing = obj.CompletedLevels;
                                                                                                                    int length;
                                                                                                                    if ((existing == null))
                                                                                                                    {
                                                                                                                        length = 0;
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        length = existing.Length;
                                                                                                                    }
                                                                                                                    int count = length;
                                                                                                                    int[] merged = new int[(count + items.Count)];
                                                                                                                    // The copy is skipped when count is 0, which also
                                                                                                                    // covers existing being null.
                                                                                                                    if ((count != 0))
                                                                                                                    {
                                                                                                                        existing.CopyTo(merged, 0);
                                                                                                                    }
                                                                                                                    items.CopyTo(merged, count);
                                                                                                                    if ((merged != null))
                                                                                                                    {
                                                                                                                        // The property gets a fresh array on every run, so a
                                                                                                                        // caller still holding the previous array keeps
                                                                                                                        // seeing the old contents.
                                                                                                                        obj.CompletedLevels = merged;
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if ((obj == null))
                                                                                                                {
                                                                                                                    obj = new PlayerStateData();
                                                                                                                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                                                }
                                                                                                                // Scalar gold fields simply overwrite: a repeated
                                                                                                                // field 24 keeps its last value.
                                                                                                                int currGold = reader.ReadInt32();
                                                                                                                obj.CurrGold = currGold;
                                                                                                            }
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if ((obj == null))
                                                                                                            {
                                                                                                                obj = new PlayerStateData();
                                                                                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                                            }
                                                                                                            int mobKillCount = reader.ReadInt32();
                                                                                                            obj.MobKillCount = mobKillCount;
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if ((obj == null))
                                                                                                        {
                                                                                                            obj = new PlayerStateData();
                                                                                                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                                        }
                                                                                                        int gold = reader.ReadInt32();
                                                                                                        // Gold and CurrGold are independent scalars at
                                                                                                        // fields 22 and 24. A stream carrying only one of
                                                                                                        // them leaves the other as the instance held it.
                                                                                                        obj.Gold = gold;
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if ((obj == null))
                                                                                                    {
                                                                                                        obj = new PlayerStateData();
                                                                                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                                    }
                                                                                                    int progress = reader.ReadInt32();
                                                                                                    obj.Progress = progress;
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if ((obj == null))
                                                                                                {
                                                                                                    obj = new PlayerStateData();
                                                                                                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                                }
                                                                                                int lastLevelInPOS = reader.ReadInt32();
                                                                                                obj.LastLevelInPOS = lastLevelInPOS;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if ((obj == null))
                                                                                            {
                                                                                                obj = new PlayerStateData();
                                                                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                            }
                                                                                            // Unlike the array fields, the dictionary is
                                                                                            // extended in place: when MinMovements already
                                                                                            // exists, the pairs are added to that same object.
                                                                                            // Only a freshly created dictionary needs assigning
                                                                                            // back, and the ReferenceEquals test below decides
                                                                                            // that.
                                                                                            System.Collections.Generic.Dictionary<int, int> movements = obj.MinMovements;
                                                                                            System.Collections.Generic.Dictionary<int, int> original = movements;
                                                                                            if ((movements == null))
                                                                                            {
                                                                                                movements = new System.Collections.Generic.Dictionary<int, int>();
                                                                                            }
                                                                                            // Pairs separated by other fields are read in
                                                                                            // separate runs. From the second run on,
                                                                                            // MinMovements is no longer null, so every run adds
                                                                                            // into the dictionary the first one created.
                                                                                            int fieldNumber = reader.FieldNumber;
                                                                                            do
                                                                                            {
                                                                                                // Each entry starts from default(KeyValuePair<int,
                                                                                                // int>), so a pair missing field 1 or 2 gets key 0
                                                                                                // or value 0.
                                                                                                System.Collections.Generic.KeyValuePair<int, int> pair = default(System.Collections.Generic.KeyValuePair<int, int>);
                                                                                                // Adding through ICollection<KeyValuePair> calls the
                                                                                                // dictionary's Add, which throws ArgumentException
                                                                                                // when the key already exists. A duplicate key in
                                                                                                // the stream, or a key already in the dictionary,
                                                                                                // therefore aborts the read.
                                                                                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                                                                // Read(KeyValuePair) starts each entry from the
                                                                                                // default pair. Two entries in one stream that both
                                                                                                // omit field 1 therefore both carry key 0, and the
                                                                                                // second Add throws.
                                                                                                System.Collections.Generic.KeyValuePair<int, int> readPair = Read(pair, reader);
                                                                                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                                                                ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<int, int>>)(movements)).Add(readPair);
                                                                                            }
                                                                                            while (reader.TryReadFieldHeader(fieldNumber));
                                                                                            // original becomes null when the pairs went into the
                                                                                            // existing dictionary, and the new dictionary
                                                                                            // otherwise, so the setter runs only in the newly
                                                                                            // created case. Example: MinMovements null and two
                                                                                            // entries read gives a new dictionary of 2 pairs,
                                                                                            // which is then assigned.
                                                                                            original = (object.ReferenceEquals(original, movements) ? null : movements);
                                                                                            if ((original != null))
                                                                                            {
                                                                                                obj.MinMovements = original;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if ((obj == null))
                                                                                        {
                                                                                            obj = new PlayerStateData();
                                                                                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                        }
                                                                                        int deathCount = reader.ReadInt32();
                                                                                        // DeathCount, TeleportationsCount and
                                                                                        // WinsInSimulations at fields 16 to 18 simply
                                                                                        // overwrite, so a repeated field keeps its last
                                                                                        // value, and an absent one keeps the instance's
                                                                                        // value.
                                                                                        obj.DeathCount = deathCount;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    if ((obj == null))
                                                                                    {
                                                                                        obj = new PlayerStateData();
                                                                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                    }
                                                                                    int teleportationsCount = reader.ReadInt32();
                                                                                    obj.TeleportationsCount = teleportationsCount;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if ((obj == null))
                                                                                {
                                                                                    obj = new PlayerStateData();
                                                                                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                                }
                                                                                int winsInSimulations = reader.ReadInt32();
                                                                                obj.WinsInSimulations = winsInSimulations;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if ((obj == null))
                                                                            {
                                                                                obj = new PlayerStateData();
                                                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                            }
                                                                            // existing is captured before reading, so the merge
                                                                            // builds on the values present when this run of
                                                                            // field 15 began. A second run later in the stream
                                                                            // sees the already merged array and appends again.
                                                                            int[] existing = obj.KeysToLevels;
                                                                            System.Collections.Generic.List<int> items = new System.Collections.Generic.List<int>();
                                                                            // For KeysToLevels, a packed block arrives with wire
                                                                            // type String and header 122, and unpacked entries
                                                                            // arrive with header 120. Either way, the values
                                                                            // land in items in arrival order.
                                                                            if ((reader.WireType != ProtoBuf.WireType.String))
                                                                            {
                                                                                int fieldNumber = reader.FieldNumber;
                                                                                do
                                                                                {
                                                                                    items.Add(reader.ReadInt32());
                                                                                }
                                                                                while (reader.TryReadFieldHeader(fieldNumber));
                                                                            }
                                                                            else
                                                                            {
                                                                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                                                while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader))
                                                                                {
                                                                                    items.Add(reader.ReadInt32());
                                                                                }
                                                                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                                            }
                                                                            int length;
                                                                            if ((existing == null))
                                                                            {
                                                                                length = 0;
                                                                            }
                                                                            else
                                                                            {
                                                                                length = existing.Length;
                                                                            }
                                                                            int count = length;
                                                                            // Example: existing KeysToLevels [4] and a packed
                                                                            // block holding 7 and 9 give count 1, a new array of
                                                                            // length 3, and the result [4, 7, 9].
                                                                            int[] merged = new int[(count + items.Count)];
                                                                            if ((count != 0))
                                                                            {
                                                                                existing.CopyTo(merged, 0);
                                                                            }
                                                                            items.CopyTo(merged, count);
                                                                            if ((merged != null))
                                                                            {
                                                                                obj.KeysToLevels = merged;
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if ((obj == null))
                                                                        {
                                                                            obj = new PlayerStateData();
                                                                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                        }
                                                                        // Modificators are always length-delimited
                                                                        // sub-messages, so there is no packed branch. Each
                                                                        // run of consecutive field-14 entries is collected
                                                                        // into a list and then merged after any existing
                                                                        // array.
                                                                        PlayerStateData.Modificator[] existing = obj.Modificators;
                                                                        System.Collections.Generic.List<PlayerStateData.Modificator> items = new System.Collections.Generic.List<PlayerStateData.Modificator>();
                                                                        int fieldNumber = reader.FieldNumber;
                                                                        do
                                                                        {
                                                                            // Each element starts from default(Modificator) and
                                                                            // is handed to Read(Modificator), which sets the
                                                                            // fields found in its sub-message and returns the
                                                                            // element.
                                                                            PlayerStateData.Modificator item = default(PlayerStateData.Modificator);
                                                                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                                            // Modificator is a value type, so Read(Modificator)
                                                                            // fills and returns a copy, and readItem, not item,
                                                                            // holds the parsed values. Adding item would store
                                                                            // an unchanged default.
                                                                            PlayerStateData.Modificator readItem = Read(item, reader);
                                                                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                                            items.Add(readItem);
                                                                        }
                                                                        while (reader.TryReadFieldHeader(fieldNumber));
                                                                        int length;
                                                                        if ((existing == null))
                                                                        {
                                                                            length = 0;
                                                                        }
                                                                        else
                                                                        {
                                                                            length = existing.Length;
                                                                        }
                                                                        int count = length;
                                                                        // Modificators merge like the int arrays: an
                                                                        // existing array of one element plus a run of two
                                                                        // gives three elements, with the old one first.
                                                                        PlayerStateData.Modificator[] merged = new PlayerStateData.Modificator[(count + items.Count)];
                                                                        if ((count != 0))
                                                                        {
                                                                            existing.CopyTo(merged, 0);
                                                                        }
                                                                        items.CopyTo(merged, count);
                                                                        if ((merged != null))
                                                                        {
                                                                            obj.Modificators = merged;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if ((obj == null))
                                                                    {
                                                                        obj = new PlayerStateData();
                                                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                    }
                                                                    // Bools are accepted packed or unpacked just like
                                                                    // the int arrays, with ReadBoolean reading each
                                                                    // varint element.
                                                                    bool[] existing = obj.Combo;
                                                                    System.Collections.Generic.List<bool> items = new System.Collections.Generic.List<bool>();
                                                                    // Example for Combo: a packed block with header 106,
                                                                    // which is (13 << 3) | 2, length 2 and bytes 1, 0
                                                                    // yields [true, false], the same as the unpacked
                                                                    // 104, 1, 104, 0.
                                                                    if ((reader.WireType != ProtoBuf.WireType.String))
                                                                    {
                                                                        int fieldNumber = reader.FieldNumber;
                                                                        do
                                                                        {
                                                                            items.Add(reader.ReadBoolean());
                                                                        }
                                                                        while (reader.TryReadFieldHeader(fieldNumber));
                                                                    }
                                                                    else
                                                                    {
                                                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                                        while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader))
                                                                        {
                                                                            items.Add(reader.ReadBoolean());
                                                                        }
                                                                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                                    }
                                                                    int length;
                                                                    if ((existing == null))
                                                                    {
                                                                        length = 0;
                                                                    }
                                                                    else
                                                                    {
                                                                        length = existing.Length;
                                                                    }
                                                                    int count = length;
                                                                    bool[] merged = new bool[(count + items.Count)];
                                                                    if ((count != 0))
                                                                    {
                                                                        existing.CopyTo(merged, 0);
                                                                    }
                                                                    items.CopyTo(merged, count);
                                                                    if ((merged != null))
                                                                    {
                                                                        obj.Combo = merged;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if ((obj == null))
                                                                {
                                                                    obj = new PlayerStateData();
                                                                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                                }
                                                                // Dodge, field 12, merges exactly like Combo: old
                                                                // values first, new ones appended.
                                                                bool[] existing = obj.Dodge;
                                                                System.Collections.Generic.List<bool> items = new System.Collections.Generic.List<bool>();
                                                                if ((reader.WireType != ProtoBuf.WireType.String))
                                                                {
                                                                    int fieldNumber = reader.FieldNumber;
                                                                    do
                                                                    {
                                                                        items.Add(reader.ReadBoolean());
                                                                    }
                                                                    while (reader.TryReadFieldHeader(fieldNumber));
                                                                }
                                                                else
                                                                {
                                                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                                    while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader))
                                                                    {
                                                                        items.Add(reader.ReadBoolean());
                                                                    }
                                                                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                                }
                                                                int length;
                                                                if ((existing == null))
                                                                {
                                                                    length = 0;
                                                                }
                                                                else
                                                                {
                                                                    length = existing.Length;
                                                                }
                                                                int count = length;
                                                                bool[] merged = new bool[(count + items.Count)];
                                                                if ((count != 0))
                                                                {
                                                                    existing.CopyTo(merged, 0);
                                                                }
                                                                items.CopyTo(merged, count);
                                                                if ((merged != null))
                                                                {
                                                                    obj.Dodge = merged;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if ((obj == null))
                                                            {
                                                                obj = new PlayerStateData();
                                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                            }
                                                            // Crit, field 11, follows the same pattern. A stream
                                                            // with a packed block and then unpacked entries
                                                            // appends both in arrival order.
                                                            bool[] existing = obj.Crit;
                                                            System.Collections.Generic.List<bool> items = new System.Collections.Generic.List<bool>();
                                                            if ((reader.WireType != ProtoBuf.WireType.String))
                                                            {
                                                                int fieldNumber = reader.FieldNumber;
                                                                do
                                                                {
                                                                    items.Add(reader.ReadBoolean());
                                                                }
                                                                while (reader.TryReadFieldHeader(fieldNumber));
                                                            }
                                                            else
                                                            {
                                                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                                while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader))
                                                                {
                                                                    items.Add(reader.ReadBoolean());
                                                                }
                                                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                            }
                                                            int length;
                                                            if ((existing == null))
                                                            {
                                                                length = 0;
                                                            }
                                                            else
                                                            {
                                                                length = existing.Length;
                                                            }
                                                            int count = length;
                                                            bool[] merged = new bool[(count + items.Count)];
                                                            if ((count != 0))
                                                            {
                                                                existing.CopyTo(merged, 0);
                                                            }
                                                            items.CopyTo(merged, count);
                                                            if ((merged != null))
                                                            {
                                                                obj.Crit = merged;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if ((obj == null))
                                                        {
                                                            obj = new PlayerStateData();
                                                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                        }
                                                        // ReadSingle takes the fixed 32-bit payload that
                                                        // WriteSingle produced for fields 8 to 10.
                                                        float comboStat = reader.ReadSingle();
                                                        obj.ComboStat = comboStat;
                                                    }
                                                }
                                                else
                                                {
                                                    if ((obj == null))
                                                    {
                                                        obj = new PlayerStateData();
                                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                    }
                                                    float dodgeStat = reader.ReadSingle();
                                                    obj.DodgeStat = dodgeStat;
                                                }
                                            }
                                            else
                                            {
                                                if ((obj == null))
                                                {
                                                    obj = new PlayerStateData();
                                                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                                }
                                                float critStat = reader.ReadSingle();
                                                obj.CritStat = critStat;
                                            }
                                        }
                                        else
                                        {
                                            if ((obj == null))
                                            {
                                                obj = new PlayerStateData();
                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                            }
                                            int maxHP = reader.ReadInt32();
                                            // Attack, Defense and MaxHP at fields 5 to 7 overwrite
                                            // like the other scalars; an absent one keeps the
                                            // instance's current value.
                                            obj.MaxHP = maxHP;
                                        }
                                    }
                                    else
                                    {
                                        if ((obj == null))
                                        {
                                            obj = new PlayerStateData();
                                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                        }
                                        int defense = reader.ReadInt32();
                                        obj.Defense = defense;
                                    }
                                }
                                else
                                {
                                    if ((obj == null))
                                    {
                                        obj = new PlayerStateData();
                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                    }
                                    int attack = reader.ReadInt32();
                                    obj.Attack = attack;
                                }
                            }
                            else
                            {
                                if ((obj == null))
                                {
                                    obj = new PlayerStateData();
                                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                }
                                // ReadDouble takes the fixed 64-bit payload written for Experience
                                // at field 4.
                                double experience = reader.ReadDouble();
                                obj.Experience = experience;
                            }
                        }
                        else
                        {
                            if ((obj == null))
                            {
                                obj = new PlayerStateData();
                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                            }
                            int level = reader.ReadInt32();
                            obj.Level = level;
                        }
                    }
                    else
                    {
                        if ((obj == null))
                        {
                            obj = new PlayerStateData();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        int skin = reader.ReadInt32();
                        obj.Skin = skin;
                    }
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new PlayerStateData();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // BclHelpers.ReadDateTime reads the nested DateTime written by WriteDateTime
                    // for field 1.
                    System.DateTime lastUpdate = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    obj.LastUpdate = lastUpdate;
                }
            }
            // A state with no fields still comes back as a new PlayerStateData.
            if ((obj == null))
            {
                obj = new PlayerStateData();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            // When a state was passed in, the returned state is that same object, so the
            // StorePlayerStateRequest and LoadPlayerStateResponse readers get back the instance
            // they handed down.
            return obj;
        }
        
        /// <summary>
        /// Writes a bare ResponseStatus as field 1 for when the enum itself is the value being
        /// serialized (key 16). The Status inside ResponseBase does not go through this method;
        /// that writer repeats the same mapping inline.
        /// </summary>
        private static void Write(SelvaVex.NetworkClient.Dto.ResponseStatus value, ProtoBuf.ProtoWriter writer)
        {
            // This writes its own field-1 header before the value. A standalone status is
            // therefore the same two bytes, 8 and the value, that Write(ResponseBase) produces
            // inline for member values 0 to 127.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            if ((value == SelvaVex.NetworkClient.Dto.ResponseStatus.Pending))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.Pending)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.Dto.ResponseStatus.Failed))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.Failed)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.Dto.ResponseStatus.Completed))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.Completed)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.Dto.ResponseStatus.PendingCancelled))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.Dto.ResponseStatus.PendingCancelled)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
            }
        }
        
        /// <summary>
        /// Reads one int and maps 0 to 3 onto the four members. The value parameter is never
        /// consulted, so the result depends only on the wire.
        /// </summary>
        private static SelvaVex.NetworkClient.Dto.ResponseStatus Read(SelvaVex.NetworkClient.Dto.ResponseStatus value, ProtoBuf.ProtoReader reader)
        {
            SelvaVex.NetworkClient.Dto.ResponseStatus result = default(SelvaVex.NetworkClient.Dto.ResponseStatus);
            // Unlike Write(ResponseStatus), no header is read here: ReadInt32 takes the value at
            // the reader's current position, so the caller must already have consumed any header
            // in front of it.
            int num = reader.ReadInt32();
            if ((num == 0))
            {
                result = SelvaVex.NetworkClient.Dto.ResponseStatus.Pending;
            }
            else if ((num == 1))
            {
                result = SelvaVex.NetworkClient.Dto.ResponseStatus.Failed;
            }
            else if ((num == 2))
            {
                result = SelvaVex.NetworkClient.Dto.ResponseStatus.Completed;
            }
            else if ((num == 3))
            {
                result = SelvaVex.NetworkClient.Dto.ResponseStatus.PendingCancelled;
            }
            else
            {
                reader.ThrowEnumException(typeof(SelvaVex.NetworkClient.Dto.ResponseStatus), num);
            }
            return result;
        }
        
        /// <summary>
        /// The standalone form of the error-type mapping, used for key 17. It accepts the same
        /// thirteen members as Write(ErrorResponse) and throws for anything else.
        /// </summary>
        private static void Write(SelvaVex.NetworkClient.NetworkErrorType value, ProtoBuf.ProtoWriter writer)
        {
            // Produces the same header 8 and value as the field-1 step of Write(ErrorResponse), so
            // a standalone error type and one inside an ErrorResponse share their bytes.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            if ((value == SelvaVex.NetworkClient.NetworkErrorType.ServerError))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.ServerError)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.Timeout))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Timeout)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.Auth_InvalidEmail))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Auth_InvalidEmail)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.Auth_AuthorizationNeeded))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Auth_AuthorizationNeeded)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.StoreData_InvalidName))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.StoreData_InvalidName)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.LoadData_InvalidName))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadData_InvalidName)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.LoadData_DataNotFound))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadData_DataNotFound)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.StorePlayerState_InvalidPlayerStateData))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.StorePlayerState_InvalidPlayerStateData)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerState_DataNotFound))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerState_DataNotFound)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.ClientCheat_PlayerDataSceletonInvalidated))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.ClientCheat_PlayerDataSceletonInvalidated)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerShortState_DataNotFound))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerShortState_DataNotFound)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.Unknown))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.Unknown)), writer);
            }
            else if ((value == SelvaVex.NetworkClient.NetworkErrorType.ProtocolVersionMismatch))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(SelvaVex.NetworkClient.NetworkErrorType.ProtocolVersionMismatch)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
            }
        }
        
        /// <summary>
        /// Maps wire 0 to 12 onto the thirteen members in the same order as the ErrorResponse
        /// reader.
        /// </summary>
        private static SelvaVex.NetworkClient.NetworkErrorType Read(SelvaVex.NetworkClient.NetworkErrorType value, ProtoBuf.ProtoReader reader)
        {
            SelvaVex.NetworkClient.NetworkErrorType result = default(SelvaVex.NetworkClient.NetworkErrorType);
            // Same shape as Read(ResponseStatus): no header is read, and 13 or any negative number
            // reaches ThrowEnumException.
            int num = reader.ReadInt32();
            if ((num == 0))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.ServerError;
            }
            else if ((num == 1))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.Timeout;
            }
            else if ((num == 2))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.Auth_InvalidEmail;
            }
            else if ((num == 3))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.Auth_AuthorizationNeeded;
            }
            else if ((num == 4))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.StoreData_InvalidName;
            }
            else if ((num == 5))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.LoadData_InvalidName;
            }
            else if ((num == 6))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.LoadData_DataNotFound;
            }
            else if ((num == 7))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.StorePlayerState_InvalidPlayerStateData;
            }
            else if ((num == 8))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerState_DataNotFound;
            }
            else if ((num == 9))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.ClientCheat_PlayerDataSceletonInvalidated;
            }
            else if ((num == 10))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.LoadPlayerShortState_DataNotFound;
            }
            else if ((num == 11))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.Unknown;
            }
            else if ((num == 12))
            {
                result = SelvaVex.NetworkClient.NetworkErrorType.ProtocolVersionMismatch;
            }
            else
            {
                reader.ThrowEnumException(typeof(SelvaVex.NetworkClient.NetworkErrorType), num);
            }
            return result;
        }
        
        /// <summary>
        /// A subset of the full state with its own numbering: LastUpdate 1, Skin 2, Level 3, Attack
        /// 4, Defense 5, MaxHP 6, Gold 7. These numbers differ from PlayerStateData, where Attack
        /// is 5 and Gold 22, so the two encodings are not interchangeable.
        /// </summary>
        private static void Write(PlayerStateShortData obj, ProtoBuf.ProtoWriter writer)
        {
            // LastUpdate and all six ints are written unconditionally, so a snapshot always
            // carries at least twelve bytes for fields 2 to 7 alone, plus the nested LastUpdate.
            System.DateTime lastUpdate = obj.LastUpdate;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteDateTime(lastUpdate, writer);
            int skin = obj.Skin;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(skin, writer);
            int level = obj.Level;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(level, writer);
            int attack = obj.Attack;
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(attack, writer);
            int defense = obj.Defense;
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(defense, writer);
            int maxHP = obj.MaxHP;
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(maxHP, writer);
            int gold = obj.Gold;
            // Gold takes header 56, which is (7 << 3) | 0. Field 7 of PlayerStateData is MaxHP, so
            // a full state read through Read(PlayerStateShortData) would put its MaxHP into Gold.
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(gold, writer);
        }
        
        /// <summary>
        /// All seven fields are scalars that overwrite, so reading into an existing snapshot
        /// replaces only the values present in the stream.
        /// </summary>
        private static PlayerStateShortData Read(PlayerStateShortData obj, ProtoBuf.ProtoReader reader)
        {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        if ((num != 3))
                        {
                            if ((num != 4))
                            {
                                if ((num != 5))
                                {
                                    if ((num != 6))
                                    {
                                        if ((num != 7))
                                        {
                                            // Numbers above 7, such as the full state's fields 8
                                            // to 25 if one were read here, are skipped once the
                                            // instance exists.
                                            if ((obj == null))
                                            {
                                                obj = new PlayerStateShortData();
                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                            }
                                            reader.SkipField();
                                        }
                                        else
                                        {
                                            if ((obj == null))
                                            {
                                                obj = new PlayerStateShortData();
                                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                            }
                                            int gold = reader.ReadInt32();
                                            obj.Gold = gold;
                                        }
                                    }
                                    else
                                    {
                                        if ((obj == null))
                                        {
                                            obj = new PlayerStateShortData();
                                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                        }
                                        int maxHP = reader.ReadInt32();
                                        obj.MaxHP = maxHP;
                                    }
                                }
                                else
                                {
                                    if ((obj == null))
                                    {
                                        obj = new PlayerStateShortData();
                                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                    }
                                    int defense = reader.ReadInt32();
                                    obj.Defense = defense;
                                }
                            }
                            else
                            {
                                if ((obj == null))
                                {
                                    obj = new PlayerStateShortData();
                                    ProtoBuf.ProtoReader.NoteObject(obj, reader);
                                }
                                int attack = reader.ReadInt32();
                                obj.Attack = attack;
                            }
                        }
                        else
                        {
                            if ((obj == null))
                            {
                                obj = new PlayerStateShortData();
                                ProtoBuf.ProtoReader.NoteObject(obj, reader);
                            }
                            int level = reader.ReadInt32();
                            obj.Level = level;
                        }
                    }
                    else
                    {
                        if ((obj == null))
                        {
                            obj = new PlayerStateShortData();
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        int skin = reader.ReadInt32();
                        obj.Skin = skin;
                    }
                }
                else
                {
                    if ((obj == null))
                    {
                        obj = new PlayerStateShortData();
                        ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Fields 1 to 3, LastUpdate, Skin and Level, are the only ones numbered alike
                    // in the snapshot and the full state.
                    System.DateTime lastUpdate = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    obj.LastUpdate = lastUpdate;
                }
            }
            if ((obj == null))
            {
                obj = new PlayerStateShortData();
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        
        /// <summary>
        /// Fields 1 to 13: Name (omitted when null), Level and three int increments, three float
        /// increments as fixed32, then four enums and Upgrade. Each enum must be a named member;
        /// otherwise the write throws partway, after the earlier fields are already in the stream.
        /// </summary>
        private static void Write(PlayerStateData.Modificator obj, ProtoBuf.ProtoWriter writer)
        {
            // Name is the only field with a presence test. The other twelve are written even when
            // zero, so a default Modificator still encodes fields 2 to 13.
            string name = obj.Name;
            if ((name != null))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(name, writer);
            }
            int level = obj.Level;
            // Level through AttackInc, fields 2 to 5, are varints with the one-byte headers 16,
            // 24, 32 and 40.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(level, writer);
            int healthInc = obj.HealthInc;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(healthInc, writer);
            int defInc = obj.DefInc;
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(defInc, writer);
            int attackInc = obj.AttackInc;
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(attackInc, writer);
            float critInc = obj.CritInc;
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Fixed32, writer);
            // CritInc, ComboInc and DodgeInc at fields 6 to 8 cost five bytes each: headers 53, 61
            // and 69 plus four fixed bytes.
            ProtoBuf.ProtoWriter.WriteSingle(critInc, writer);
            float comboInc = obj.ComboInc;
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(comboInc, writer);
            float dodgeInc = obj.DodgeInc;
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(dodgeInc, writer);
            PlayerStateData.Modificator.Kind kind = obj.ModsKind;
            // The Kind header 72, which is (9 << 3) | 0, is written before the member test, like
            // the headers of the three enums after it. An unnamed value therefore leaves that
            // header without a value when the throw happens.
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
            // Kind accepts three members, and the readers map them back from wire 0 to 2.
            if ((kind == PlayerStateData.Modificator.Kind.NaN))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Kind.NaN)), writer);
            }
            else if ((kind == PlayerStateData.Modificator.Kind.Hard))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Kind.Hard)), writer);
            }
            else if ((kind == PlayerStateData.Modificator.Kind.Soft))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Kind.Soft)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, kind);
            }
            PlayerStateData.Modificator.TypeOfMod typeOfMod = obj.ModsType;
            ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
            // TypeOfMod has sixteen accepted members, read back from wire 0 to 15 in this order.
            if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.LogicBomb))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.LogicBomb)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Virus))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Virus)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.RootKit))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.RootKit)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Exploit))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Exploit)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Trojan))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Trojan)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Networm))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Networm)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.BackDoor))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.BackDoor)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Dropper))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Dropper)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Antivirus))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Antivirus)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.FireWall))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.FireWall)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Heuristic))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Heuristic)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.SandBox))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.SandBox)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Emulated))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Emulated)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Signature))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Signature)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Proactive))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Proactive)), writer);
            }
            else if ((typeOfMod == PlayerStateData.Modificator.TypeOfMod.Virtual))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Virtual)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, typeOfMod);
            }
            PlayerStateData.Modificator.Effect effect = obj.ModsEffect;
            ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
            // Effect has seventeen accepted members, read back from wire 0 to 16 in this order.
            if ((effect == PlayerStateData.Modificator.Effect.Null))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Null)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Leech))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Leech)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Copy))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Copy)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Piercer))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Piercer)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Hypertread))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Hypertread)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Chain))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Chain)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.TSR))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.TSR)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Recharge))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Recharge)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Enrage))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Enrage)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Backup))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Backup)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Capacitor))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Capacitor)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Bias))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Bias)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Cumulative))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Cumulative)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Conduction))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Conduction)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Cloud))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Cloud)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.Reserve))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Reserve)), writer);
            }
            else if ((effect == PlayerStateData.Modificator.Effect.DoS))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.DoS)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, effect);
            }
            PlayerStateData.Modificator.TypeOfLegendary legendary = obj.LegendaryStat;
            ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
            // TypeOfLegendary accepts three members, read back from wire 0 to 2.
            if ((legendary == PlayerStateData.Modificator.TypeOfLegendary.Base))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfLegendary.Base)), writer);
            }
            else if ((legendary == PlayerStateData.Modificator.TypeOfLegendary.Legendary))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfLegendary.Legendary)), writer);
            }
            else if ((legendary == PlayerStateData.Modificator.TypeOfLegendary.SuperLegendary))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfLegendary.SuperLegendary)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, legendary);
            }
            int upgrade = obj.Upgrade;
            // Upgrade is written last, with header 104, which is (13 << 3) | 0. It is reached only
            // when all four enum values were named members.
            ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(upgrade, writer);
        }
        
        /// <summary>
        /// Like Read(VersionInfo), this never constructs a Modificator: it sets properties on obj
        /// and returns it. The four enum locals start at default and hold the last value mapped for
        /// their field.
        /// </summary>
        private static PlayerStateData.Modificator Read(PlayerStateData.Modificator obj, ProtoBuf.ProtoReader reader)
        {
            PlayerStateData.Modificator.Kind kind = default(PlayerStateData.Modificator.Kind);
            PlayerStateData.Modificator.TypeOfMod typeOfMod = default(PlayerStateData.Modificator.TypeOfMod);
            PlayerStateData.Modificator.Effect effect = default(PlayerStateData.Modificator.Effect);
            PlayerStateData.Modificator.TypeOfLegendary legendary = default(PlayerStateData.Modificator.TypeOfLegendary);
            int num;
            // The loop runs inside one field-14 sub-item, so each Modificator is read from its own
            // bounded payload and cannot consume its neighbour's fields.
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        if ((num != 3))
                        {
                            if ((num != 4))
                            {
                                if ((num != 5))
                                {
                                    if ((num != 6))
                                    {
                                        if ((num != 7))
                                        {
                                            if ((num != 8))
                                            {
                                                if ((num != 9))
                                                {
                                                    if ((num != 10))
                                                    {
                                                        if ((num != 11))
                                                        {
                                                            if ((num != 12))
                                                            {
                                                                if ((num != 13))
                                                                {
                                                                    // Unknown numbers are only skipped. The value-type
                                                                    // obj always exists, so there is no create-on-demand
                                                                    // step as in the class readers.
                                                                    reader.SkipField();
                                                                }
                                                                else
                                                                {
                                                                    int upgrade = reader.ReadInt32();
                                                                    obj.Upgrade = upgrade;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Example: wire 1 becomes Legendary, and any value of 3
                                                                // or more throws.
                                                                int value = reader.ReadInt32();
                                                                if ((value == 0))
                                                                {
                                                                    legendary = PlayerStateData.Modificator.TypeOfLegendary.Base;
                                                                }
                                                                else if ((value == 1))
                                                                {
                                                                    legendary = PlayerStateData.Modificator.TypeOfLegendary.Legendary;
                                                                }
                                                                else if ((value == 2))
                                                                {
                                                                    legendary = PlayerStateData.Modificator.TypeOfLegendary.SuperLegendary;
                                                                }
                                                                else
                                                                {
                                                                    reader.ThrowEnumException(typeof(PlayerStateData.Modificator.TypeOfLegendary), value);
                                                                }
                                                                obj.LegendaryStat = legendary;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Effect spans wire 0 (Null) to 16 (DoS). 17
                                                            // and above throw.
                                                            int value = reader.ReadInt32();
                                                            if ((value == 0))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Null;
                                                            }
                                                            else if ((value == 1))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Leech;
                                                            }
                                                            else if ((value == 2))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Copy;
                                                            }
                                                            else if ((value == 3))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Piercer;
                                                            }
                                                            else if ((value == 4))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Hypertread;
                                                            }
                                                            else if ((value == 5))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Chain;
                                                            }
                                                            else if ((value == 6))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.TSR;
                                                            }
                                                            else if ((value == 7))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Recharge;
                                                            }
                                                            else if ((value == 8))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Enrage;
                                                            }
                                                            else if ((value == 9))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Backup;
                                                            }
                                                            else if ((value == 10))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Capacitor;
                                                            }
                                                            else if ((value == 11))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Bias;
                                                            }
                                                            else if ((value == 12))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Cumulative;
                                                            }
                                                            else if ((value == 13))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Conduction;
                                                            }
                                                            else if ((value == 14))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Cloud;
                                                            }
                                                            else if ((value == 15))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.Reserve;
                                                            }
                                                            else if ((value == 16))
                                                            {
                                                                effect = PlayerStateData.Modificator.Effect.DoS;
                                                            }
                                                            else
                                                            {
                                                                reader.ThrowEnumException(typeof(PlayerStateData.Modificator.Effect), value);
                                                            }
                                                            obj.ModsEffect = effect;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // TypeOfMod spans wire 0 (LogicBomb) to 15
                                                        // (Virtual).
                                                        int value = reader.ReadInt32();
                                                        if ((value == 0))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.LogicBomb;
                                                        }
                                                        else if ((value == 1))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Virus;
                                                        }
                                                        else if ((value == 2))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.RootKit;
                                                        }
                                                        else if ((value == 3))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Exploit;
                                                        }
                                                        else if ((value == 4))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Trojan;
                                                        }
                                                        else if ((value == 5))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Networm;
                                                        }
                                                        else if ((value == 6))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.BackDoor;
                                                        }
                                                        else if ((value == 7))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Dropper;
                                                        }
                                                        else if ((value == 8))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Antivirus;
                                                        }
                                                        else if ((value == 9))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.FireWall;
                                                        }
                                                        else if ((value == 10))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Heuristic;
                                                        }
                                                        else if ((value == 11))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.SandBox;
                                                        }
                                                        else if ((value == 12))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Emulated;
                                                        }
                                                        else if ((value == 13))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Signature;
                                                        }
                                                        else if ((value == 14))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Proactive;
                                                        }
                                                        else if ((value == 15))
                                                        {
                                                            typeOfMod = PlayerStateData.Modificator.TypeOfMod.Virtual;
                                                        }
                                                        else
                                                        {
                                                            reader.ThrowEnumException(typeof(PlayerStateData.Modificator.TypeOfMod), value);
                                                        }
                                                        obj.ModsType = typeOfMod;
                                                    }
                                                }
                                                else
                                                {
                                                    // Kind maps wire 0 to NaN, 1 to Hard and 2 to
                                                    // Soft.
                                                    int value = reader.ReadInt32();
                                                    if ((value == 0))
                                                    {
                                                        kind = PlayerStateData.Modificator.Kind.NaN;
                                                    }
                                                    else if ((value == 1))
                                                    {
                                                        kind = PlayerStateData.Modificator.Kind.Hard;
                                                    }
                                                    else if ((value == 2))
                                                    {
                                                        kind = PlayerStateData.Modificator.Kind.Soft;
                                                    }
                                                    else
                                                    {
                                                        reader.ThrowEnumException(typeof(PlayerStateData.Modificator.Kind), value);
                                                    }
                                                    obj.ModsKind = kind;
                                                }
                                            }
                                            else
                                            {
                                                float dodgeInc = reader.ReadSingle();
                                                obj.DodgeInc = dodgeInc;
                                            }
                                        }
                                        else
                                        {
                                            float comboInc = reader.ReadSingle();
                                            obj.ComboInc = comboInc;
                                        }
                                    }
                                    else
                                    {
                                        float critInc = reader.ReadSingle();
                                        obj.CritInc = critInc;
                                    }
                                }
                                else
                                {
                                    int attackInc = reader.ReadInt32();
                                    obj.AttackInc = attackInc;
                                }
                            }
                            else
                            {
                                int defInc = reader.ReadInt32();
                                obj.DefInc = defInc;
                            }
                        }
                        else
                        {
                            int healthInc = reader.ReadInt32();
                            obj.HealthInc = healthInc;
                        }
                    }
                    else
                    {
                        int level = reader.ReadInt32();
                        obj.Level = level;
                    }
                }
                else
                {
                    // Name is set only when the read produced a non-null string.
                    string name = reader.ReadString();
                    if ((name != null))
                    {
                        obj.Name = name;
                    }
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Key and value are both written even when 0, as varint fields 1 and 2. The caller nests
        /// each pair under field 19.
        /// </summary>
        private static void Write(System.Collections.Generic.KeyValuePair<int, int> pair, ProtoBuf.ProtoWriter writer)
        {
            // Example: key 3 and value 5 encode as the four bytes 8, 3, 16, 5, the headers (1 <<
            // 3) | 0 and (2 << 3) | 0 each followed by a one-byte varint.
            int key = pair.Key;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(key, writer);
            int value = pair.Value;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(value, writer);
        }
        
        /// <summary>
        /// Starts from the incoming pair's key and value and overwrites whichever fields appear,
        /// then returns a new pair because KeyValuePair is immutable. Example: a default pair and a
        /// payload with only field 2 = 7 yield key 0, value 7.
        /// </summary>
        private static System.Collections.Generic.KeyValuePair<int, int> Read(System.Collections.Generic.KeyValuePair<int, int> pair, ProtoBuf.ProtoReader reader)
        {
            int num;
            // key and value start from the incoming pair. In Read(PlayerStateData) that is always
            // the default pair, so each dictionary entry depends only on its own sub-message.
            int key = pair.Key;
            int value = pair.Value;
            while (((num = reader.ReadFieldHeader()) > 0))
            {
                if ((num != 1))
                {
                    if ((num != 2))
                    {
                        reader.SkipField();
                    }
                    else
                    {
                        value = reader.ReadInt32();
                    }
                }
                else
                {
                    key = reader.ReadInt32();
                }
            }
            return new System.Collections.Generic.KeyValuePair<int, int>(key, value);
        }
        
        /// <summary>
        /// Standalone Kind writer for key 21, with the same accepted members as the inline mapping
        /// in Write(Modificator).
        /// </summary>
        private static void Write(PlayerStateData.Modificator.Kind value, ProtoBuf.ProtoWriter writer)
        {
            // Uses the same header 8 as every standalone enum writer in this model; inside a
            // Modificator, the Kind value goes under header 72 instead.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            if ((value == PlayerStateData.Modificator.Kind.NaN))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Kind.NaN)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Kind.Hard))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Kind.Hard)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Kind.Soft))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Kind.Soft)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
            }
        }
        
        /// <summary>
        /// Reads one int and maps 0 to 2, throwing for anything else. The value argument is not
        /// consulted.
        /// </summary>
        private static PlayerStateData.Modificator.Kind Read(PlayerStateData.Modificator.Kind value, ProtoBuf.ProtoReader reader)
        {
            PlayerStateData.Modificator.Kind result = default(PlayerStateData.Modificator.Kind);
            // Reads the value directly with no header, like the other standalone enum readers;
            // wire 3 or any negative number throws.
            int num = reader.ReadInt32();
            if ((num == 0))
            {
                result = PlayerStateData.Modificator.Kind.NaN;
            }
            else if ((num == 1))
            {
                result = PlayerStateData.Modificator.Kind.Hard;
            }
            else if ((num == 2))
            {
                result = PlayerStateData.Modificator.Kind.Soft;
            }
            else
            {
                reader.ThrowEnumException(typeof(PlayerStateData.Modificator.Kind), num);
            }
            return result;
        }
        
        /// <summary>
        /// Standalone TypeOfMod writer for key 22, which throws for any value outside the sixteen
        /// members.
        /// </summary>
        private static void Write(PlayerStateData.Modificator.TypeOfMod value, ProtoBuf.ProtoWriter writer)
        {
            // Sixteen branches, each writing the member's own int after header 8; the table
            // matches field 10 of Write(Modificator).
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            if ((value == PlayerStateData.Modificator.TypeOfMod.LogicBomb))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.LogicBomb)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Virus))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Virus)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.RootKit))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.RootKit)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Exploit))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Exploit)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Trojan))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Trojan)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Networm))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Networm)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.BackDoor))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.BackDoor)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Dropper))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Dropper)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Antivirus))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Antivirus)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.FireWall))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.FireWall)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Heuristic))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Heuristic)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.SandBox))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.SandBox)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Emulated))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Emulated)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Signature))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Signature)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Proactive))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Proactive)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfMod.Virtual))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfMod.Virtual)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
            }
        }
        
        /// <summary>
        /// Maps wire 0 to 15 onto TypeOfMod in declaration order, as the Modificator reader does.
        /// </summary>
        private static PlayerStateData.Modificator.TypeOfMod Read(PlayerStateData.Modificator.TypeOfMod value, ProtoBuf.ProtoReader reader)
        {
            PlayerStateData.Modificator.TypeOfMod result = default(PlayerStateData.Modificator.TypeOfMod);
            // Example: wire 9 yields FireWall, 15 yields Virtual, and 16 throws.
            int num = reader.ReadInt32();
            if ((num == 0))
            {
                result = PlayerStateData.Modificator.TypeOfMod.LogicBomb;
            }
            else if ((num == 1))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Virus;
            }
            else if ((num == 2))
            {
                result = PlayerStateData.Modificator.TypeOfMod.RootKit;
            }
            else if ((num == 3))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Exploit;
            }
            else if ((num == 4))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Trojan;
            }
            else if ((num == 5))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Networm;
            }
            else if ((num == 6))
            {
                result = PlayerStateData.Modificator.TypeOfMod.BackDoor;
            }
            else if ((num == 7))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Dropper;
            }
            else if ((num == 8))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Antivirus;
            }
            else if ((num == 9))
            {
                result = PlayerStateData.Modificator.TypeOfMod.FireWall;
            }
            else if ((num == 10))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Heuristic;
            }
            else if ((num == 11))
            {
                result = PlayerStateData.Modificator.TypeOfMod.SandBox;
            }
            else if ((num == 12))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Emulated;
            }
            else if ((num == 13))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Signature;
            }
            else if ((num == 14))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Proactive;
            }
            else if ((num == 15))
            {
                result = PlayerStateData.Modificator.TypeOfMod.Virtual;
            }
            else
            {
                reader.ThrowEnumException(typeof(PlayerStateData.Modificator.TypeOfMod), num);
            }
            return result;
        }
        
        /// <summary>
        /// Standalone Effect writer for key 23.
        /// </summary>
        private static void Write(PlayerStateData.Modificator.Effect value, ProtoBuf.ProtoWriter writer)
        {
            // Header 8, then the member's int; the value table matches field 11 of
            // Write(Modificator).
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            if ((value == PlayerStateData.Modificator.Effect.Null))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Null)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Leech))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Leech)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Copy))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Copy)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Piercer))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Piercer)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Hypertread))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Hypertread)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Chain))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Chain)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.TSR))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.TSR)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Recharge))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Recharge)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Enrage))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Enrage)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Backup))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Backup)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Capacitor))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Capacitor)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Bias))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Bias)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Cumulative))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Cumulative)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Conduction))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Conduction)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Cloud))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Cloud)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.Reserve))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.Reserve)), writer);
            }
            else if ((value == PlayerStateData.Modificator.Effect.DoS))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.Effect.DoS)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
            }
        }
        
        /// <summary>
        /// Maps wire 0 to 16 onto Effect, matching the field-11 branch of Read(Modificator).
        /// </summary>
        private static PlayerStateData.Modificator.Effect Read(PlayerStateData.Modificator.Effect value, ProtoBuf.ProtoReader reader)
        {
            PlayerStateData.Modificator.Effect result = default(PlayerStateData.Modificator.Effect);
            // Example: wire 0 yields Null, wire 6 yields TSR, and 17 throws.
            int num = reader.ReadInt32();
            if ((num == 0))
            {
                result = PlayerStateData.Modificator.Effect.Null;
            }
            else if ((num == 1))
            {
                result = PlayerStateData.Modificator.Effect.Leech;
            }
            else if ((num == 2))
            {
                result = PlayerStateData.Modificator.Effect.Copy;
            }
            else if ((num == 3))
            {
                result = PlayerStateData.Modificator.Effect.Piercer;
            }
            else if ((num == 4))
            {
                result = PlayerStateData.Modificator.Effect.Hypertread;
            }
            else if ((num == 5))
            {
                result = PlayerStateData.Modificator.Effect.Chain;
            }
            else if ((num == 6))
            {
                result = PlayerStateData.Modificator.Effect.TSR;
            }
            else if ((num == 7))
            {
                result = PlayerStateData.Modificator.Effect.Recharge;
            }
            else if ((num == 8))
            {
                result = PlayerStateData.Modificator.Effect.Enrage;
            }
            else if ((num == 9))
            {
                result = PlayerStateData.Modificator.Effect.Backup;
            }
            else if ((num == 10))
            {
                result = PlayerStateData.Modificator.Effect.Capacitor;
            }
            else if ((num == 11))
            {
                result = PlayerStateData.Modificator.Effect.Bias;
            }
            else if ((num == 12))
            {
                result = PlayerStateData.Modificator.Effect.Cumulative;
            }
            else if ((num == 13))
            {
                result = PlayerStateData.Modificator.Effect.Conduction;
            }
            else if ((num == 14))
            {
                result = PlayerStateData.Modificator.Effect.Cloud;
            }
            else if ((num == 15))
            {
                result = PlayerStateData.Modificator.Effect.Reserve;
            }
            else if ((num == 16))
            {
                result = PlayerStateData.Modificator.Effect.DoS;
            }
            else
            {
                reader.ThrowEnumException(typeof(PlayerStateData.Modificator.Effect), num);
            }
            return result;
        }
        
        /// <summary>
        /// Standalone TypeOfLegendary writer for key 24.
        /// </summary>
        private static void Write(PlayerStateData.Modificator.TypeOfLegendary value, ProtoBuf.ProtoWriter writer)
        {
            // Only Base, Legendary and SuperLegendary are accepted, each written as header 8
            // followed by its int as a varint.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            if ((value == PlayerStateData.Modificator.TypeOfLegendary.Base))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfLegendary.Base)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfLegendary.Legendary))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfLegendary.Legendary)), writer);
            }
            else if ((value == PlayerStateData.Modificator.TypeOfLegendary.SuperLegendary))
            {
                ProtoBuf.ProtoWriter.WriteInt32(((int)(PlayerStateData.Modificator.TypeOfLegendary.SuperLegendary)), writer);
            }
            else
            {
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
            }
        }
        
        /// <summary>
        /// Maps wire 0 to 2 onto TypeOfLegendary and throws otherwise.
        /// </summary>
        private static PlayerStateData.Modificator.TypeOfLegendary Read(PlayerStateData.Modificator.TypeOfLegendary value, ProtoBuf.ProtoReader reader)
        {
            PlayerStateData.Modificator.TypeOfLegendary result = default(PlayerStateData.Modificator.TypeOfLegendary);
            // Example: wire 2 yields SuperLegendary, and 3 throws.
            int num = reader.ReadInt32();
            if ((num == 0))
            {
                result = PlayerStateData.Modificator.TypeOfLegendary.Base;
            }
            else if ((num == 1))
            {
                result = PlayerStateData.Modificator.TypeOfLegendary.Legendary;
            }
            else if ((num == 2))
            {
                result = PlayerStateData.Modificator.TypeOfLegendary.SuperLegendary;
            }
            else
            {
                reader.ThrowEnumException(typeof(PlayerStateData.Modificator.TypeOfLegendary), num);
            }
            return result;
        }
        
        /// <summary>
        /// Returns the key from knownTypes, or -1 for a type with no entry. Every message class
        /// resolves to 13, so the library hands all of them to the MessageBase entry point, which
        /// picks the subtype branch by runtime type.
        /// </summary>
        protected override int GetKeyImpl(System.Type type)
        {
            int key;
            // TryGetValue matches the exact System.Type, so a class derived from a listed message
            // type but not listed itself gets -1 rather than 13.
            if (knownTypes.TryGetValue(type, out key))
            {
                return key;
            }
            return -1;
        }
        
        /// <summary>
        /// Switches on the key and casts value to the matching type, so a value of another type
        /// raises InvalidCastException, and an unlisted key writes nothing. Because message types
        /// resolve to 13, a request reaches Write(MessageBase), which produces the outer wrapper.
        /// </summary>
        protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
        {
            switch (key)
            {
                // Cases 0 to 12 write a concrete type directly, producing only that type's own
                // fields without the MessageBase or RequestBase wrappers.
                case 0:
                    Write(((SelvaVex.NetworkClient.Dto.RequestBase)(value)), dest);
                    break;
                case 1:
                    Write(((SelvaVex.NetworkClient.Dto.ResponseBase)(value)), dest);
                    break;
                case 2:
                    Write(((SelvaVex.NetworkClient.Dto.ErrorResponse)(value)), dest);
                    break;
                case 3:
                    Write(((AuthenticationRequest)(value)), dest);
                    break;
                case 4:
                    Write(((StoreClientDataRequest)(value)), dest);
                    break;
                case 5:
                    Write(((LoadClientDataRequest)(value)), dest);
                    break;
                case 6:
                    Write(((LoadPlayerShortStateRequest)(value)), dest);
                    break;
                case 7:
                    Write(((StorePlayerStateRequest)(value)), dest);
                    break;
                case 8:
                    Write(((LoadPlayerStateRequest)(value)), dest);
                    break;
                case 9:
                    Write(((AuthenticationResponse)(value)), dest);
                    break;
                case 10:
                    Write(((LoadClientDataResponse)(value)), dest);
                    break;
                case 11:
                    Write(((LoadPlayerShortStateResponse)(value)), dest);
                    break;
                case 12:
                    Write(((LoadPlayerStateResponse)(value)), dest);
                    break;
                // Key 13 leads into the deepest writer chain: a store-state request goes through
                // Write(MessageBase), Write(RequestBase), Write(StorePlayerStateRequest),
                // Write(PlayerStateData), and then Write(Modificator) for each element.
                case 13:
                    Write(((SelvaVex.NetworkClient.Dto.MessageBase)(value)), dest);
                    break;
                // A bare VersionInfo under key 14 is written as its fields 1 to 5 alone, with no
                // wrapper and no field-1 header around them.
                case 14:
                    Write(((SelvaVex.NetworkClient.Dto.VersionInfo)(value)), dest);
                    break;
                case 15:
                    Write(((PlayerStateData)(value)), dest);
                    break;
                // Enum keys 16, 17 and 21 to 24 call the standalone writers, each of which writes
                // its own field-1 header in front of the value.
                case 16:
                    Write(((SelvaVex.NetworkClient.Dto.ResponseStatus)(value)), dest);
                    break;
                case 17:
                    Write(((SelvaVex.NetworkClient.NetworkErrorType)(value)), dest);
                    break;
                case 18:
                    Write(((PlayerStateShortData)(value)), dest);
                    break;
                case 19:
                    Write(((PlayerStateData.Modificator)(value)), dest);
                    break;
                // A boxed KeyValuePair<int, int> is written as bare fields 1 and 2, the same bytes
                // a field-19 dictionary entry holds inside its sub-item.
                case 20:
                    Write(((System.Collections.Generic.KeyValuePair<int, int>)(value)), dest);
                    break;
                case 21:
                    Write(((PlayerStateData.Modificator.Kind)(value)), dest);
                    break;
                case 22:
                    Write(((PlayerStateData.Modificator.TypeOfMod)(value)), dest);
                    break;
                case 23:
                    Write(((PlayerStateData.Modificator.Effect)(value)), dest);
                    break;
                case 24:
                    Write(((PlayerStateData.Modificator.TypeOfLegendary)(value)), dest);
                    break;
            }
        }
        
        /// <summary>
        /// value is the existing instance to merge into, or null for a fresh read. Class types are
        /// cast directly (keys 0 to 13, 15 and 18), while the value types (keys 14, 16, 17 and 19
        /// to 24) go through Read helpers that substitute a default when value is null, because
        /// unboxing null to a value type such as an enum or KeyValuePair throws
        /// NullReferenceException. Unknown keys return null.
        /// </summary>
        protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
        {
            switch (key)
            {
                case 0:
                    // A value of the wrong class makes the cast throw InvalidCastException, while
                    // null passes through and lets the reader build a new instance.
                    return Read(((SelvaVex.NetworkClient.Dto.RequestBase)(value)), source);
                case 1:
                    return Read(((SelvaVex.NetworkClient.Dto.ResponseBase)(value)), source);
                case 2:
                    return Read(((SelvaVex.NetworkClient.Dto.ErrorResponse)(value)), source);
                case 3:
                    return Read(((AuthenticationRequest)(value)), source);
                case 4:
                    return Read(((StoreClientDataRequest)(value)), source);
                case 5:
                    return Read(((LoadClientDataRequest)(value)), source);
                case 6:
                    return Read(((LoadPlayerShortStateRequest)(value)), source);
                case 7:
                    return Read(((StorePlayerStateRequest)(value)), source);
                case 8:
                    return Read(((LoadPlayerStateRequest)(value)), source);
                case 9:
                    return Read(((AuthenticationResponse)(value)), source);
                case 10:
                    return Read(((LoadClientDataResponse)(value)), source);
                case 11:
                    return Read(((LoadPlayerShortStateResponse)(value)), source);
                case 12:
                    return Read(((LoadPlayerStateResponse)(value)), source);
                case 13:
                    // Key 13 returns whatever type Read(MessageBase) built, so the caller gets the
                    // subtype named by the wrapper fields in the stream.
                    return Read(((SelvaVex.NetworkClient.Dto.MessageBase)(value)), source);
                case 14:
                    // Key 14 returns a boxed VersionInfo read from bare fields 1 to 5 with no
                    // outer header, matching what case 14 of Serialize writes.
                    return ReadVersionInfo(value, source);
                case 15:
                    // Key 15 reads a bare PlayerStateData. Passing an existing state merges into
                    // it, so its arrays and dictionary grow by what the stream carries.
                    return Read(((PlayerStateData)(value)), source);
                case 16:
                    return ReadResponseStatus(value, source);
                case 17:
                    return ReadNetworkErrorType(value, source);
                case 18:
                    // Key 18 reads a bare snapshot; an existing one is updated only in the fields
                    // present.
                    return Read(((PlayerStateShortData)(value)), source);
                case 19:
                    // Key 19 returns a boxed Modificator read from bare fields 1 to 13, the same
                    // payload that a field-14 entry of PlayerStateData holds.
                    return ReadModificator(value, source);
                case 20:
                    return ReadKeyValuePair(value, source);
                case 21:
                    return ReadKind(value, source);
                case 22:
                    return ReadTypeOfMod(value, source);
                case 23:
                    return ReadEffect(value, source);
                case 24:
                    return ReadTypeOfLegendary(value, source);
                // An unlisted key yields null rather than an exception, so no data comes back for
                // a key that knownTypes does not produce.
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Uses the passed VersionInfo when one is given, otherwise default(VersionInfo), and
        /// returns the filled result boxed as object.
        /// </summary>
        internal static object ReadVersionInfo(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                // Unboxing gives a copy, so the boxed VersionInfo passed in is left unchanged, and
                // the caller receives a new box holding the result.
                return Read(((SelvaVex.NetworkClient.Dto.VersionInfo)(value)), reader);
            }
            return Read(default(SelvaVex.NetworkClient.Dto.VersionInfo), reader);
        }
        
        /// <summary>
        /// The value argument only decides which call is made; Read(ResponseStatus) ignores it and
        /// maps the next int on the wire.
        /// </summary>
        internal static object ReadResponseStatus(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                return Read(((SelvaVex.NetworkClient.Dto.ResponseStatus)(value)), reader);
            }
            return Read(default(SelvaVex.NetworkClient.Dto.ResponseStatus), reader);
        }
        
        /// <summary>
        /// Boxes the decoded NetworkErrorType for the object-typed Deserialize result.
        /// </summary>
        internal static object ReadNetworkErrorType(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                return Read(((SelvaVex.NetworkClient.NetworkErrorType)(value)), reader);
            }
            return Read(default(SelvaVex.NetworkClient.NetworkErrorType), reader);
        }
        
        /// <summary>
        /// Passes the unboxed Modificator when present, otherwise default(Modificator), and boxes
        /// what Read returns.
        /// </summary>
        internal static object ReadModificator(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                // With value null, the Modificator starts from default, so any of fields 1 to 13
                // absent from the stream keeps the default's value in the result.
                return Read(((PlayerStateData.Modificator)(value)), reader);
            }
            return Read(default(PlayerStateData.Modificator), reader);
        }
        
        /// <summary>
        /// A null value starts the pair at key 0 and value 0 before the payload overwrites either
        /// one.
        /// </summary>
        internal static object ReadKeyValuePair(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                // Unboxing supplies the pair's key and value as starting points, so a payload with
                // only field 1 replaces the key and keeps the passed value.
                return Read(((System.Collections.Generic.KeyValuePair<int, int>)(value)), reader);
            }
            return Read(default(System.Collections.Generic.KeyValuePair<int, int>), reader);
        }
        
        /// <summary>
        /// Boxes the decoded Kind; the incoming value does not affect the result.
        /// </summary>
        internal static object ReadKind(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                return Read(((PlayerStateData.Modificator.Kind)(value)), reader);
            }
            return Read(default(PlayerStateData.Modificator.Kind), reader);
        }
        
        /// <summary>
        /// Boxes the decoded TypeOfMod, so the caller receives a member from wire 0 to 15.
        /// </summary>
        internal static object ReadTypeOfMod(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                return Read(((PlayerStateData.Modificator.TypeOfMod)(value)), reader);
            }
            return Read(default(PlayerStateData.Modificator.TypeOfMod), reader);
        }
        
        /// <summary>
        /// Boxes the decoded Effect, so the caller receives a member from wire 0 to 16.
        /// </summary>
        internal static object ReadEffect(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                return Read(((PlayerStateData.Modificator.Effect)(value)), reader);
            }
            return Read(default(PlayerStateData.Modificator.Effect), reader);
        }
        
        /// <summary>
        /// Boxes the decoded TypeOfLegendary, so the caller receives a member from wire 0 to 2.
        /// </summary>
        internal static object ReadTypeOfLegendary(object value, ProtoBuf.ProtoReader reader)
        {
            if ((value != null))
            {
                return Read(((PlayerStateData.Modificator.TypeOfLegendary)(value)), reader);
            }
            return Read(default(PlayerStateData.Modificator.TypeOfLegendary), reader);
        }

        /// <summary>
        /// The type-to-key table consulted by GetKeyImpl. It is written only in the static
        /// constructor and read afterwards.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<System.Type, int> knownTypes;
        
        /// <summary>
        /// Runs once before the class is first used. The capacity of 25 matches the 25 entries.
        /// Dictionary.Add throws on a duplicate type, so listing a type twice would fail type
        /// initialization and make every later use of Serializer throw TypeInitializationException.
        /// Adding a message subtype means an entry here mapped to 13, a branch with a free field
        /// number in both the base writer and the base reader, and its own Write and Read pair.
        /// </summary>
        static Serializer()
        {
            knownTypes = new System.Collections.Generic.Dictionary<System.Type, int>(25);
            // Every request and response class and the base class share key 13, so they all
            // serialize through the MessageBase wrapper.
            knownTypes.Add(typeof(SelvaVex.NetworkClient.Dto.RequestBase), 13);
            knownTypes.Add(typeof(SelvaVex.NetworkClient.Dto.ResponseBase), 13);
            knownTypes.Add(typeof(SelvaVex.NetworkClient.Dto.ErrorResponse), 13);
            knownTypes.Add(typeof(AuthenticationRequest), 13);
            knownTypes.Add(typeof(StoreClientDataRequest), 13);
            knownTypes.Add(typeof(LoadClientDataRequest), 13);
            knownTypes.Add(typeof(LoadPlayerShortStateRequest), 13);
            knownTypes.Add(typeof(StorePlayerStateRequest), 13);
            knownTypes.Add(typeof(LoadPlayerStateRequest), 13);
            knownTypes.Add(typeof(AuthenticationResponse), 13);
            knownTypes.Add(typeof(LoadClientDataResponse), 13);
            knownTypes.Add(typeof(LoadPlayerShortStateResponse), 13);
            knownTypes.Add(typeof(LoadPlayerStateResponse), 13);
            // MessageBase itself also maps to 13, so serializing a plain MessageBase writes only
            // its version field, with no wrapper.
            knownTypes.Add(typeof(SelvaVex.NetworkClient.Dto.MessageBase), 13);
            // Keys 14 to 24 each map to a single type and line up one to one with the case labels
            // in Serialize and Deserialize.
            knownTypes.Add(typeof(SelvaVex.NetworkClient.Dto.VersionInfo), 14);
            // PlayerStateData has its own key 15, so the model can serialize a state on its own,
            // outside any message.
            knownTypes.Add(typeof(PlayerStateData), 15);
            knownTypes.Add(typeof(SelvaVex.NetworkClient.Dto.ResponseStatus), 16);
            knownTypes.Add(typeof(SelvaVex.NetworkClient.NetworkErrorType), 17);
            knownTypes.Add(typeof(PlayerStateShortData), 18);
            knownTypes.Add(typeof(PlayerStateData.Modificator), 19);
            // KeyValuePair<int, int> is registered as a whole type, so any boxed pair of two ints
            // given to this model resolves to key 20, not only entries of MinMovements.
            knownTypes.Add(typeof(System.Collections.Generic.KeyValuePair<int, int>), 20);
            knownTypes.Add(typeof(PlayerStateData.Modificator.Kind), 21);
            knownTypes.Add(typeof(PlayerStateData.Modificator.TypeOfMod), 22);
            knownTypes.Add(typeof(PlayerStateData.Modificator.Effect), 23);
            knownTypes.Add(typeof(PlayerStateData.Modificator.TypeOfLegendary), 24);
        }
    }
}
