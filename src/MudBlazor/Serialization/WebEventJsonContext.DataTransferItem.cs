#nullable enable
#pragma warning disable CS8669
#pragma warning disable SA1124

namespace MudBlazor;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.CodeDom.Compiler;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

[JsonSerializable(typeof(ClipboardEventArgs))]
[JsonSerializable(typeof(DragEventArgs))]
[JsonSerializable(typeof(ErrorEventArgs))]
[JsonSerializable(typeof(FocusEventArgs))]
[JsonSerializable(typeof(KeyboardEventArgs))]
[JsonSerializable(typeof(MouseEventArgs))]
[JsonSerializable(typeof(PointerEventArgs))]
[JsonSerializable(typeof(ProgressEventArgs))]
[JsonSerializable(typeof(TouchEventArgs))]
[JsonSerializable(typeof(WheelEventArgs))]
[JsonSerializable(typeof(ChangeEventArgs))]
[JsonSerializable(typeof(EventArgs))]
[GeneratedCode("System.Text.Json.SourceGeneration", "8.0.10.11423")]
internal sealed partial class WebEventJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private static JsonPropertyInfo[] DataTransferItemPropInit(JsonSerializerOptions options)
    {
        return
        [
            JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransferItem),
                Converter = null,
                Getter = static obj => ((DataTransferItem)obj).Kind,
                Setter = static (obj , value) => ((DataTransferItem)obj).Kind = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Kind",
                JsonPropertyName = null
            }),
            JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DataTransferItem),
                Converter = null,
                Getter = static obj => ((DataTransferItem)obj).Type,
                Setter = static (obj , value) => ((DataTransferItem)obj).Type = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Type",
                JsonPropertyName = null
            })
        ];
    }

    private void DataTransferItemSerializeHandler(Utf8JsonWriter writer, DataTransferItem? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteString(PropName_Kind, value.Kind);
        writer.WriteString(PropName_Type, value.Type);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<DataTransferItem[]> DataTransferItemArray
    {
        get => _DataTransferItemArray ??= (JsonTypeInfo<DataTransferItem[]>)Options.GetTypeInfo(typeof(DataTransferItem[]));
    }

    private JsonTypeInfo<DataTransferItem[]> Create_DataTransferItemArray(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DataTransferItem[]>(options, out JsonTypeInfo<DataTransferItem[]> jsonTypeInfo))
        {
            JsonCollectionInfoValues<DataTransferItem[]> collectionInfo = new()
            {
                ObjectCreator = null,
                SerializeHandler = DataTransferItemArraySerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<DataTransferItem>(options, collectionInfo);
            jsonTypeInfo.NumberHandling = default;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private void DataTransferItemArraySerializeHandler(Utf8JsonWriter writer, DataTransferItem[]? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Length; i++)
        {
            DataTransferItemSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }

    public JsonTypeInfo<DragEventArgs> DragEventArgs
    {
        get => _DragEventArgs ??= (JsonTypeInfo<DragEventArgs>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.DragEventArgs));
    }

    private JsonTypeInfo<DragEventArgs> Create_DragEventArgs(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DragEventArgs>(options, out JsonTypeInfo<DragEventArgs> jsonTypeInfo))
        {
            JsonObjectInfoValues<DragEventArgs> objectInfo = new()
            {
                ObjectCreator = () => new global::Microsoft.AspNetCore.Components.Web.DragEventArgs(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DragEventArgsPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = DragEventArgsSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DragEventArgs>(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
