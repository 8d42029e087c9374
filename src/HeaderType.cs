/// <summary>
/// Header levels h1, h2, h3 and normal, numbered 0 to 3.
/// </summary>
public enum HeaderType
{
    h1 = 0,
    h2,
    h3,
    normal
}
