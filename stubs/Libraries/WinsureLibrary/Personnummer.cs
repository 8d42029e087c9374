// Stand-in for the sale system's number check in WinsureLibrary.RestModels.Validation: a Swedish personal identity
// number (10 or 12 digits, valid date, Luhn check digit), a coordination number (day + 60) or an organisation number
// (month part 20 or more); anything else throws PersonnummerException.
using System.Globalization;
using System.Text.RegularExpressions;

namespace WinsureLibrary.RestModels.Validation;

public class PersonnummerException : Exception
{
    public PersonnummerException(string message) : base(message) { }
}

public class Personnummer
{
    public class Options
    {
        public bool AllowCoordinationNumber { get; set; }
        public bool AllowOrganisationNumber { get; set; }

        public static Options AllowAll => new Options { AllowCoordinationNumber = true, AllowOrganisationNumber = true };
    }

    private static readonly Regex Format = new Regex(@"^(\d{2})?(\d{2})(\d{2})(\d{2})([-+]?)(\d{3})(\d)$");

    public Personnummer(string number, Options options)
    {
        var match = Format.Match(number?.Trim() ?? "");
        if (!match.Success)
            throw new PersonnummerException("Invalid format");

        var century = match.Groups[1].Value;
        var yy = int.Parse(match.Groups[2].Value);
        var month = int.Parse(match.Groups[3].Value);
        var day = int.Parse(match.Groups[4].Value);
        var digits = match.Groups[2].Value + match.Groups[3].Value + match.Groups[4].Value + match.Groups[6].Value + match.Groups[7].Value;

        if (!Luhn(digits))
            throw new PersonnummerException("Invalid check digit");

        if (month >= 20)
        {
            if (!options.AllowOrganisationNumber || (century != "" && century != "16"))
                throw new PersonnummerException("Invalid organisation number");
            return;
        }

        if (day > 60)
        {
            if (!options.AllowCoordinationNumber)
                throw new PersonnummerException("Coordination numbers not allowed");
            day -= 60;
        }

        int year;
        if (century != "")
        {
            year = int.Parse(century) * 100 + yy;
        }
        else
        {
            var today = DateTime.Today;
            year = today.Year - (today.Year - yy) % 100;
            if (match.Groups[5].Value == "+")
                year -= 100;
        }

        if (!DateTime.TryParseExact($"{year:0000}{month:00}{day:00}", "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            throw new PersonnummerException("Invalid date");
    }

    private static bool Luhn(string digits)
    {
        var sum = 0;
        for (var i = 0; i < digits.Length; i++)
        {
            var d = (digits[i] - '0') * (i % 2 == 0 ? 2 : 1);
            sum += d > 9 ? d - 9 : d;
        }
        return sum % 10 == 0;
    }
}
