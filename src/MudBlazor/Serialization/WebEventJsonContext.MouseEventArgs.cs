/*
 * Describes MouseEventArgs to System.Text.Json by hand and wires up type info for PointerEventArgs
 * inside a JsonSerializerContext. MouseEventArgsPropInit builds eighteen property descriptors,
 * each with typed getter and setter delegates, which the library uses when reading or writing the
 * object through metadata. MouseEventArgsSerializeHandler writes the same eighteen values straight
 * to a Utf8JsonWriter, in the same order. Create_PointerEventArgs assembles object metadata from a
 * constructor delegate, a property initializer and a serialize handler. The PointerEventArgs
 * property fetches that info through Options and caches it after the first lookup.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

#nullable disable annotations

namespace MudBlazor;

// Provides metadata about web events supported in Blazor for serialization purposes.
internal sealed partial class WebEventJsonContext : JsonSerializerContext
{
    /// <summary>
    /// Builds a new array on every call. Index order 0 to 17 matches the write order of
    /// MouseEventArgsSerializeHandler, so adding or moving a property means editing the array size,
    /// the descriptor here and the handler line together. The options argument is passed to every
    /// CreatePropertyInfo call, so each descriptor binds to the converters of that options
    /// instance.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] MouseEventArgsPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The size must equal the number of descriptors filled below: 1 Detail + 10 coordinate
        // doubles + Button and Buttons + 4 modifier flags + Type = 18. A larger size would leave
        // null slots, and a smaller one would throw IndexOutOfRangeException at the last
        // assignment.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[18];

        // Detail is described as long, so the long converter from the options handles it. The
        // generic argument has to match the property's CLR type, or the getter and setter lambdas
        // would not compile.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
        {
            // Marks a public, non-virtual property rather than a field; these flag values are the
            // same in every descriptor below.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Detail,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Detail = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Detail",
            JsonPropertyName = null
        };
        // Binds the values to the given options; the resulting JsonPropertyInfo<long> carries the
        // typed delegates into serialization and deserialization.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, info0);

        // ScreenX and the nine coordinate properties after it use double. Only the type argument,
        // the accessors and the names differ from the Detail block.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenX,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenX = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ScreenX",
            JsonPropertyName = null
        };
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info1);

        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenY,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenY = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ScreenY",
            JsonPropertyName = null
        };
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info2);

        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientX,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientX = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ClientX",
            JsonPropertyName = null
        };
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info3);

        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientY,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientY = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ClientY",
            JsonPropertyName = null
        };
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info4);

        // OffsetX and OffsetY sit at indexes 5 and 6, and must stay aligned with the
        // PropName_OffsetX and PropName_OffsetY writes in the handler.
        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetX,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetX = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "OffsetX",
            JsonPropertyName = null
        };
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info5);

        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetY,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetY = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "OffsetY",
            JsonPropertyName = null
        };
        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info6);

        var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageX,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageX = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "PageX",
            JsonPropertyName = null
        };
        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info7);

        var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageY,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageY = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "PageY",
            JsonPropertyName = null
        };
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info8);

        // MovementX and MovementY at indexes 9 and 10 close the run of doubles that started at
        // index 1.
        var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementX,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementX = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "MovementX",
            JsonPropertyName = null
        };
        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info9);

        var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementY,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementY = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "MovementY",
            JsonPropertyName = null
        };
        properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info10);

        // Button switches back to long, like Detail. A JSON value with a fractional part, such as
        // 1.5, cannot be read into it and makes deserialization fail.
        var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Button,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Button = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Button",
            JsonPropertyName = null
        };
        properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, info11);

        // Buttons also uses long, at index 12, directly after Button.
        var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Buttons,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Buttons = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Buttons",
            JsonPropertyName = null
        };
        properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, info12);

        // The four modifier flags at indexes 13 to 16 use bool, which accepts only JSON true or
        // false, not 0 or 1.
        var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).CtrlKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).CtrlKey = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "CtrlKey",
            JsonPropertyName = null
        };
        properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info13);

        var info14 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ShiftKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ShiftKey = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ShiftKey",
            JsonPropertyName = null
        };
        properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info14);

        var info15 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).AltKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).AltKey = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AltKey",
            JsonPropertyName = null
        };
        properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info15);

        var info16 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MetaKey,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MetaKey = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "MetaKey",
            JsonPropertyName = null
        };
        properties[16] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info16);

        // Type is the only reference-typed property; the string converter reads JSON null as a
        // null Type.
        var info17 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
            Converter = null,
            Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Type,
            Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Type = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Type",
            JsonPropertyName = null
        };
        properties[17] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info17);

        return properties;
    }

    /// <summary>
    /// Writes a MouseEventArgs directly, without consulting the property descriptors. Names come
    /// from the PropName_ values and the order is fixed, so per-property settings such as ignore
    /// conditions have no effect on this path.
    /// </summary>
    private void MouseEventArgsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.MouseEventArgs value)
    {
        // A null instance becomes the JSON literal null rather than an empty object, and nothing
        // else is written.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }
        // Every member below is written unconditionally, so default values such as 0 or false
        // still appear in the output.
        writer.WriteStartObject();
        writer.WriteNumber(PropName_Detail, value.Detail);
        // Doubles go through the writer's number formatting. NaN or infinity makes the writer
        // throw ArgumentException, because JSON has no literal for them.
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
        // Button and Buttons are longs, written as integers with no decimal point, for example 0
        // or 2.
        writer.WriteNumber(PropName_Button, value.Button);
        writer.WriteNumber(PropName_Buttons, value.Buttons);
        // Each modifier flag becomes a JSON true or false literal.
        writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
        writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
        writer.WriteBoolean(PropName_AltKey, value.AltKey);
        writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
        // A null Type is written as JSON null under its name rather than being skipped.
        writer.WriteString(PropName_Type, value.Type);

        // Closes the object opened above; without it the writer's depth stays unbalanced and the
        // output is not valid JSON.
        writer.WriteEndObject();
    }

    /// <summary>
    /// Exposes typed metadata for PointerEventArgs, for calls such as
    /// JsonSerializer.Serialize(value, context.PointerEventArgs).
    /// </summary>
    public JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs> PointerEventArgs
    {
        // Resolves the type through Options rather than calling Create_PointerEventArgs directly,
        // so the result is whatever the options resolve. The ??= stores it in _PointerEventArgs so
        // later reads skip the lookup.
        get => _PointerEventArgs ??= (JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.PointerEventArgs));
    }

    /// <summary>
    /// Either takes the info produced by TryGetTypeInfoForRuntimeCustomConverter or, when that
    /// returns false, builds object metadata. Both paths then record this context as the
    /// originating resolver.
    /// </summary>
    private JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs> Create_PointerEventArgs(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs>(options, out JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs> jsonTypeInfo))
        {
            // The object is described as create-empty-then-set: construct with no arguments, then
            // assign properties one by one.
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs>
            {
                // Deserialization starts from this empty instance and fills it through the
                // property setters.
                ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.PointerEventArgs(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => PointerEventArgsPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = PointerEventArgsSerializeHandler
            };
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.PointerEventArgs>(options, objectInfo);
            // Clears number handling at the type level, so the setting on the options is the one
            // that applies.
            jsonTypeInfo.NumberHandling = default;
        }
        // Set on both paths, so the returned info reports this context as its source even when it
        // came from the custom-converter helper.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
