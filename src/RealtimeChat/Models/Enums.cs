namespace RealtimeChat.Models
{
    /// <summary>
    /// How a message's content is shown: as text, or through its FileUrl as an image or a file
    /// link.
    /// </summary>
    public enum MessageType
    {
        Text,
        Image,
        File
    }

    public enum RoomType
    {
        Group,
        Private
    }

    public enum UserRole
    {
        Member
    }

    public enum CallStatus
    {
        Initiated
    }
}
