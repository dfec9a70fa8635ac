namespace RB
{
    /// <summary>
    /// 방사능 박스(스위치 필요)
    /// </summary>
    public sealed class RadiationBox : RideableObject
    {
    }
}
