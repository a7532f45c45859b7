/*
 * Describes one stored chat message. It links its sender user and its room both by id and by
 * navigation property, and it carries a message type, a separately stored sender name, an optional
 * file link and edit tracking.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Identity;

namespace RealtimeChat.Models
{
    public class ChatMessage
    {
        public int Id { get; set; }
        
        [Required]
        public string Content { get; set; } = string.Empty;
        
        [Required]
        public string SenderId { get; set; } = string.Empty;
        /// <summary>
        /// null! only silences the nullable warning. The property stays null until something
        /// assigns it.
        /// </summary>
        public virtual IdentityUser Sender { get; set; } = null!;
        
        public DateTime Timestamp { get; set; }
        
        public int RoomId { get; set; }
        public virtual ChatRoom Room { get; set; } = null!;
        
        public MessageType Type { get; set; } = MessageType.Text;
        
        public string SenderName { get; set; } = string.Empty;
        
        public string? FileUrl { get; set; }
        public bool IsEdited { get; set; }
        public DateTime? EditedAt { get; set; }
    }
}
