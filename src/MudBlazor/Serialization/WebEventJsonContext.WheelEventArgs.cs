/*
 * Supplies System.Text.Json metadata and a direct write path for Blazor's WheelEventArgs inside
 * the WebEventJsonContext serializer context, so the type can be serialized without runtime
 * reflection. WheelEventArgsPropInit builds one JsonPropertyInfo per public property. Each pairs a
 * name with typed static getter and setter lambdas that the serializer calls when it works from
 * metadata. WheelEventArgsSerializeHandler skips that metadata and writes the same 22 properties,
 * in the same order, straight to a Utf8JsonWriter using names held in the PropName_ fields. The
 * EventArgs property resolves the type info for the base EventArgs type from the context's Options
 * once, then caches it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace MudBlazor;

internal sealed partial class WebEventJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Returns the property metadata in declaration order, 22 entries in all. The four
    /// wheel-specific members DeltaX, DeltaY, DeltaZ and DeltaMode come first, then the eighteen
    /// members inherited from MouseEventArgs. Each call builds a new array and new JsonPropertyInfo
    /// objects bound to the given options, so how often this runs and where the result is kept is
    /// up to the caller. WheelEventArgsSerializeHandler writes its own fixed list and does not read
    /// this array, so a property added or removed here must also be changed there to keep both
    /// outputs alike.
    /// </summary>
    private static JsonPropertyInfo[] WheelEventArgsPropInit(JsonSerializerOptions options)
    {
        // Each entry's generic argument matches the CLR property type: double for deltas,
        // coordinates and movement; long for DeltaMode, Detail, Button and Buttons; bool for the
        // four modifier keys; string for Type. Converter = null lets the serializer take the
        // default converter for that type from the options. Inherited members set DeclaringType to
        // MouseEventArgs and cast obj to it, which succeeds for a WheelEventArgs instance because
        // WheelEventArgs derives from MouseEventArgs. The lambdas are static, so they capture
        // nothing and allocate no closure. With JsonPropertyName null, the JSON name is derived
        // from PropertyName.
        return
        [
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.WheelEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaX,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaX = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DeltaX",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.WheelEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaY,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaY = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DeltaY",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.WheelEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaZ,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaZ = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DeltaZ",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<long>(
                options,
                new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.WheelEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaMode,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.WheelEventArgs)obj).DeltaMode = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "DeltaMode",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<long>(
                options,
                new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Detail,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Detail = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Detail",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenX,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenX = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ScreenX",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenY,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ScreenY = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ScreenY",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientX,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientX = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ClientX",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientY,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ClientY = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ClientY",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetX,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetX = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "OffsetX",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetY,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).OffsetY = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "OffsetY",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageX,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageX = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PageX",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageY,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).PageY = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PageY",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementX,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementX = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MovementX",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<double>(
                options,
                new JsonPropertyInfoValues<double>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementY,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MovementY = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MovementY",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<long>(
                options,
                new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Button,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Button = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Button",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<long>(
                options,
                new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Buttons,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Buttons = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Buttons",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).CtrlKey,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).CtrlKey = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "CtrlKey",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ShiftKey,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).ShiftKey = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ShiftKey",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).AltKey,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).AltKey = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AltKey",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<bool>(
                options,
                new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MetaKey,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).MetaKey = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "MetaKey",
                    JsonPropertyName = null
                }),
            JsonMetadataServices.CreatePropertyInfo<string>(
                options,
                new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.MouseEventArgs),
                    Converter = null,
                    Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Type,
                    Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.MouseEventArgs)obj).Type = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Type",
                    JsonPropertyName = null
                }),
        ];
    }

    /// <summary>
    /// Writes a WheelEventArgs as a single JSON object without consulting the property metadata or
    /// any options. Naming policy, ignore conditions and number handling therefore have no effect
    /// here, and all 22 properties are always written, including defaults such as 0, false or a
    /// null Type. Property names come from the PropName_ fields, not from the PropertyName strings
    /// in the metadata. The writer must be at a point where a value is allowed, such as an array
    /// element or right after a property name, or the writer rejects the first write.
    /// </summary>
    private void WheelEventArgsSerializeHandler(Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.WheelEventArgs value)
    {
        // A null reference becomes the JSON literal null rather than an empty object, so a reader
        // can tell null apart from an instance whose fields are all zero.
        if (value == null)
        {
            writer.WriteNullValue();
            // Returning here is needed because falling through would start a second value right
            // after the null, leaving the writer with two values where one was expected.
            return;
        }

        // The writes below follow the order of the metadata array, wheel members first and
        // inherited MouseEventArgs members after, so both paths list the same properties in the
        // same sequence.
        writer.WriteStartObject();
        // DeltaX, DeltaY and DeltaZ are doubles, and Utf8JsonWriter rejects NaN and infinities
        // with an ArgumentException. A non-finite value in any double field makes this handler
        // throw part-way through the object instead of emitting invalid JSON.
        writer.WriteNumber(PropName_DeltaX, value.DeltaX);
        writer.WriteNumber(PropName_DeltaY, value.DeltaY);
        writer.WriteNumber(PropName_DeltaZ, value.DeltaZ);
        // DeltaMode is a long, so it is written as an integer JSON number with no fractional part,
        // matching the long type used for it in the metadata.
        writer.WriteNumber(PropName_DeltaMode, value.DeltaMode);
        // From Detail onward the values are members declared on MouseEventArgs. They are read
        // directly because value is statically a WheelEventArgs and inherits them, so no cast is
        // needed here, unlike the metadata lambdas.
        writer.WriteNumber(PropName_Detail, value.Detail);
        // The screen, client, offset and page pairs that start here, and the movement pair after
        // them, are doubles, so fractional positions survive as written. For example, a ClientX of
        // 12.5 appears as 12.5 rather than being rounded to 12 or 13.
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
        // Button and Buttons are longs written as integers. Each is always present, so a value of
        // 0 is emitted explicitly rather than left out.
        writer.WriteNumber(PropName_Button, value.Button);
        writer.WriteNumber(PropName_Buttons, value.Buttons);
        // The four modifier flags are written as JSON true or false literals, never as 0 or 1, in
        // the order CtrlKey, ShiftKey, AltKey, MetaKey.
        writer.WriteBoolean(PropName_CtrlKey, value.CtrlKey);
        writer.WriteBoolean(PropName_ShiftKey, value.ShiftKey);
        writer.WriteBoolean(PropName_AltKey, value.AltKey);
        writer.WriteBoolean(PropName_MetaKey, value.MetaKey);
        // Type is the only reference-typed value. When it is null, WriteString emits a JSON null
        // for this property rather than throwing or skipping it, so the key is still present in
        // the output.
        writer.WriteString(PropName_Type, value.Type);

        // Closing the object balances WriteStartObject. Without it the writer stays inside an
        // unfinished object, and any later write or flush produces incomplete JSON.
        writer.WriteEndObject();
    }

    /// <summary>
    /// Exposes strongly typed metadata for the base System.EventArgs type, resolved through this
    /// context's Options so it reflects the configuration those options carry.
    /// </summary>
    public JsonTypeInfo<global::System.EventArgs> EventArgs
    {
        // On first access the type info is fetched from Options, cast to the generic
        // JsonTypeInfo<EventArgs>, and stored in _EventArgs. Later reads return the cached object
        // without another lookup. The ??= is not atomic, so two threads reading at once may each
        // perform the lookup, and whichever assignment lands last is kept. Both values come from
        // the same Options lookup for the same type.
        get => _EventArgs ??= (JsonTypeInfo<global::System.EventArgs>)Options.GetTypeInfo(typeof(global::System.EventArgs));
    }
} // WebEventJsonContext
