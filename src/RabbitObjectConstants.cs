// RabbitObject uses ZERO and INVALID by their simple names; this global using makes them visible there.
global using static RabbitObjectConstants;

/// <summary>
/// ZERO is a plain zero count or index; INVALID (-1) is the "no index / no id" value that tile and
/// map lookups return.
/// </summary>
public static class RabbitObjectConstants
{
    public const int ZERO = 0;
    public const int INVALID = -1;
}
