namespace ClientServer
{
    /// <summary>
    /// Names the messages on the wire: the message name of each type, and the type of each name.
    /// </summary>
    public interface ISerializationMap
    {
        string GetMessageNameByMessageType(System.Type messageType);
        System.Type GetMessageTypeByMessageName(string messageName);
    }
}
