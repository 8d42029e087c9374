/*
 * Customer kinds Private 0 and Company 1; Private is the default.
 */
namespace UmbracoWeb.Services.ContactModule
{
    public enum CustomerType
    {
        Private, Company
    }
}
