/*
 * Supplies System.Text.Json with prebuilt metadata for the Blazor web event argument types named
 * in the attributes, and for the primitive, array and nested types those types reach, so the
 * events can be read and written without reflection. Each type follows the same path. A public
 * property caches a JsonTypeInfo<T> fetched through Options.GetTypeInfo. A Create_ method builds
 * that metadata unless TryGetTypeInfoForRuntimeCustomConverter supplies it. A PropInit method
 * lists each member's getter and setter, and an optional SerializeHandler writes the object
 * straight to a Utf8JsonWriter. The cache fields belong to the instance, so resolved metadata is
 * reused only within one context and its Options.
 */
#nullable enable
namespace MudBlazor
{
    // Each attribute names a root type to build metadata for; types reached through root members,
    // such as DataTransfer and DataTransferItem under DragEventArgs, also get metadata without
    // being listed here.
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
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "8.0.10.11423")]
    internal sealed partial class WebEventJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        // Holds the bool metadata once it has been resolved; null means no read of Boolean has
        // happened yet on this instance.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool>? _Boolean;
        // The first read asks Options.GetTypeInfo and ??= stores the result, so later reads return
        // the same instance without another lookup; the cast holds because
        // GetTypeInfo(typeof(bool)) yields metadata for exactly bool.
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Boolean => _Boolean ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool>)Options.GetTypeInfo(typeof(bool));
        // Builds fresh bool metadata for the given options; it neither reads nor fills the
        // _Boolean cache, which only the Boolean property writes.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Create_Boolean(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When TryGetTypeInfoForRuntimeCustomConverter returns true, its out value is used as
            // is; only on false is the built-in BooleanConverter wired in, so the two branches
            // never both apply.
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<bool>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.BooleanConverter);
            }
            // OriginatingResolver is set after the if, so metadata from either branch reports this
            // context as its source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<double>? _Double;
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<double> Double => _Double ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<double>)Options.GetTypeInfo(typeof(double));
        // Same two-branch shape as Create_Boolean, with DoubleConverter as the fallback when no
        // runtime converter is found.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<double> Create_Double(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<double>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<double> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<double>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.DoubleConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<float>? _Single;
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<float> Single => _Single ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<float>)Options.GetTypeInfo(typeof(float));
        // float is System.Single, which is why the fallback here is SingleConverter and the cache
        // is named _Single.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<float> Create_Single(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<float>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<float> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<float>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.SingleConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.ChangeEventArgs>? _ChangeEventArgs;
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.ChangeEventArgs> ChangeEventArgs => _ChangeEventArgs ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.ChangeEventArgs>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.ChangeEventArgs));
        // ChangeEventArgs is described as an object rather than a value: created through its
        // parameterless constructor, then filled member by member from ChangeEventArgsPropInit.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.ChangeEventArgs> Create_ChangeEventArgs(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.ChangeEventArgs> jsonTypeInfo))
            {
                // SerializeHandler is left null here, unlike ClipboardEventArgs and DataTransfer,
                // so writing a ChangeEventArgs goes through the property metadata, where Value is
                // written according to its runtime type because it is declared as object.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.ChangeEventArgs> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.ChangeEventArgs(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ChangeEventArgsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = null,
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        // Returns the member list for ChangeEventArgs; the array size of 1 matches the single
        // entry filled below, and both must change together if a member is added.
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ChangeEventArgsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

            // Value is typed object?, so on reading, the JSON value arrives as whatever the
            // options use for object; with default options {"Value":"abc"} gives a JsonElement of
            // kind String, not a .NET string.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.ChangeEventArgs),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.ChangeEventArgs)obj).Value,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.ChangeEventArgs)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object?>(options, info0);

            return properties;
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs>? _ClipboardEventArgs;
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs> ClipboardEventArgs => _ClipboardEventArgs ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs));
        // Same object shape as ChangeEventArgs, but with ClipboardEventArgsSerializeHandler
        // attached as a direct write path alongside the property metadata.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs> Create_ClipboardEventArgs(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ClipboardEventArgsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = ClipboardEventArgsSerializeHandler,
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        // One member, Type, so the array has exactly one slot.
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ClipboardEventArgsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs)obj).Type,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs)obj).Type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null,
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            return properties;
        }

        // Writes the object straight to the writer. The key comes from PropName_Type rather than
        // from the metadata in ClipboardEventArgsPropInit, so changing PropertyName there does not
        // change what this method writes; both need editing together.
        private void ClipboardEventArgsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.ClipboardEventArgs? value)
        {
            // A null instance becomes the JSON literal null with no object around it, and the
            // method returns before WriteStartObject, so no object is left open.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // WriteString with a null string writes a JSON null value, so Type = null gives
            // {"Type":null} rather than omitting the key.
            writer.WriteString(PropName_Type, value.Type);

            writer.WriteEndObject();
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransfer>? _DataTransfer;
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransfer> DataTransfer => _DataTransfer ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransfer>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.DataTransfer));
        // DataTransfer is not one of the attribute roots; it gets metadata because DragEventArgs
        // exposes it, and it follows the same object shape as ClipboardEventArgs.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransfer> Create_DataTransfer(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.DataTransfer>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransfer> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.DataTransfer> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.DataTransfer(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DataTransferPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = DataTransferSerializeHandler,
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.DataTransfer>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        // Five members in fixed order, DropEffect, EffectAllowed, Files, Items and Types, at
        // indexes 0 to 4; the array size must stay equal to the number of entries filled.
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] DataTransferPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.DataTransfer),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).DropEffect,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).DropEffect = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DropEffect",
                JsonPropertyName = null,
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.DataTransfer),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).EffectAllowed,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).EffectAllowed = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EffectAllowed",
                JsonPropertyName = null,
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            // Files is a string array, so each file travels as a plain string, and its element
            // metadata comes from the string[] entry the options resolve.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.DataTransfer),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).Files,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).Files = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Files",
                JsonPropertyName = null,
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string[]>(options, info2);

            // Items holds DataTransferItem objects, so building this member relies on the options
            // also resolving DataTransferItem[] and DataTransferItem metadata from this context.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Microsoft.AspNetCore.Components.Web.DataTransferItem[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.DataTransfer),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).Items,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).Items = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem[]>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.DataTransfer),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).Types,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.DataTransfer)obj).Types = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Types",
                JsonPropertyName = null,
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string[]>(options, info4);

            return properties;
        }

        // Writes the five DataTransfer keys in the same order as DataTransferPropInit; the two
        // string fields are written inline, and the three arrays are handed to per-array helpers.
        private void DataTransferSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.DataTransfer? value)
        {
            // As in the clipboard handler, a null DataTransfer is written as a bare null and the
            // method returns before opening an object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteString(PropName_DropEffect, value.DropEffect);
            writer.WriteString(PropName_EffectAllowed, value.EffectAllowed);
            // Only the name is written here; the helper called next must emit exactly one JSON
            // value, or the object opened by WriteStartObject ends up malformed.
            writer.WritePropertyName(PropName_Files);
            StringArraySerializeHandler(writer, value.Files);
            // Items uses its own array helper because its elements are objects that need their own
            // writer, while Files and Types share StringArraySerializeHandler.
            writer.WritePropertyName(PropName_Items);
            DataTransferItemArraySerializeHandler(writer, value.Items);
            writer.WritePropertyName(PropName_Types);
            StringArraySerializeHandler(writer, value.Types);

            // Closes the object opened by WriteStartObject; every path past the null check reaches
            // this call, so start and end stay paired.
            writer.WriteEndObject();
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem>? _DataTransferItem;
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem> DataTransferItem => _DataTransferItem ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.DataTransferItem));
        // DataTransferItem is the element type of DataTransfer.Items; it uses the same object
        // shape, with DataTransferItemSerializeHandler as its direct write path.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem> Create_DataTransferItem(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.DataTransferItem>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.DataTransferItem> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.DataTransferItem(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DataTransferItemPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = DataTransferItemSerializeHandler,
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        // Cache slot for the DataTransferItem[] metadata that the Items member of DataTransfer
        // needs.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DataTransferItem[]>? _DataTransferItemArray;
        // Cache slots for the remaining root event types, each typed to its exact JsonTypeInfo<T>
        // so a stored value is returned without a cast, as with _Boolean.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.DragEventArgs>? _DragEventArgs;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ErrorEventArgs>? _ErrorEventArgs;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.FocusEventArgs>? _FocusEventArgs;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>? _KeyboardEventArgs;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>? _MouseEventArgs;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs>? _PointerEventArgs;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.ProgressEventArgs>? _ProgressEventArgs;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchEventArgs>? _TouchEventArgs;
        // TouchPoint and TouchPoint[] are not attribute roots; they are reached through the touch
        // point lists on TouchEventArgs.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint>? _TouchPoint;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]>? _TouchPointArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs>? _WheelEventArgs;
        // EventArgs is itself a root type, so it has its own slot even though it carries no
        // members of its own.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.EventArgs>? _EventArgs;
        // Numeric slots cover integer members of the event types; for example, ProgressEventArgs
        // exposes Loaded and Total as long.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int>? _Int32;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<long>? _Int64;
        // The object slot backs ChangeEventArgs.Value, whose declared type is object.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<object>? _Object;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string>? _String;
        // The string[] slot backs both DataTransfer.Files and DataTransfer.Types, which share one
        // element type.
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string[]>? _StringArray;
    }
}
#nullable restore
