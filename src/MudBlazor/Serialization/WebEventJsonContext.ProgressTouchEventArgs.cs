/*
 * Supplies System.Text.Json with ready-made metadata and direct writers for the browser event
 * argument types PointerEventArgs, ProgressEventArgs, TouchEventArgs and TouchPoint. Each type
 * follows the same pattern. A public property caches the JsonTypeInfo it gets from
 * Options.GetTypeInfo. A Create_ method builds that info for a given options instance: it either
 * takes the info that TryGetTypeInfoForRuntimeCustomConverter hands back, or builds object
 * metadata from a parameterless constructor, a property initializer and a serialize handler. The
 * property initializers describe each property with typed getters and setters, and the serialize
 * handlers write the same properties in the same order straight to a Utf8JsonWriter, taking their
 * keys from the shared PropName_ members.
 */
#nullable enable annotations
#pragma warning disable CS0618 // Type or member is obsolete

namespace MudBlazor
{
    // The JsonSerializable attributes name the twelve event argument types this context declares
    // it handles. Because it is a JsonSerializerContext that also implements
    // IJsonTypeInfoResolver, an instance can act as the resolver in JsonSerializerOptions,
    // answering lookups for these types through the typed lambdas below rather than reflection.
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.EventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.ChangeEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.DragEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.ErrorEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.FocusEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.PointerEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Microsoft.AspNetCore.Components.Web.WheelEventArgs))]
    [global::System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "8.0.10.11423")]
    internal sealed partial class WebEventJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
// Writes a PointerEventArgs as one JSON object with 26 properties: the pointer-specific values
// first, then the mouse position, movement, button and modifier-key values, and Type last. The
// writer must be at a point where a value is allowed, such as right after a property name or at
// the root.
private void PointerEventArgsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.PointerEventArgs value)
    {
        // A null instance becomes the JSON literal null rather than an empty object, and the early
        // return skips WriteStartObject so no object is left open.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // Each WriteNumber call binds to the overload for that property's numeric type, so a
        // fractional value such as a pressure of 0.5 is written as 0.5 and not rounded.
        writer.WriteNumber(PropName_PointerId, value.PointerId);
        writer.WriteNumber(PropName_Width, value.Width);
        writer.WriteNumber(PropName_Height, value.Height);
        writer.WriteNumber(PropName_Pressure, value.Pressure);
        writer.WriteNumber(PropName_TiltX, value.TiltX);
        writer.WriteNumber(PropName_TiltY, value.TiltY);
        // Utf8JsonWriter writes a JSON null for a null string instead of throwing, so an unset
        // PointerType comes out as null.
        writer.WriteString(PropName_PointerType, value.PointerType);
        writer.WriteBoolean(PropName_IsPrimary, value.IsPrimary);
        writer.WriteNumber(PropName_Detail, value.Detail);
        writer.WriteNumber(PropName_ScreenX, value.ScreenX);
        writer.WriteNumber(PropName_ScreenY, value.ScreenY);
        writer.WriteNumber(PropName_ClientX, value.ClientX);
        writer.WriteNumber(PropName_ClientY, value.ClientY);
        writer.WriteNumber(PropName_OffsetX, value.OffsetX);
        writer.WriteNumber(PropName_OffsetY, value.OffsetY);
        writer.WriteNumber(PropName_PageX, value.PageX);
        writer.WriteNumber(PropName_PageY, value.PageY);
        writer.WriteNumber(PropName_MovementX, value.MovementX);
        writer.WriteNumber(PropName_MovementY, value.MovementY);
        // Button and Buttons are written as the plain integers the object holds; nothing here maps
        // them to names.
        writer.WriteNumber(PropName_Button, value.Button);
        writer.WriteNumber(PropName_Buttons, value.Buttons);
        writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
        writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
        writer.WriteBoolean(PropName_AltKey, value.AltKey);
        writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
        // The serialized key order is exactly the order of these calls, so Type appears after all
        // the mouse fields in the output.
        writer.WriteString(PropName_Type, value.Type);
        // Closes the object opened above; each call in between adds exactly one property, which
        // keeps the object balanced.
        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
#nullable disable annotations // Marked as disable since XmlDocs don't allow null suppression
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs> ProgressEventArgs
#nullable enable annotations
    {
        // The first read fetches the metadata through Options.GetTypeInfo and stores it in
        // _ProgressEventArgs; later reads return the stored instance without another lookup. The
        // cast to JsonTypeInfo<ProgressEventArgs> throws InvalidCastException if the options
        // return info of a different generic type.
        get => _ProgressEventArgs ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs));
    }

    // Builds ProgressEventArgs metadata for the given options. When
    // TryGetTypeInfoForRuntimeCustomConverter reports false, default object metadata is built
    // below; when it reports true, the info it returns is used unchanged except for
    // OriginatingResolver.
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs> Create_ProgressEventArgs(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs> jsonTypeInfo))
        {
            // ObjectCreator supplies the empty instance that deserialization fills through the
            // property setters. The initializer ignores its own argument and uses the options
            // captured from this call, so the property list is tied to the options that created
            // this info.
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs> objectInfo = new()
            {
                ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs(),
                PropertyMetadataInitializer = _ => ProgressEventArgsPropInit(options),
                SerializeHandler = ProgressEventArgsSerializeHandler
            };

            // CreateObjectInfo combines the options with the creator, initializer and handler into
            // one JsonTypeInfo. NumberHandling is then set to null so the type imposes no rule of
            // its own and the options' number handling applies.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // This is set on both branches, so the returned info reports this context as the resolver
        // that produced it, whether it came from a converter or was built here.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    // Returns the four property descriptors for ProgressEventArgs in the fixed order
    // LengthComputable, Loaded, Total, Type, which matches the write order in
    // ProgressEventArgsSerializeHandler. The array length must equal the number of slots filled;
    // any slot left unset would be a null entry in the returned list.
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ProgressEventArgsPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

        // Each descriptor marks a public, non-virtual property with no custom converter, ignore
        // condition, JsonInclude or extension-data role, so the options' defaults decide its
        // converter and null handling. Because JsonPropertyName is null, the JSON key is derived
        // from PropertyName, subject to any naming policy set in the options.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).LengthComputable,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).LengthComputable = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LengthComputable",
            JsonPropertyName = null
        };

        // CreatePropertyInfo turns the values into a JsonPropertyInfo for bool, so
        // LengthComputable is read and written as a JSON true or false.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);
        // Loaded is a long, so a count such as 5,000,000,000 that is too large for an int still
        // fits. With NumberHandling null, a quoted number like "42" is accepted only if the
        // options allow reading numbers from strings.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Loaded,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Loaded = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Loaded",
            JsonPropertyName = null
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, info1);
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Total,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Total = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Total",
            JsonPropertyName = null
        };

        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, info2);
        // Type is declared as string? here. The null-forgiving operator in the setter only
        // silences the nullability warning, so a JSON null is stored as a null reference at
        // runtime.
        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Type,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs)obj).Type = value!,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Type",
            JsonPropertyName = null
        };

        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info3);

        // The filled array becomes the full property list for ProgressEventArgs when
        // System.Text.Json calls the initializer.
        return properties;
    }

// Writes LengthComputable, Loaded, Total and Type directly to the writer without going through the
// property descriptors. For example, loaded 512 of total 1024 with LengthComputable true gives an
// object holding true, 512, 1024 and the Type string, in that order.
private void ProgressEventArgsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs value)
    {
        // A null instance goes out as JSON null with no object wrapper, the same as in the pointer
        // handler.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteBoolean(PropName_LengthComputable, value.LengthComputable);
        writer.WriteNumber(PropName_Loaded, value.Loaded);
        writer.WriteNumber(PropName_Total, value.Total);
        // Like PointerType, a null Type is written as JSON null rather than left out, because this
        // path applies no ignore condition.
        writer.WriteString(PropName_Type, value.Type);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
#nullable disable annotations // Marked as disable since XmlDocs don't allow null suppression
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs> TouchEventArgs
#nullable enable annotations
    {
        // Uses the same lazy caching as ProgressEventArgs and stores the result in _TouchEventArgs
        // after the first lookup.
        get => _TouchEventArgs ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs));
    }

    // Builds TouchEventArgs metadata in the same two-way pattern: the converter-based info if the
    // check succeeds, otherwise default object metadata wired to TouchEventArgsPropInit and
    // TouchEventArgsSerializeHandler.
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs> Create_TouchEventArgs(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs> jsonTypeInfo))
        {
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs> objectInfo = new()
            {
                ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.TouchEventArgs(),
                PropertyMetadataInitializer = _ => TouchEventArgsPropInit(options),
                SerializeHandler = TouchEventArgsSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    // Returns nine descriptors in this order: Detail, the three TouchPoint arrays, the four
    // modifier keys, then Type. The order matches TouchEventArgsSerializeHandler, and the array
    // length has to change if a descriptor is added.
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TouchEventArgsPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[9];

        // Detail is a long and is stored and written exactly as given, with no range check.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).Detail,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).Detail = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Detail",
            JsonPropertyName = null
        };

        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, info0);
        // Touches is a TouchPoint array. With Converter null, the options resolve both the array
        // converter and the TouchPoint element metadata. The null-forgiving setter lets a JSON
        // null be stored as a null array.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).Touches,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).Touches = value!,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Touches",
            JsonPropertyName = null
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]?>(options, info1);
        // TargetTouches and ChangedTouches follow the same contract as Touches; only the getter,
        // setter and name differ, so each array is read and written on its own.
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).TargetTouches,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).TargetTouches = value!,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "TargetTouches",
            JsonPropertyName = null
        };

        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]?>(options, info2);
        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).ChangedTouches,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).ChangedTouches = value!,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ChangedTouches",
            JsonPropertyName = null
        };

        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]?>(options, info3);
        // The four modifier flags follow as plain bool properties, one descriptor each, in the
        // order CtrlKey, ShiftKey, AltKey, MetaKey.
        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).CtrlKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).CtrlKey = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "CtrlKey",
            JsonPropertyName = null
        };

        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);
        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).ShiftKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).ShiftKey = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ShiftKey",
            JsonPropertyName = null
        };

        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info5);
        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).AltKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).AltKey = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "AltKey",
            JsonPropertyName = null
        };

        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info6);
        var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).MetaKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).MetaKey = value,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "MetaKey",
            JsonPropertyName = null
        };

        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);
        var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).Type,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchEventArgs)obj).Type = value!,
            IgnoreCondition =  null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Type",
            JsonPropertyName = null
        };

        // Slot 8 is the last index of the nine-element array, so any extra property would need a
        // larger array to match.
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string?>(options, info8);

        return properties;
    }

// Writes TouchEventArgs as one object. Scalar values use the overloads that take both a name and a
// value, while each TouchPoint array is written as a property name followed by a separate call
// that must produce exactly one value.
private void TouchEventArgsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.TouchEventArgs value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteNumber(PropName_Detail, value.Detail);
        // WritePropertyName leaves the writer waiting for a value, which
        // TouchPointArraySerializeHandler provides. Without that value the name would be left
        // dangling, and a validating writer would reject the next property write.
        writer.WritePropertyName(PropName_Touches);
        TouchPointArraySerializeHandler(writer, value.Touches);
        writer.WritePropertyName(PropName_TargetTouches);
        TouchPointArraySerializeHandler(writer, value.TargetTouches);
        writer.WritePropertyName(PropName_ChangedTouches);
        TouchPointArraySerializeHandler(writer, value.ChangedTouches);
        // After the three arrays come the modifier keys and then Type, in the same order as the
        // descriptors from TouchEventArgsPropInit.
        writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
        writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
        writer.WriteBoolean(PropName_AltKey, value.AltKey);
        writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
        writer.WriteString(PropName_Type, value.Type);
        // Ends the object begun above. A null instance never reaches this point because of the
        // early return.
        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
#nullable disable annotations // Marked as disable since XmlDocs don't allow null suppression
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint> TouchPoint
#nullable enable annotations
    {
        // Caches the TouchPoint metadata in _TouchPoint on first read, the same way as the other
        // properties.
        get => _TouchPoint ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint));
    }

    // Builds TouchPoint metadata; the object path relies on TouchPointPropInit for the property
    // list and on TouchPointSerializeHandler for the direct writer.
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint> Create_TouchPoint(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.TouchPoint>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint> jsonTypeInfo))
        {
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchPoint> objectInfo = new()
            {
                ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.TouchPoint(),
                PropertyMetadataInitializer = _ => TouchPointPropInit(options),
                SerializeHandler = TouchPointSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint>(options, objectInfo);
            // As with the other types, number handling is left to the options.
            jsonTypeInfo.NumberHandling = null;
        }

        // The resolver is recorded after either branch, and the info is then returned for the
        // options to use.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    }
}
#pragma warning restore CS0618 // Type or member is obsolete
