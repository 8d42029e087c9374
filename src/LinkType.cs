/// <summary>
/// Two link styles: normal is 0 and the default, left_arrow_forward is 1.
/// </summary>
public enum LinkType
{
    normal,
    left_arrow_forward
}
