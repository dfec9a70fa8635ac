using UnityEngine;

namespace RB
{
    /// <summary>
    /// 시작지점.
    /// 
    /// 처음 스테이지 시작시 당근토끼를 배치하는 지점.
    /// </summary>
    public sealed class StartPoint : StaticObject
    {
    }
}
