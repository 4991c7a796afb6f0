namespace Common
{
    /// <summary>
    /// Receives a message that a later instance sent to the first one.
    /// </summary>
    public delegate void InstanceMessageHandler(string message);
}
