/*
 * Converts form fields to and from JSON by hand using System.Text.Json. Read walks the object one
 * property at a time. It reads scalar values straight from the reader and hands nested values
 * (condition, preValues, settings, type, fileUploadOptions) back to JsonSerializer with the same
 * options, so any converters registered for those types still apply. Property names not in the
 * switch are skipped. Write emits every property in a fixed order, writing nested values through
 * the serializer. Reading a condition also sets ConditionallyVisible to false.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Umbraco.Forms;
public class FieldConverter : JsonConverter<Field>
{
    public override Field Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // The reader must sit on the field's own StartObject; a JSON null, an array or a scalar
        // throws here instead of yielding a Field.
        if (reader.TokenType != JsonTokenType.StartObject) throw new JsonException();

        Field field = new();

        while (reader.Read())
        {
            // Nested values are fully consumed by Deserialize or Skip, so the first EndObject seen
            // at this level closes the field itself.
            if (reader.TokenType == JsonTokenType.EndObject) return field;

            if (reader.TokenType == JsonTokenType.PropertyName)
            {
                string propertyName = reader.GetString()!;
                // Moves from the property name to its value token. Each case leaves the reader on
                // the value's last token, so the loop's next Read lands on the next property name.
                reader.Read();

                switch (propertyName)
                {
                    case "alias":
                        // GetString returns null for a JSON null and throws for numbers or
                        // booleans, so a numeric alias makes the whole read fail.
                        field.Alias = reader.GetString();
                        break;
                    case "caption":
                        field.Caption = reader.GetString();
                        break;
                    case "condition":
                        field.Condition = JsonSerializer.Deserialize<Condition>(ref reader, options);
                        // A field that has a condition starts hidden. Without one,
                        // ConditionallyVisible keeps whatever default Field gives it.
                        if (field.Condition != null) { field.ConditionallyVisible = false; }
                        break;
                    case "helpText":
                        field.HelpText = reader.GetString();
                        break;
                    case "id":
                        // The value must be a JSON string holding a GUID; any other token or
                        // format throws.
                        field.Id = reader.GetGuid();
                        break;
                    case "pattern":
                        field.Pattern = reader.GetString();
                        break;
                    case "patternInvalidErrorMessage":
                        field.PatternInvalidErrorMessage = reader.GetString();
                        break;
                    case "placeholder":
                        field.Placeholder = reader.GetString();
                        break;
                    case "preValues":
                        field.PreValues = JsonSerializer.Deserialize<List<PreValue>>(ref reader, options);
                        break;
                    case "required":
                        // Only true or false tokens are accepted, so the quoted string "true"
                        // throws.
                        field.Required = reader.GetBoolean();
                        break;
                    case "requiredErrorMessage":
                        field.RequiredErrorMessage = reader.GetString();
                        break;
                    case "settings":
                        field.Settings = JsonSerializer.Deserialize<Settings>(ref reader, options);
                        break;
                    case "type":
                        field.Type = JsonSerializer.Deserialize<FieldType>(ref reader, options);
                        break;
                    case "fileUploadOptions":
                        field.FileUploadOptions = JsonSerializer.Deserialize<FileUploadOptions>(ref reader, options);
                        break;
                    case "currentValue":
                        field.CurrentValue = reader.GetString();
                        break;
                    default:
                        // Skip steps over the whole value, including nested objects and arrays,
                        // keeping the loop aligned on property names.
                        reader.Skip();
                        break;
                }
            }
        }
        // Reached only when input runs out before the field's closing brace.
        throw new JsonException();
    }

    public override void Write(Utf8JsonWriter writer, Field value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        writer.WriteString("alias", value.Alias);
        writer.WriteString("caption", value.Caption);

        writer.WritePropertyName("condition");
        // Nested values go through the serializer, so a null Condition is written as JSON null
        // rather than being omitted.
        JsonSerializer.Serialize(writer, value.Condition, options);

        writer.WriteString("helpText", value.HelpText);
        // The Guid is written as a string, which Read's GetGuid accepts back.
        writer.WriteString("id", value.Id);
        writer.WriteString("pattern", value.Pattern);
        writer.WriteString("patternInvalidErrorMessage", value.PatternInvalidErrorMessage);
        writer.WriteString("placeholder", value.Placeholder);

        writer.WritePropertyName("preValues");
        JsonSerializer.Serialize(writer, value.PreValues, options);

        writer.WriteBoolean("required", value.Required);
        writer.WriteString("requiredErrorMessage", value.RequiredErrorMessage);

        writer.WritePropertyName("settings");
        JsonSerializer.Serialize(writer, value.Settings, options);

        writer.WritePropertyName("type");
        JsonSerializer.Serialize(writer, value.Type, options);

        writer.WritePropertyName("fileUploadOptions");
        JsonSerializer.Serialize(writer, value.FileUploadOptions, options);

        writer.WriteString("currentValue", value.CurrentValue);

        writer.WriteEndObject();
    }
}
