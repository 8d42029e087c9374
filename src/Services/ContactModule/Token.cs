/*
 * A token value with optional absolute and sliding expiry. ToString yields the value, or an empty
 * string when it is null.
 */
namespace Components.Prinoria.Services.ContactModule
{
    public class Token
    {
        public string? Value { get; set; }
        public DateTime? AbsoluteExpiration { get; set; }
        public TimeSpan? SlidingExpiration { get; set; }

        public  override string ToString()
        {
            return Value?.ToString() ?? string.Empty;
        }
    }
}
