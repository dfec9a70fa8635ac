/// <summary>
/// A message a RabbitObject could not handle yet, kept with the object it came from.
/// </summary>
public struct SpeakMessageData
{
    public string RabbitMessage;
    public RabbitObject Object;
}
