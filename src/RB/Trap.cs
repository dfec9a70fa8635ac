namespace RB
{
    /// <summary>
    /// 불칸 덫.
    /// 
    /// 받침대는 지워질 수 있지만 가시는 뛰어넘어야 무효화 됨.
    /// </summary>
    public sealed class Trap : StaticObject
    {
        public override bool CanBreakBy(RabbitObject target)
        {
            // Either a player or a rushing object can break it, but only while it carries
            // CanBreakTrap.
            if (target.HasFlag(StateFlag.Player) && target.HasComponent("CanBreakTrap"))
            {
                return true;
            }
            else if (target.HasFlag(StateFlag.Rushing) && target.HasComponent("CanBreakTrap"))
            {
                return true;
            }
            return false;
        }
    }
}
