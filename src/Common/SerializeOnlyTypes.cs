// Types that only ClassSerializer's slots name; nothing else uses them.
using Common;

/// <summary>
/// Point has no members; it is a class, unlike the Point3 struct that carries x, y and z.
/// </summary>
[ClassSerialize]
public class Point
{
}

[ClassSerialize]
public class Packet
{
}

/// <summary>
/// None of the Wp classes declares a field, so an instance holds no data of its own.
/// </summary>
[ClassSerialize]
public class WpFightEventBase
{
}

[ClassSerialize]
public class WpLogin
{
}

[ClassSerialize]
public class WpCharMove
{
}

[ClassSerialize]
public class WpFightReady
{
}

[ClassSerialize]
public class WpFightEventData
{
}

[ClassSerialize]
public class WpPing
{
}

[ClassSerialize]
public class WpPong
{
}

[ClassSerialize]
public class WpFightStart
{
}

[ClassSerialize]
public class WpEventLog
{
}

namespace Common.LoginService
{
    /// <summary>
    /// Each service keeps its empty request and response pair in its own namespace.
    /// </summary>
    [ClassSerialize]
    public class LoginRequest
    {
    }

    [ClassSerialize]
    public class LoginResponse
    {
    }
}

namespace Common.RegisterService
{
    /// <summary>
    /// The register pair follows the same empty pattern as the login pair.
    /// </summary>
    [ClassSerialize]
    public class RegisterRequest
    {
    }

    [ClassSerialize]
    public class RegisterResponse
    {
    }
}
