namespace RB
{
    /// <summary>
    /// The "CEat" entry of ClassFactory. Eating itself is done by the collision component and
    /// RabbitObject, so this adds nothing.
    /// </summary>
    public class CEat : RabbitComponent
    {
        public CEat() { }
    }
}
