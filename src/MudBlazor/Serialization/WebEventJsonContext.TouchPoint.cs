/*
 * Maps touch points, arrays of touch points and wheel event arguments to JSON through
 * System.Text.Json metadata, as one part of the WebEventJsonContext. A touch point is described in
 * two ways: a list of seven property descriptors whose getter and setter delegates let the
 * serializer read and fill instances, and a direct writer that emits the same seven members in a
 * fixed order. Arrays pass each element through the single-point writer. Each public type-info
 * property caches what Options.GetTypeInfo returns on first access, while each Create_ method
 * builds the metadata unless the options already supply a converter for that type.
 */
#pragma warning disable
namespace MudBlazor
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Concurrent;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.DependencyInjection;

    internal sealed partial class WebEventJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Builds the property descriptors for TouchPoint, resolved against the given options, in
        /// the order Identifier, ScreenX, ScreenY, ClientX, ClientY, PageX, PageY; the array index
        /// of each entry matches that order.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TouchPointPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Sized for exactly the seven members filled below; adding a member means growing this
            // array and adding another indexed slot.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[7];

            // Identifier is the only long member; the other six are double.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                // Every descriptor here declares a public, non-virtual property with no custom
                // converter, no ignore condition and no per-property number handling, so the
                // converter and number rules for long or double come from the options.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).Identifier,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).Identifier = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Identifier",
                JsonPropertyName = null,
            };
            // CreatePropertyInfo combines the descriptor with the options; because
            // JsonPropertyName is null, the JSON name comes from PropertyName after any naming
            // policy in the options is applied.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // ScreenX uses the same pattern as Identifier, with a double getter and setter that
            // cast the boxed object back to TouchPoint.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenX,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenX = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "ScreenX",
                JsonPropertyName = null,
            };
            // Slot 1 holds ScreenX, following Identifier in slot 0.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenY,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ScreenY = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "ScreenY",
                JsonPropertyName = null,
            };
            // Slot 2 holds ScreenY.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientX,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientX = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "ClientX",
                JsonPropertyName = null,
            };
            // Slot 3 holds ClientX.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientY,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).ClientY = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "ClientY",
                JsonPropertyName = null,
            };
            // Slot 4 holds ClientY.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageX,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageX = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "PageX",
                JsonPropertyName = null,
            };
            // Slot 5 holds PageX.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint),
                Converter = null,
                Getter = static obj => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageY,
                Setter = static (obj, value) => ((global::Microsoft.AspNetCore.Components.Web.TouchPoint)obj).PageY = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "PageY",
                JsonPropertyName = null,
            };
            // Slot 6 holds PageY, the last of the seven slots.
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // The filled array is handed back for the serializer to use as the member list of the
            // TouchPoint contract.
            return properties;
        }

        /// <summary>
        /// Writes one touch point straight to the writer as a JSON object, without going through
        /// the property descriptors above.
        /// </summary>
        private void TouchPointSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.TouchPoint? value)
        {
            // A null point becomes a JSON null rather than an empty object, which also covers null
            // elements inside an array.
            if (value == null)
            {
                writer.WriteNullValue();
                // Returning here keeps the object start and end tokens from being written after
                // the null.
                return;
            }

            // Members are written in the same order as the descriptor slots; for a point with
            // Identifier 3 and every coordinate 10.5 the output has Identifier 3 followed by six
            // members each holding 10.5.
            writer.WriteStartObject();
            // Keys come from the PropName_ members rather than the PropertyName strings in the
            // descriptors.
            writer.WriteNumber(PropName_Identifier, value.Identifier);
            writer.WriteNumber(PropName_ScreenX, value.ScreenX);
            writer.WriteNumber(PropName_ScreenY, value.ScreenY);
            writer.WriteNumber(PropName_ClientX, value.ClientX);
            writer.WriteNumber(PropName_ClientY, value.ClientY);
            writer.WriteNumber(PropName_PageX, value.PageX);
            writer.WriteNumber(PropName_PageY, value.PageY);
            // Closes the object opened above; each start call here is matched by one end call.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]> TouchPointArray
        {
            // The ??= caches the first result, so later reads skip Options.GetTypeInfo; two first
            // reads racing each other may both call it, and the last assignment is kept.
            get => _TouchPointArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.TouchPoint[]));
        }

        /// <summary>
        /// Produces the contract for TouchPoint arrays, used only when the options have no runtime
        /// custom converter for TouchPoint[].
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]> Create_TouchPointArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options supply a converter for TouchPoint[], the type info built around it is
            // used as is and the array metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]> jsonTypeInfo))
            {
                var info = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::Microsoft.AspNetCore.Components.Web.TouchPoint[]>
                {
                    // No object creator is given, since arrays are built by the array handling in
                    // CreateArrayInfo rather than by a parameterless constructor.
                    ObjectCreator = null,
                    SerializeHandler = TouchPointArraySerializeHandler,
                };

                // CreateArrayInfo wraps the handler so the array writer below can be used when
                // serializing TouchPoint[].
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo(options, info);
                // Setting the default leaves number handling for the array unset, so the setting
                // in the options governs.
                jsonTypeInfo.NumberHandling = default;
            }
            
            // Both branches mark this context as the resolver the type info came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes a TouchPoint array as a JSON array, delegating every element to
        /// TouchPointSerializeHandler.
        /// </summary>
        private void TouchPointArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Microsoft.AspNetCore.Components.Web.TouchPoint?[]? value)
        {
            // A null array becomes a JSON null; an empty array still reaches the start and end
            // calls and becomes an empty JSON array.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            // Elements are written in index order, so a two-point array yields two objects in that
            // order.
            for (int i = 0; i < value.Length; i++)
            {
                // Null elements are handled by the single-point writer, which emits a JSON null in
                // their place.
                TouchPointSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs> WheelEventArgs
        {
            // Same lazy caching as TouchPointArray, applied to WheelEventArgs.
            get => _WheelEventArgs ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs>)Options.GetTypeInfo(typeof(global::Microsoft.AspNetCore.Components.Web.WheelEventArgs));
        }

        /// <summary>
        /// Produces the contract for WheelEventArgs when the options have no runtime custom
        /// converter for it.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs> Create_WheelEventArgs(global::System.Text.Json.JsonSerializerOptions options)
        {
            // As with the array, a converter from the options takes precedence over the metadata
            // built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs>
                {
                    // Deserialization creates instances through the parameterless constructor and
                    // then fills them through the property setters.
                    ObjectCreator = static () => new global::Microsoft.AspNetCore.Components.Web.WheelEventArgs(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => WheelEventArgsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
        
                    SerializeHandler = WheelEventArgsSerializeHandler,
                };

                // CreateObjectInfo joins the creator, the lazily run property initializer and the
                // serialize handler into one object contract.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Microsoft.AspNetCore.Components.Web.WheelEventArgs>(options, objectInfo);
                // Leaves number handling for WheelEventArgs unset so the options decide it.
                jsonTypeInfo.NumberHandling = default;
            }
            
            // Records this context as the resolver in both branches, matching the array case
            // above.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore
