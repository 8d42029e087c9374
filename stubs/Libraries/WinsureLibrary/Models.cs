// Stand-in for the sale system's (Winsure) REST models in WinsureLibrary.RestModels.Models: the members the library
// calls, as plain settable properties so that the JSON of the sale system binds to them.
using System.Text.Json.Serialization;

namespace WinsureLibrary.RestModels.Models;

public class Saleprocess
{
    public int salesprocessno { get; set; }
    public string name { get; set; }
    public List<Input> input { get; set; } = new List<Input>();

    /// <summary>One answer per input of the sale process, built when read.</summary>
    [JsonIgnore]
    public List<InputValue> GetInputValues => input.Select(i => new InputValue { InputField = i }).ToList();
}

public class InputValue
{
    public Input InputField { get; set; }
    public string value { get; set; }

    /// <summary>The sale process number is filled in by the form itself, so it is not shown.</summary>
    public bool Display => InputField?.fieldname != "salesprocessno";
}

public class BaseWSField<T>
{
    public string description { get; set; }
    public string errordescription { get; set; }
    public List<T> lookupvalues { get; set; } = new List<T>();
}

public class Input : BaseWSField<Lookupvalue>
{
    public string fieldname { get; set; }
    public int sortorder { get; set; }
    public string inputrule { get; set; }
    public string minvalue { get; set; }
    public string maxvalue { get; set; }
    public string lookupfunction { get; set; }
    public string datatype { get; set; }
    public string validation { get; set; }

    /// <summary>The data type named by datatype; null for a name the sale system does not know.</summary>
    public WSDatatype? Data_type => datatype?.ToLowerInvariant() switch
    {
        "string" or "char" or "character" => WSDatatype.CHAR,
        "int" or "integer" => WSDatatype.INTEGER,
        "decimal" or "float" or "double" => WSDatatype.DECIMAL,
        "date" or "datetime" => WSDatatype.DATE,
        "bool" or "boolean" => WSDatatype.BOOLEAN,
        _ => null
    };
}

public enum WSDatatype
{
    CHAR,
    INTEGER,
    DECIMAL,
    DATE,
    BOOLEAN
}

public class Lookupvalue
{
    public string value { get; set; }
    public string description { get; set; }
    public string contentdescription { get; set; }
    public string errordescription { get; set; }
}

public class ObjectModel
{
    public int modelno { get; set; }
    public string DisplayName { get; set; }
}

public class WinsureError
{
    public string FieldName { get; set; }
    public string MessageText { get; set; }
}

public class Maintenance
{
    public enum CloseWhat
    {
        All,
        MortgageAndLoan
    }
}
