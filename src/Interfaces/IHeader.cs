/*
 * Contract that lets callers set a header's menu flag and its logging-in flag.
 */
namespace Components.Prinoria.Interfaces
{
    public interface IHeader
    {
        void SetMenu(bool value);
        void setIsLoggingIn(bool value);
    }
}
